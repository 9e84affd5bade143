/*
 * Runs the networked two-player session of the pool and carom game: it sends binary messages to
 * every connected peer through the live service and decodes incoming ones by their trailing id
 * byte into marshalled structs. Static receive handlers only write flags, counters and the last
 * sync snapshot onto the shared instance in GlobalVar.GameCenterDataObj. A polling state machine,
 * run from Update on every fifth frame, reads those flags to move through the config handshake,
 * turn sync, shooting, shot end, rematch and result states. Most outgoing messages are resent on
 * every tick until the matching acknowledgement command arrives or a timeout measured from a
 * reference time ends the wait. Reference times hold -1 while unarmed, and
 * ResetAllResetableGameData puts them and the per-turn flags back to that start point.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// One instance is kept across scenes, and the static handlers reach it through
/// GlobalVar.GameCenterDataObj, so the instance registered in Awake is the one that every received
/// message updates.
/// </summary>
public class ScGameCenterDataObject : MonoBehaviour 
{			
	////////////////////////////////////////////////////
	/// Config Variable
	public int CounterBeforeShot;
	/// <summary>
	/// Live service used both for sending to all peers and for the raw data event subscription; it
	/// is fetched in Awake, so it is null until then.
	/// </summary>
	CLiveUserPlayServicesBase GameCenter;
	CEtcBase Etc;	
	ScGameCtrl GameCtrl;
	public int ClubFee; 
	public int UpdateCounter;	
	/// <summary>
	/// Reset to zero each time aiming parameters are sent.
	/// </summary>
	int ShotParamSentCnt;
	float Timeout;
	float TimeStart;
	/// <summary>
	/// Current state of MPGameStateMachine; it holds MP_GAME_STATE_IDLE until StartNewGame or a
	/// rematch moves it to MP_GAME_STATE_STARTUP_CONFIG_INIT.
	/// </summary>
	E_MP_GAME_STATE GameState;
	/// <summary>
	/// Seconds after the local shot that NOW_PLAYING allows, once the opponent has acknowledged the
	/// shot, before it gives up and reports a lost connection.
	/// </summary>
	public float TimeoutSendShotParams = 10;
	/// <summary>
	/// True when the current turn belongs to this device; it is captured in MP_GAME_STATE_SYNC and
	/// picks the sending or the receiving branch of the later states.
	/// </summary>
	public bool IsLocal;
	public CMesBeforeShot MesBeforeShot;
	/////////////////////////////////////////////////////
	/// Variable, to be reset after every new game
	public bool SyncReceived;	
	/// <summary>
	/// Last game state reported by the opponent through MES_ID_STATE; -1 means none has arrived
	/// since the last reset.
	/// </summary>
	public int OpponentState = -1;	
	public bool RematchRequestResponded;
	// rematch request was accepted or rejected by the opponent
	public bool RematchRequestResult;
	public bool RematchQueryComplete;
	public bool RematchDesired;
	public bool RematchAccepted;
	public bool ShotEndEventReceived;
	public bool IsShotMade;
	public bool ShotEndEventReceivedProcessOnce;
	public bool SendShotParams;
	/////////////////////////////////////////////////////
	// Timeouts
	//
	// following timeouts are reset when user starts
	// waiting for message from remote player with
	// a reference time var, when the remote player
	// timeour logic comes out of the wait,
	// we need to reset the reference time var so, that
	// does not continue to cause timeout in the other
	// game machine states
	public float TimeoutRematchReceivedRef;
	/// <summary>
	/// Seconds ASK_REMATCH keeps resending the rematch request without receiving
	/// MP_CMD_REMATCH_REQ_RCV before it declares an opponent timeout; each reset sets it to 10.
	/// </summary>
	public float TimeoutRematchReceived;
	/// <summary>
	/// Time of the last heartbeat sent; -1 makes the first check in SendHeartBeatMessage send at
	/// once.
	/// </summary>
	public float LastHeartBeatSent;
	/// <summary>
	/// Time of the last heartbeat received; isMessageTraficLost compares against it, and resets
	/// stamp it with the current time so a fresh game starts with a full 10 second allowance.
	/// </summary>
	public float LastHeartBeatReceived;	
	// this time out reference var will be initialized
	// immediate the remote player gets his turn
	public float TimeoutSyncRef;
	// this time out reference var will be initialized
	// immediate the remote player gets his turn
	public float TimeoutRematchRef;
	// this time out reference var will be initialized
	// immediate the remote player gets his turn
	public float TimeoutNowPlayingRef;
	// this time out reference var will be initialized
	// immediate the remote player gets his turn
	public float TimeoutGameEndRef;
	// this time out reference var will be initialized
	// immediate the remote player gets his turn
	public float TimeoutRemoteShotEndRef;
	/// <summary>
	/// Stamped on every ASK_REMATCH tick while a rematch is wanted, so the REMATCH_RESPONSE_WAIT
	/// timeout counts from the last request that was sent.
	/// </summary>
	public float TimeoutRematchRequestResponseRef;
	// time for response wait from the remote player
	// rematch desired yes-no response
	public float TimeoutConfigMessageSendRef;
	public float TimeoutConfigMessageWaitRef;
	public float TimeoutNowPlaying;
	// time to receive syncronzation message from other player
	public float TimeoutSync;
	// time to receive syncronzation message from other player
	public float TimeoutRemoteShotEnd;
	/// <summary>
	/// Set to 20 in Awake; GetRematchResponseTimeout hands out 5 seconds less.
	/// </summary>
	public float TimeoutRematchRequestResponseEnd; //20
	// timeout for respond of rematch request
	public float TimeoutConfigMessageSend; //20
	/// <summary>
	/// Seconds the non-master waits for the startup config; set to 20 in Awake.
	/// </summary>
	public float TimeoutConfigMessageWait; //20
	/// <summary>
	/// Armed on the first tick of STARTUP_CONFIG_RECV_ACK_SEND and measured against
	/// TimeoutConfigMessageSend.
	/// </summary>
	public float TimeoutConfigRecvAckRef;
	public float TimeoutSendShotParamsRef;
	/// <summary>
	/// Armed when SHOT_END is entered from NOW_PLAYING or OWN_TIMEOUT; the sending side gives up
	/// TimoutTableSyncSend seconds later.
	/// </summary>
	public float TimoutTableSyncSendRef;
	public float TimoutTableSyncSend;
	/////////////////////////////////////////////////////
	public int MessageDropPercent;
	/// <summary>
	/// Player who begins the current match; only the master's value is applied and sent in the
	/// startup config.
	/// </summary>
	public E_PLAYER_NO StartUpTurn;
	/// <summary>
	/// Decided in ManageStartup by comparing network IDs; the master sends the match config and the
	/// other device waits for it.
	/// </summary>
	public bool MatchMaster;
	/// <summary>
	/// Matches started in this session; zero makes ManageStartup pick a random first turn, and a
	/// higher count makes it alternate the previous one.
	/// </summary>
	public int MatchCount;
	/// <summary>
	/// Set when MP_CMD_MT_SENT arrives, which ends the master's config resending.
	/// </summary>
	public bool ConfigReachedToOpponent;
	/// <summary>
	/// Set when MP_CMD_MT_SENT_ACK arrives, which ends the non-master's MP_CMD_MT_SENT resending.
	/// </summary>
	public bool ConfigReachedToOpponentAck;
	/// <summary>
	/// Set by HandleConfigSync once a startup config has been applied on the waiting device.
	/// </summary>
	public bool ConfigMessageReceivedFromMaster;
	/// <summary>
	/// Set when MP_CMD_SHOOT_MADE arrives, which ends the resending of the shot message.
	/// </summary>
	public bool ShotReachedToOpponent;
	/// <summary>
	/// Set when the opponent replies MP_CMD_TABLE_SYNC, which ends the table sync resending in
	/// SHOT_END.
	/// </summary>
	public bool TableSyncReachedToOpponent;
	/// <summary>
	/// Set when MP_CMD_REMATCH_REQ_RCV confirms that the opponent got the rematch request.
	/// </summary>
	public bool RematchReceived;
	/// <summary>
	/// Own turn timeouts in a row; a shot resets it, and OWN_TIMEOUT ends the game as lost when it
	/// reaches 2.
	/// </summary>
	public int SuccessiveOwnShotMiss;
	public int SuccessiveOpponentShotMiss;
	public bool isInternetAvailable;	
	/// <summary>
	/// Latched by ManageInternetConnectivity when reachability goes from available to not
	/// available; CONNECTION_LOST reads it to decide whether this device loses or wins.
	/// </summary>
	public bool isInternetConnectionBroken;
	public bool return_to_main_menu_after_result_display;
	/// <summary>
	/// Set when the opponent sends MP_CMD_PLAYER_QUITED; NOW_PLAYING and SHOT_END turn it into a
	/// win and clear it.
	/// </summary>
	public bool opponent_quited;
	// when user deliberately quits the game,
	// we need to send a message out to all other
	// to let them know that we are quiting deliberately
	// so, that their flow ends into result , match lost
	// but not if someone detects a connection lost flow
	// and thus can be dealt accordingly
	public bool player_quit_send_by_local_player;
	/// <summary>
	/// Request flag raised by OnStartNewGame and consumed by Update, which calls StartNewGame just
	/// before the state machine runs.
	/// </summary>
	public bool new_game_started;
	/// <summary>
	/// Table sync messages received since the last reset; HandleConfigSync ignores LastSyncMessage
	/// while it is zero, so a snapshot kept from an earlier match is not applied.
	/// </summary>
	public int config_mes_count; 
	public int SyncCmdRcvCount;
	/// <summary>
	/// Table sync messages applied in the current turn; the receiving side in SHOT_END needs it
	/// above zero before acting on LastSyncMessage.
	/// </summary>
	public int TableSyncCount;	
	/// <summary>
	/// Makes sure only the first of the repeated rematch requests reaches the game script.
	/// </summary>
	public bool RematchProcessing;
	public E_MESSAGE_ID LastMessageIDSend;
	public float LastMessageIDSendTime;
	public bool RemotePlayerProfilePathReceived;
	public bool RemotePlayerDisplayNameReceived;
	public bool HasOtherPlayerInfo;
	/// <summary>
	/// Latest table sync received, either startup config or end of turn snapshot; the state machine
	/// reads it later instead of applying it when it arrives.
	/// </summary>
	public MP_MES_SYNC_TABLE LastSyncMessage;
	public string RemotePlayerDisplayName = string.Empty;
	public string RemotePlayerProfilePath = string.Empty;
	/// <summary>
	/// Compared with GameState on each tick so the state line is logged only when the state
	/// changes.
	/// </summary>
	E_MP_GAME_STATE prev_game_state = (E_MP_GAME_STATE)50; // wrong, start up value
	string MessageReceivedText = string.Empty;
	int MessageReceivedTextCnt;
	float MessageReceivedTextTime;

	/// <summary>
	/// Subscribes to incoming raw data only if Awake has already fetched the live service; an
	/// instance destroyed in Awake before the fetch never subscribes.
	/// </summary>
	void OnEnable()
	{
		if(GameCenter != null)
		{
			GameCenter.AddRemoveReceivedRawDataEventDelagate (new ReceivedRawDataEvent (receivedRawDataEvent), true);			
		}
	}

	/// <summary>
	/// Removes the same handler when the component is disabled, so a disabled instance receives
	/// nothing.
	/// </summary>
	void OnDisable()
	{
		if(GameCenter != null)
		{
			GameCenter.AddRemoveReceivedRawDataEventDelagate (new ReceivedRawDataEvent (receivedRawDataEvent), false);			
		}

	}

	/// <summary>
	/// Makes this the only surviving instance, looks up its collaborators by tag and by the object
	/// named Anchor, and publishes itself and the live service through GlobalVar.
	/// </summary>
	void Awake()
	{		
		GameObject[] tagged_objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
		// Another tagged object already exists, so this component removes itself; Destroy(this)
		// destroys only this component, not its GameObject.
		if(tagged_objs.Length > 1)
		{			
			Debug.Log("Auto object destruction, Game  Center Data Object");
			Destroy(this);
			return;
		}		
		DontDestroyOnLoad(this);		
		// This first reset runs while GameCtrl is still null, so its SetRemaingTime call does
		// nothing.
		ResetAllResetableGameData();
		MessageDropPercent = 0;        
        Timeout = 3000f;
		LastSyncMessage = new MP_MES_SYNC_TABLE();
		IsLocal = false;
		MesBeforeShot = new CMesBeforeShot();
		ShotParamSentCnt = 0;
		CounterBeforeShot = 0;
		UpdateCounter = 0;
		Etc = ((ScLiveUserPlayServices) GameObject.FindGameObjectWithTag("TagGameCenter").GetComponent("ScLiveUserPlayServices")).GetEtc();
        GameCenter = ((ScLiveUserPlayServices) GameObject.FindGameObjectWithTag("TagGameCenter").GetComponent("ScLiveUserPlayServices")).GetLiveService();
		GameCtrl = (ScGameCtrl) GameObject.Find("Anchor").GetComponent("ScGameCtrl");
		GlobalVar.PlayerStore = (ScPlayerStore) GameObject.FindGameObjectWithTag("TagGameCenter").GetComponent("ScPlayerStore");
		GlobalVar.GameCenter = GameCenter;
        GlobalVar.GameCenterDataObj = this;
		GameState = E_MP_GAME_STATE.MP_GAME_STATE_IDLE;		
		//
		// following members are intitialized in the reset
		// we are reusing them as now, point to reset again
		// only difference is that reset will not cleanup the members that 
		// are meant for game start in game center data object
		//
		ResetAllResetableGameData();
		MessageDropPercent = 0;
		TimeoutSendShotParams = 10f;		
		TimoutTableSyncSend = 10;
		TimoutTableSyncSend = 10;
		TimeoutNowPlaying = 30f;
		TimeoutSync = 30;
		TimeoutRemoteShotEnd = 35f;
		//increased so, that there is no case of timeout should not happen so easily
		TimeoutRematchRequestResponseEnd = 20f;
		LastHeartBeatSent = -1;
		LastHeartBeatReceived = -1;
		TimeoutConfigMessageSend = 20;
		TimeoutConfigMessageWait = 20;
		SuccessiveOwnShotMiss = 0;
		SuccessiveOpponentShotMiss = 0;
		isInternetConnectionBroken = false;
		isInternetAvailable = false;		
		return_to_main_menu_after_result_display = false;
		opponent_quited = false;
		player_quit_send_by_local_player = false;
		RemotePlayerDisplayName = string.Empty;
		RemotePlayerProfilePath = string.Empty;
		RemotePlayerProfilePathReceived = false;
		RemotePlayerDisplayNameReceived = false;
	}

	/// <summary>
	/// With the default of 20 seconds this returns 15.
	/// </summary>
	public float GetRematchResponseTimeout()
	{
		// this is for slight buffer between round to make sure 
		// other party does not timeout first
		return (TimeoutRematchRequestResponseEnd - 5);
	}

	/// <summary>
	/// Only raises a flag; the actual reset happens on the next processed Update frame.
	/// </summary>
	public void OnStartNewGame()
	{
		new_game_started = true;
	}
	//
	// we will not call reset at the start of game
	// all variable related to a start will be cleaned up here
	//
	public void StartNewGame()
	{
		// added to make sure, there is no issue in 
		// sudden beginning of new match while previous messages
		// are still in the buffer and will be received
		Reset ();
		GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_INIT;
		MatchCount = 0;
		config_mes_count = 0;
	}
	//
	// other variables are kept intact and are meant to control ongoing game play
	//
	public void Reset ()
	{		
		ResetAllResetableGameData();
	}

	public void SetClubFee( int fee)
	{
		ClubFee = fee;
	}

	/// <summary>
	/// Records the id and send time of the last outgoing message; only SendMessage calls it, so
	/// string messages are not recorded.
	/// </summary>
	void SendLastMessageId( E_MESSAGE_ID id)
	{
		LastMessageIDSend = id;
		LastMessageIDSendTime = Time.time;
	}

	/// <summary>
	/// Returns every per-turn flag to false and every timeout reference to -1, the value the states
	/// treat as not yet armed. It runs on start, on each STARTUP_CONFIG_INIT and on each
	/// MP_GAME_STATE_SYNC, so anything set by a message before one of those points is lost.
	/// </summary>
	void ResetAllResetableGameData()
	{
		TableSyncCount = 0;
		SyncReceived = false;		
		OpponentState = -1;		
		RematchProcessing = false;
		RematchReceived = false;
		SendShotParams = false;
		RematchRequestResponded = false;
		RematchRequestResult = false;
		RematchQueryComplete = false;
		RematchDesired = false;
		RematchAccepted = false;
		ShotEndEventReceived = false;
		IsShotMade = false;
		ShotEndEventReceivedProcessOnce = false;
		ShotReachedToOpponent = false;
		// this is used only on the local game center object
		TableSyncReachedToOpponent = false;
		TimoutTableSyncSendRef = -1;
		TimeoutSendShotParamsRef = -1;
		TimeoutSyncRef = -1;
		TimeoutRematchRef = -1;
		TimeoutNowPlayingRef = -1;
		TimeoutGameEndRef = -1;
		TimeoutRemoteShotEndRef = -1;
		TimeoutRematchRequestResponseRef = -1;
		TimeoutConfigMessageSendRef = -1;
		TimeoutSendShotParamsRef = -1;
		TimeoutRematchReceivedRef = -1;
		// The only duration reset here; the other timeout lengths come from Awake.
		TimeoutRematchReceived = 10;
		TimeoutConfigMessageWaitRef = -1;
		TimeoutConfigRecvAckRef = -1;
		isInternetConnectionBroken = false;
		isInternetAvailable = false;
		return_to_main_menu_after_result_display = false;
		opponent_quited = false;
		player_quit_send_by_local_player = false;
		config_mes_count = 0;
		// Stops the on-screen countdown, which has no effect while GameCtrl is null.
		SetRemaingTime(-1, 0, false);
		// initalized to false first
		HasOtherPlayerInfo = false;
		// every time the game starts, we would like to start measuring this
		// so, going back to the menu screen does not cause timeout
		LastHeartBeatReceived = Time.time;
		SyncCmdRcvCount = 0;
	}

    public void ResetOpponentQuited()
	{
		opponent_quited = false;
	}

	public void SetGameCtrl(ScGameCtrl ctrl)
	{
		GameCtrl = ctrl;
	}

    void SetGameScript(ScGameLogicPoolGames obj)
    {
        GlobalVar.GameScript = obj;

    }

    public void Log(string str)
    {
        Debug.Log("t: " + Time.time + " " + str);
    }

    /// <summary>
    /// Packs the struct together with its id byte through MPMessage, sends it to all peers and
    /// records the id as the last one sent.
    /// </summary>
    public void SendMessage(E_MESSAGE_ID id, System.Object obj)
    {        
		MPMessage mesPool = new MPMessage();
		mesPool.CreateMessage(id, obj);
		sendRawBytes(mesPool.message);		
		GlobalVar.GameCenterDataObj.SendLastMessageId(id);
        Log("message sent " + id);
    }

	/// <summary>
	/// Same send path for text payloads; the id is not recorded as the last one sent.
	/// </summary>
	public void SendMessageString(E_MESSAGE_ID id, string obj)
	{        
		MPMessage mesPool = new MPMessage();
		mesPool.CreateMessageFromString(id, obj);
		sendRawBytes(mesPool.message);
		Log("message sent " + id);
	}
		
    public void receiveTime(string data)
    {

    }

	/// <summary>
	/// Every message is broadcast to all peers; the return code is only logged.
	/// </summary>
	public void sendRawBytes(byte[] bytes)
	{
		string ret_code = GameCenter.SendRawMessageToAllPeers(bytes, false);
		Log( "sendRawMessageToAllPeers ret_code " + ret_code);
	}   

    /// <summary>
    /// Entry point for the live service event; the sender id is only logged and every payload goes
    /// to HandleMessage.
    /// </summary>
    public void receivedRawDataEvent(string id, byte[] mes)
    { 
		Debug.Log("receivedRawDataEvent, bytes length " + mes.Length + " id " + id);
		HandleMessage(mes);
    }

	// public for unit-testing
	public static void receivedRawBytes(string message)
	{
		Debug.Log("receivedRawBytes " + message);
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(message);
		HandleMessage(bytes);
	}

	public static void HandleMessageErrorString(string message)
	{
		Debug.Log("receivedRawBytesErrorString " + message);
		HandleErrorString(message);
	}

	public static void HandleChat(string message)
	{
		Debug.Log("receivedRawBytesFreeText " + message);
		HandleFreeText(message);
	}

	//
	// the function is used to remove the trailing byte (message id)
	// if it is not removed then we are sending junk character to the remote
	// device
	//
	static byte[] LimitString(byte[] bytes)
	{
		byte[] converted_bytes = new byte[bytes.Length - 1];
		for(int i = 0; i < converted_bytes.Length; i++)
		{
			converted_bytes[i] = bytes[i];
		}		
		return converted_bytes;

	}

	/// <summary>
	/// Dispatches on the last byte, which carries the message id, after the random drop check.
	/// Struct messages are decoded from the start of the buffer; text messages lose the id byte
	/// before UTF-8 decoding. Any exception, including the index error raised by an empty array or
	/// a too-short buffer rejected by CheckMessageSize, is caught and logged, so a bad message is
	/// skipped without stopping the receiver. An unknown id does nothing.
	/// </summary>
	public static void HandleMessage(byte[] bytes)
    {
		try
		{          
			Debug.Log("Message Received: " + bytes[bytes.Length - 1]);
            // The drop test comes before any decoding, so a dropped message leaves no state
            // behind, which lets the resend and timeout paths be exercised.
            if (GlobalVar.GameCenterDataObj.IsDropMessage() == true)
            {
                Debug.Log("Message Dropped: " + bytes[bytes.Length - 1]);
                return;
            }
			string log_text = "t: " + Time.time + " HandleMessage " + (E_MESSAGE_ID)bytes[bytes.Length - 1];
			Debug.Log(log_text);
			// Kept for the state machine's debug line, which shows the latest received message
			// with its time and a count.
			GlobalVar.GameCenterDataObj.SetMessageReceivedText(log_text);
			if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT)
	        {
				MP_MES_BEFORE_SHOOT MesBefShoot = ByteArrayToMPMesBeforeShot(bytes);
				HandleMessageBeforShot(MesBefShoot);
			} 
			else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_STATE)
			{				
				MP_MES_STATE TablMesState = ByteArrayToMPMesState(bytes);
				HandleMessageState(TablMesState);
			}
	        else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC)
	        {
		        MP_MES_SYNC_TABLE TablMesSync = ByteArrayToMPMesSync(bytes);
				HandleMessageTableSync(TablMesSync);
			}
	        else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MESSAGE_ID_CMD)
	        {
		        MP_MES_CMD cmdMes = ByteArrayToMPMesCMD(bytes);
				HandleMessageCMD(cmdMes);
			}
	        else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_PLAYER_INFO)
	        {
		        MP_MES_PLAYER_INFO mes_player_info = ByteArrayToMPMesPlayerInfo(bytes);
				HandleMessagePlayerInfo(mes_player_info);
			}
			else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_ERROR)
	        {
				string message = System.Text.Encoding.UTF8.GetString(LimitString(bytes));				
				HandleMessageErrorString(message);
			}
			else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_CHAT)
			{
				// The id byte is zeroed and then removed by LimitString anyway, so the decoded
				// text never contains it.
				bytes[bytes.Length - 1] = (byte)'\0';
				string message = System.Text.Encoding.UTF8.GetString(LimitString(bytes));				
				HandleChat(message);
			}
			else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_PROFLE_INFO_DISPLAY_NAME)
			{
				bytes[bytes.Length - 1] = (byte)'\0';
				string str = System.Text.Encoding.UTF8.GetString(LimitString(bytes));				
				Debug.Log("SetRemotePlayerDisplayName " + str);
				GlobalVar.GameCenterDataObj.SetRemotePlayerDisplayName(str);
				// GetHasOtherPlayerInfo needs this flag, together with the profile path flag, when
				// profile info is required.
				GlobalVar.GameCenterDataObj.SetRemotePlayerDisplayNameReceived(true);
			}
			else if(bytes[bytes.Length - 1] == (byte)E_MESSAGE_ID.MES_ID_PROFLE_INFO_PROFILE_URL)
			{
				bytes[bytes.Length - 1] = (byte)'\0';
				string str = System.Text.Encoding.UTF8.GetString(LimitString(bytes));
				Debug.Log("SetRemotePlayerProfilePath " + str);
				GlobalVar.GameCenterDataObj.SetRemotePlayerProfilePath(str);
				GlobalVar.GameCenterDataObj.SetRemotePlayerProfilePathReceived(true);
			}

		}
        catch(Exception ex)
        {
            Debug.LogException(ex);
            Debug.Log("Exception Catched" + ex.ToString());
        }

	}

	/// <summary>
	/// Rejects null or a buffer shorter than the marshalled struct, so PtrToStructure never reads
	/// past the end of the array; the exception ends up in HandleMessage's catch.
	/// </summary>
	static void CheckMessageSize(byte[] bytes, Type type)
	{
		if (bytes == null || bytes.Length < Marshal.SizeOf(type))
		{
			throw new ArgumentException("message too short for " + type.Name);
		}
	}

	/// <summary>
	/// Pins the array so its address stays fixed while Marshal.PtrToStructure copies the struct
	/// from offset 0, then releases the pin. The other ByteArrayTo* methods follow the same pattern
	/// for their own struct types.
	/// </summary>
	public static MP_MES_STATE ByteArrayToMPMesState(byte[] bytes)
	{
		CheckMessageSize(bytes, typeof(MP_MES_STATE));
		GCHandle mesHandle = GCHandle.Alloc( bytes, GCHandleType.Pinned);
		MP_MES_STATE MP_BS;
		MP_BS = new MP_MES_STATE();
		MP_BS = (MP_MES_STATE)Marshal.PtrToStructure(mesHandle.AddrOfPinnedObject(), typeof(MP_MES_STATE));
		mesHandle.Free();
        return MP_BS;
	}

	public static MP_MES_BEFORE_SHOOT ByteArrayToMPMesBeforeShot(byte[] bytes)
	{
		CheckMessageSize(bytes, typeof(MP_MES_BEFORE_SHOOT));
		GCHandle mesHandle = GCHandle.Alloc( bytes, GCHandleType.Pinned);
		MP_MES_BEFORE_SHOOT MP_BS;
		MP_BS = new MP_MES_BEFORE_SHOOT();
		MP_BS = (MP_MES_BEFORE_SHOOT)Marshal.PtrToStructure(mesHandle.AddrOfPinnedObject(), typeof(MP_MES_BEFORE_SHOOT));
		mesHandle.Free();
		return MP_BS;
	}

	public static MP_MES_SYNC_TABLE ByteArrayToMPMesSync(byte[] bytes)
	{
		CheckMessageSize(bytes, typeof(MP_MES_SYNC_TABLE));
		GCHandle mesHandle = GCHandle.Alloc( bytes, GCHandleType.Pinned);
		MP_MES_SYNC_TABLE MP_BS;
		MP_BS = new MP_MES_SYNC_TABLE();
		MP_BS = (MP_MES_SYNC_TABLE)Marshal.PtrToStructure(mesHandle.AddrOfPinnedObject(), typeof(MP_MES_SYNC_TABLE));
		mesHandle.Free();
		return MP_BS;
	}

	public static MP_MES_CMD ByteArrayToMPMesCMD(byte[] bytes)
	{
		CheckMessageSize(bytes, typeof(MP_MES_CMD));
		GCHandle mesHandle = GCHandle.Alloc( bytes, GCHandleType.Pinned);
		MP_MES_CMD MP_BS;
		MP_BS = new MP_MES_CMD();
		MP_BS = (MP_MES_CMD)Marshal.PtrToStructure(mesHandle.AddrOfPinnedObject(), typeof(MP_MES_CMD));
		mesHandle.Free();
		return MP_BS;
	}

	public static MP_MES_PLAYER_INFO ByteArrayToMPMesPlayerInfo(byte[] bytes)
	{
		CheckMessageSize(bytes, typeof(MP_MES_PLAYER_INFO));
		GCHandle mesHandle = GCHandle.Alloc( bytes, GCHandleType.Pinned);
		MP_MES_PLAYER_INFO ret;
		ret = new MP_MES_PLAYER_INFO();
		ret = (MP_MES_PLAYER_INFO)Marshal.PtrToStructure(mesHandle.AddrOfPinnedObject(), typeof(MP_MES_PLAYER_INFO));
		mesHandle.Free();
		return ret;
	}

	/// <summary>
	/// Stores the opponent's reported state; SYNC_POST on the turn owner's device waits for it to
	/// equal MP_GAME_STATE_SYNC_POST.
	/// </summary>
	public static void HandleMessageState(MP_MES_STATE state)
	{
		GlobalVar.GameCenterDataObj.OpponentState = state.state;
	}    
	
	/// <summary>
	/// Called on every tick of STARTUP_WAIT_FOR_MES with the stored snapshot; it acts only once a
	/// startup sync has arrived since the last reset.
	/// </summary>
	public void HandleConfigSync(MP_MES_SYNC_TABLE sync)
	{
		//
		// we ignore this message due to following
		//
		// if the two players are on two different match, and as a local player he has just joined the new match
		// while the other player is coming from the connected previous match, and has not yet exited
		// then we have a case, in which, upon getting the config message, this user will set it game to the previous match game
		// which, will be an issue in the match game start
		if(config_mes_count == 0)
		{
			return;
		}
		if(sync.isStartup != 1)
		{
			return;
		}

		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;

        // Turn is mirrored between devices. The sender's player 0 is this device's player 1, so a
        // sent turn of 0 becomes PLAYER_NO_SECOND here.
        if (sync.turn == 0)
        {
            gameScript.getGamePly().setPlayerTurn(E_PLAYER_NO.PLAYER_NO_SECOND);
        }
        else
        {
            gameScript.getGamePly().setPlayerTurn(E_PLAYER_NO.PLAYER_NO_FIRST);
        }

		// For carom the nibbles are mirrored as well: the sender's opponent type sits in the high
		// nibble and becomes local player 0's type. Example: a master sending own WHITE and
		// opponent YELLOW leaves player 0 YELLOW and player 1 WHITE here. Pool games get no types
		// at this point.
		if(gameScript.isCaromType())
		{
			byte target_ball_type = (byte)(sync.ballTypeOwnAndOpponent >> 4);
			gameScript.getGamePly().getPlayer(0).setTargetBallType((E_TARGET_BALL_TYPE)target_ball_type);
			target_ball_type = (byte)(sync.ballTypeOwnAndOpponent & 0x0f);
			gameScript.getGamePly().getPlayer(1).setTargetBallType((E_TARGET_BALL_TYPE)target_ball_type);
			CueBallChange(sync);
		}
		ConfigMessageReceivedFromMaster = true;
	}

	/// <summary>
	/// Applies an end-of-turn snapshot from the opponent, or only stores a startup config for the
	/// state machine to apply later. Every table sync, startup included, counts towards
	/// config_mes_count. The applied path mirrors scores and ball types, restores or removes each
	/// ball, flags the shot end when the local game thinks it is the remote player's turn, and
	/// replies MP_CMD_TABLE_SYNC so that the sender stops resending.
	/// </summary>
	public static void HandleMessageTableSync(MP_MES_SYNC_TABLE sync)
	{
        bool GameScoreChanged = false;
		GlobalVar.GameCenterDataObj.config_mes_count++;
		// handle sync accrodingly
		if(sync.isStartup == 1)
		{
			GlobalVar.GameCenterDataObj.LastSyncMessage = sync;
			return;
		}
		GlobalVar.GameCenterDataObj.LastSyncMessage = sync;
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		if (gameScript == null)
		{
			Debug.Log("gameScript == null");
			return;
		}
		// Scores are swapped between sides: the sender's own score becomes local player 1 and its
		// opponent score becomes local player 0.
		gameScript.getGamePly().setMPGameScore(E_PLAYER_NO.PLAYER_NO_FIRST, sync.opponentGameScore);
		gameScript.getGamePly().setMPGameScore(E_PLAYER_NO.PLAYER_NO_SECOND, sync.ownGameScore);
		gameScript.getGamePly().setMPMatchScore(E_PLAYER_NO.PLAYER_NO_FIRST, sync.opponentMatchScore);
		gameScript.getGamePly().setMPMatchScore(E_PLAYER_NO.PLAYER_NO_SECOND, sync.ownMatchScore);
		bool isFaul = false;
		if(sync.isFaul != 0)
		{
			isFaul = true;
		}
		gameScript.getGamePly().getGameRule().setFaul(isFaul, string.Empty);
		CBallStore balls = gameScript.getBalls();
		int numBalls = balls.ballCount;
		Vector3 pos = new Vector3();
		// position comes for all the balls in every case
		for(int i = 0; i < numBalls; i++)
		{
			if( (sync.ballEnableMask & (1 << i)) != 0)
			{
				setBallPosFromMes(sync, i, ref pos);
				gameScript.restoreBallToPos(i, pos);
			}
			else
			{
				gameScript.removeBallFromGame(balls.getRigidBody(i));
			}
		}
		GlobalVar.PlayerStore.getObject().setRemotePlayerXpIncAbsolute(sync.xpInc);
        if (GlobalVar.GameScript.getGamePly().isRemotePlayer())
        {
            GlobalVar.GameCenterDataObj.ShotEndEventReceived = true;
		}
		else
		{
			Debug.Log("expected isRemotePlayer");
		}
        if (gameScript.isPoolType())
        {
            // assumption here, that remote player
            // will be alwyas be player 0;
            byte ball_type = (byte)(sync.ballTypeOwnAndOpponent >> 4);
			// 1st lead rule assignment, means, that the target ball types 
			// are given to the both players
			if(gameScript.getGamePly().getPlayer(0).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE && (E_TARGET_BALL_TYPE)ball_type != E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
			{
				GameScoreChanged = true;
			}  
            {                
                gameScript.getGamePly().getPlayer(0).setTargetBallType((E_TARGET_BALL_TYPE)ball_type);
                ball_type = (byte)(sync.ballTypeOwnAndOpponent & 0x0f);
                gameScript.getGamePly().getPlayer(1).setTargetBallType((E_TARGET_BALL_TYPE)ball_type);
            }
        }
        else
        {

        }
		gameScript.redrawBallPanel();
		if(GameScoreChanged == true)
		{
			gameScript.onTargetBallSelected();
		}

		// Acknowledgement for the sender's SHOT_END loop, sent for every applied snapshot,
		// including repeats of the same one.
		GlobalVar.GameCenterDataObj.SendCmd((int)E_MP_CMD.MP_CMD_TABLE_SYNC);
		GlobalVar.GameCenterDataObj.TableSyncCount++;
	}

	public static void HandleErrorString(string str)
	{
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		gameScript.handleMPErrorString(str);
	}

	public static void HandleFreeText(string str)
	{
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		gameScript.setMPUserChatMessage(str);
	}

	/// <summary>
	/// For carom, the cue ball index follows the target ball of the player whose turn it is: index
	/// 0 for WHITE and index 1 for any other type. Pool games are left unchanged.
	/// </summary>
	public void CueBallChange(MP_MES_SYNC_TABLE sync)
	{
		if(GlobalVar.GameScript.isCaromType())
		{
			int turn = (int)GlobalVar.GameScript.getGamePly().getPlayerTurn();
			if(GlobalVar.GameScript.getGamePly().getPlayer(turn).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE)
			{
				GlobalVar.GameScript.getBalls().setCueBallInd(0);	
			}
			else
			{
				GlobalVar.GameScript.getBalls().setCueBallInd(1);
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Applied by the receiving side once a table sync has arrived: the mirrored turn goes into the
	/// MP turn, the cue ball follows it, and the game and match end flags are true only for a value
	/// of exactly 1.
	/// </summary>
	public void PostProcessSyncMessageForTurn(MP_MES_SYNC_TABLE sync)
	{
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		CLiveUserPlayServicesBase gameCenter = GlobalVar.GameCenter;

		if(sync.turn == 0)
		{
			gameScript.getGamePly().setMPTurn(E_PLAYER_NO.PLAYER_NO_SECOND);
		}
		else
		{
			gameScript.getGamePly().setMPTurn(E_PLAYER_NO.PLAYER_NO_FIRST);
		}
		CueBallChange(sync);
		if(sync.isGameEnd == 1)
		{
			gameScript.getGamePly().setMPGameEnded(true);
		}
		else
		{
			gameScript.getGamePly().setMPGameEnded(false);
		}
		if(sync.isMatchEnd == 1)
		{
			gameScript.getGamePly().setMPMatchEnded(true);
		}
		else
		{
			gameScript.getGamePly().setMPMatchEnded(false);
		}			
	}

	/// <summary>
	/// Only a turn value of 0 returns false; any other value returns true.
	/// </summary>
	public bool IsNextTurnLocalPlayerInLastSync(MP_MES_SYNC_TABLE sync)
	{
		if(sync.turn == 0)
		{
			return false;
		}
        return true;
    }

	public bool IsMatchEndedInLastSync(MP_MES_SYNC_TABLE sync)
	{
		if(sync.isMatchEnd == 1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies a received shot message into the game script's shared CMesBeforeShot and lets the
	/// game replay it. Aiming updates (validity 1) and the shot itself (validity 2, isShotMade 1)
	/// use this same path; fields that a sender leaves unset arrive as zero. Messages are ignored
	/// while there is no game script or no connection.
	/// </summary>
	public static void HandleMessageBeforShot(MP_MES_BEFORE_SHOOT shoot)
	{
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		CLiveUserPlayServicesBase gameCenter = GlobalVar.GameCenter;
		if (gameScript == null)
		{
			Debug.Log("gameScript == null");
			return;
		}
		if (gameCenter.IsConnected() == false)
		{
			Debug.Log("!gameCenter.IsConnected()");
			return;
		}
		CMesBeforeShot obj = GlobalVar.GameScript.getMesBeforeShot();
		obj.validty = shoot.validity;
		obj.counter = shoot.counter;
		obj.cuePos = shoot.cuePos;
		obj.aimX = shoot.aimX;
		obj.aimY = shoot.aimY;
		obj.cueBallPos = shoot.cueBallPos;
		obj.cueLookDir = shoot.cueLookDir;
		obj.pitch = shoot.pitch;
		obj.force = shoot.force;
		obj.isShotMade = shoot.isShotMade;
		obj.camPos = shoot.camPos;
		obj.camDir = shoot.camDir;
		obj.cueBallInd = shoot.cueBallInd;
		obj.holeNomination = shoot.holeNomination;
		obj.topViewEn = shoot.topViewEn;
		obj.forcePosition = shoot.forcePosition;
		obj.netForce = shoot.netForce;
		obj.cue_power = shoot.cue_power_level;
		obj.cue_spin = shoot.cue_spin_level;
		obj.cue_guideline = shoot.cue_guideline_level;
		gameScript.postProcessMesBeforeShot(obj);
		// Only the shot itself is acknowledged, and the sender keeps resending it until this
		// MP_CMD_SHOOT_MADE arrives.
		if(obj.isShotMade == 1)
		{
			GlobalVar.GameCenterDataObj.SendCmd((int)E_MP_CMD.MP_CMD_SHOOT_MADE);
			Debug.Log("Shot Received");
		}

		
	}

	/// <summary>
	/// Reports this device's current state to the peer; it answers MP_CMD_DATA_RCV_RDY, and the
	/// turn owner moves on only when the reported state is SYNC_POST.
	/// </summary>
	public static void SendState()
	{
		MP_MES_STATE state;
		state = new MP_MES_STATE();
		state.state = (int)GlobalVar.GameCenterDataObj.GameState;
		state.time=Time.time;
		GlobalVar.GameCenterDataObj.SendMessage(E_MESSAGE_ID.MES_ID_STATE, state);
	}

	/// <summary>
	/// Applies a single-byte command. Most commands only set a flag that the state machine polls;
	/// the request-type ones (data ready, rematch request, player info request, config sent) also
	/// send an immediate reply, because the other side keeps resending until it gets one.
	/// </summary>
	public static void HandleMessageCMD(MP_MES_CMD cmdMes)
	{
		Debug.Log("CMD Received: " + (E_MP_CMD)cmdMes.cmd);
		if( cmdMes.cmd == (int)E_MP_CMD.MP_CMD_DATA_RCV_RDY)
		{			
			GlobalVar.GameCenterDataObj.SyncReceived = true;		
			SendState();
		}
		
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_REMATCH_REQ) 
		{
			// Rematch requests are resent on every tick, so only the first one reaches the game
			// script; a receipt is still returned for each of them.
			if(GlobalVar.GameCenterDataObj.RematchProcessing == false)
			{
				GlobalVar.GameScript.mpRematchRequested();
				GlobalVar.GameCenterDataObj.RematchProcessing = true;
			}
			GlobalVar.GameCenterDataObj.SendCmd((int)E_MP_CMD.MP_CMD_REMATCH_REQ_RCV);				
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_REMATCH_REQ_RCV) 
		{
			GlobalVar.GameCenterDataObj.RematchReceived = true;
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_QUIT)
		{
			GlobalVar.GameScript.opponetHasQuited();
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_GAME_RESTART_PROC) 
		{
			GlobalVar.GameCenterDataObj.RematchRequestResponded = true;
			GlobalVar.GameCenterDataObj.RematchRequestResult = true;
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_GAME_RESTART_CANCEL_PROC)
		{
			GlobalVar.GameCenterDataObj.RematchRequestResponded = true;
			GlobalVar.GameCenterDataObj.RematchRequestResult = false;
		}
        else if (cmdMes.cmd == (int)E_MP_CMD.MES_ID_PLAYER_INFO)
        {
            SendPlayerInfo();
        }
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_MT_SENT)
		{
			GlobalVar.GameCenterDataObj.ConfigReachedToOpponent = true;
			GlobalVar.GameCenterDataObj.SendConfigReceivedAck();
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_MT_SENT_ACK)
		{			
			GlobalVar.GameCenterDataObj.ConfigReachedToOpponentAck = true;
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_PLAYER_QUITED)
		{
			GlobalVar.GameScript.NotifyOppenentQuit();
			GlobalVar.GameCenterDataObj.opponent_quited = true;
			GlobalVar.GameCenterDataObj.SetReturnToMainMenuAfterResultDisplay(true);
		}
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_HEART_BEAT)
		{
			GlobalVar.GameCenterDataObj.LastHeartBeatReceived = Time.time;
		}
		
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_SHOOT_MADE)
		{
			GlobalVar.GameCenterDataObj.ShotReachedToOpponent = true;
		} 
		else if(cmdMes.cmd == (int)E_MP_CMD.MP_CMD_TABLE_SYNC)
		{
			GlobalVar.GameCenterDataObj.TableSyncReachedToOpponent = true;
		} 
	}

	/// <summary>
	/// Returns true when the remote version is at least this device's compatible version, comparing
	/// major and then minor. Example with a local 2.3: remote 3.0 and 2.3 pass, while 2.2 and 1.9
	/// fail.
	/// </summary>
	public bool CheckMpVersionCompatiblity(int major, int minor)
	{
		int my_major = GlobalVar.PlayerStore.getObject().getMPCompatibleMajorVersion();
		int my_minor = GlobalVar.PlayerStore.getObject().getMPCompatibleMinorVersion();
		if(major > my_major)
		{
			return true;
		}	
		else if(major == my_major) 
		{
			if(minor >= my_minor)
			{
				return true;
			}			
		}
		else
		{
			return false;
		}
		return false;
	}

	/// <summary>
	/// Writes the received stats into the player store entry at index RemotePlayer and marks the
	/// other player's info as received; the version and country fields of the message are not read
	/// here.
	/// </summary>
	public static void HandleMessagePlayerInfo(MP_MES_PLAYER_INFO mes_player_info)
	{
		int RemotePlayer = 7;
        CPlayerUnit remotePlayer = GlobalVar.PlayerStore.getObject().getPlayer(RemotePlayer);
        remotePlayer.coin = (int) mes_player_info.coin;
		remotePlayer.xpSoFar = (int) mes_player_info.xpSoFar;
		remotePlayer.gamePlayed = mes_player_info.gamePlayed;
		remotePlayer.winStreak = mes_player_info.winStreak;
		remotePlayer.winPercent = mes_player_info.winPercent;
		remotePlayer.level = mes_player_info.level;
		remotePlayer.totalPot = mes_player_info.total_pots;
		Debug.Log("Remote Player player.coin " + remotePlayer.coin);
		Debug.Log("Remote Player player.xpSoFar " + remotePlayer.xpSoFar);
		GlobalVar.GameCenterDataObj.HasOtherPlayerInfo = true;
    }

	/// <summary>
	/// Maps a ball index to its fixed position field in the struct; indices outside 0 to 15 leave
	/// the message unchanged.
	/// </summary>
	static void setMesBallPos(ref MP_MES_SYNC_TABLE mes, int i, Vector3 pos)
	{
		switch(i)
		{
			case 0:
			{
				mes.posBall0 = pos;
				break;
			}
			case 1:
			{
				mes.posBall1 = pos;
				break;
			}
			case 2:
			{
				mes.posBall2 = pos;
				break;
			}
			case 3:
			{
				mes.posBall3 = pos;
				break;
			}
			case 4:
			{
				mes.posBall4 = pos;
				break;
			}
			
			case 5:
			{
				mes.posBall5 = pos;
				break;
			}
			case 6:
			{
				mes.posBall6 = pos;
				break;
			}
			case 7:
			{
				mes.posBall7 = pos;
				break;
			}
			case 8:
			{
				mes.posBall8 = pos;
				break;
			}
			
			case 9:
			{
				mes.posBall9 = pos;
				break;
			}
			
			case 10:
			{
				mes.posBall10 = pos;
				break;
			}
			
			case 11:
			{
				mes.posBall11 = pos;
				break;
			}
			
			case 12:
			{
				mes.posBall12 = pos;
				break;
			}
			
			case 13:
			{
				mes.posBall13 = pos;
				break;
			}
			
			case 14:
			{
				mes.posBall14 = pos;
				break;
			}
			
			case 15:
			{
				mes.posBall15 = pos;
				break;
			}
		}
	}

	/// <summary>
	/// Reverse of setMesBallPos; for an index outside 0 to 15 pos keeps whatever value it already
	/// had.
	/// </summary>
	static void setBallPosFromMes(MP_MES_SYNC_TABLE mes, int i, ref Vector3 pos)
	{
		switch(i)
		{
			case 0:
			{
				pos = mes.posBall0;
				break;
			}
			case 1:
			{
				pos = mes.posBall1;
				break;
			}
			case 2:
			{
				pos = mes.posBall2;
				break;
			}
			case 3:
			{
				pos = mes.posBall3;
				break;
			}
			case 4:
			{
				pos = mes.posBall4;
				break;
			}
			
			case 5:
			{
				pos = mes.posBall5;
				break;
			}
			case 6:
			{
				pos = mes.posBall6;
				break;
			}
			case 7:
			{
				pos = mes.posBall7;
				break;
			}
			case 8:
			{
				pos = mes.posBall8;
				break;
			}
			
			case 9:
			{
				pos = mes.posBall9;
				break;
			}
			
			case 10:
			{
				pos = mes.posBall10;
				break;
			}
			
			case 11:
			{
				pos = mes.posBall11;
				break;
			}
			
			case 12:
			{
				pos = mes.posBall12;
				break;
			}
			
			case 13:
			{
				pos = mes.posBall13;
				break;
			}
			
			case 14:
			{
				pos = mes.posBall14;
				break;
			}
			
			case 15:
			{
				pos = mes.posBall15;
				break;
			}
		}
	}
	
	// send the message to list of peers that are connected to this user
	//
	// candidate to be moved to local server logic, but for future purpose, it is here
	//
	void SendStartupSync(byte turn, E_TARGET_BALL_TYPE own, E_TARGET_BALL_TYPE opp)
	{
		MP_MES_SYNC_TABLE value;
		value = new MP_MES_SYNC_TABLE();
		value.isStartup = 1;
		value.turn = turn;
		value.ballTypeOwnAndOpponent = (byte)own;
		value.ballTypeOwnAndOpponent |= (byte)((byte)opp << 4);
		GlobalVar.GameScript.getGamePly().getPlayer(0).setTargetBallType(own);
		GlobalVar.GameScript.getGamePly().getPlayer(1).setTargetBallType(opp);
		// we are using the same table sync mes id
		SendMessage(E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC, value);
	}

	/// <summary>
	/// Snapshots the end of the turn from this device's point of view: fault, scores (cast to byte,
	/// so values above 255 wrap), match end, turn, XP gain, a bit mask of active balls, and the
	/// position of every ball whether it is active or not.
	/// </summary>
	void SendTableSync()
	{
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		MP_MES_SYNC_TABLE value;
		value = new MP_MES_SYNC_TABLE();
		value.isStartup = 0;
		if (gameScript.getGamePly().getGameRule().isFaul)
		{
			value.isFaul = 1;
		}
		else
		{
			value.isFaul = 0;
		}
		value.faulCode = (byte)gameScript.getGamePly().getGameRule().getFaulCode();
		value.ownGameScore = (byte)gameScript.getGamePly().getPlayerGameScore(0);
		value.opponentGameScore = (byte)gameScript.getGamePly().getPlayerGameScore(1);
		value.ownMatchScore = (byte)gameScript.getGamePly().getPlayerMatchScore(0);
		value.opponentMatchScore = (byte)gameScript.getGamePly().getPlayerMatchScore(1);
		if(gameScript.getGamePly().getRematch() == true)
		{
			value.isMatchEnd = 1;
		}
		else
		{
			value.isMatchEnd = 0;
		}
		value.turn = (byte)gameScript.getGamePly().getPlayerTurn();
		value.xpInc = GlobalVar.PlayerStore.getObject().getLocalPlayerXpInc();
		CBallStore balls = gameScript.getBalls();
		int numBalls = balls.ballCount;
		value.ballEnableMask = 0;		
		for(int i=0; i<numBalls; i++)
		{
			if (balls.isBallActive(i))
			{
				value.ballEnableMask = value.ballEnableMask | (1 << i);
			}
			setMesBallPos(ref value, i, balls.getBallPosition(i));
		}
        value.ballTypeOwnAndOpponent = 0;        
        byte byteVal = (byte)gameScript.getGamePly().getPlayer(0).getTargetBallType();
        value.ballTypeOwnAndOpponent = byteVal;

        byteVal = (byte)gameScript.getGamePly().getPlayer(1).getTargetBallType();
        value.ballTypeOwnAndOpponent |= (byte)(byteVal << 4);
		SendMessage(E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC, value); 
	}

    /// <summary>
    /// The command value is cast to byte, so only its low 8 bits are sent.
    /// </summary>
    void SendCmd(int cmd)
    {
        MP_MES_CMD value;
        value = new MP_MES_CMD();
        value.cmd = (byte)cmd;
        SendMessage(E_MESSAGE_ID.MESSAGE_ID_CMD, value);
    }
	//
	// timer logic did not work properly, when device locks
	// time out needs to be intialized at that time
    bool CheckTimeout(float tolerance)
    {        
		//
		// disable for the time being
		//
        return false;
       
    }

    void HandeRemotePlayerTimeout()
    {        

    }

    void OnTurnChange()
    {
        TimeStart = Time.time;        

    }

    /// <summary>
    /// Sets the local shot end flag that NOW_PLAYING waits for, together with the opponent's shot
    /// acknowledgement.
    /// </summary>
    void OnShootEnd()
    {
        ShotEndEventReceived = true;
		Debug.Log("ShotEndEventReceived at time " + Time.time);
    }	

    /// <summary>
    /// Records the user's rematch answer, which ASK_REMATCH reads on its next tick.
    /// </summary>
    void RematchRequest(bool en)
    {
		RematchQueryComplete = true;
		RematchDesired = en;		
    }

	/// <summary>
	/// Does work only on every fifth frame, and only while a game script exists and multiplayer is
	/// enabled. All timeouts use Time.time, so they are measured in seconds whatever the frame
	/// rate.
	/// </summary>
	void Update () 
	{
		UpdateCounter++;
        if ((UpdateCounter % 5) != 0)
        {
            return;
        } 
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		if ( gameScript == null )
			return;
		if ( !gameScript.getGamePly().isMPEnabled() )
			return;
		// this perfect time to process the server message
		if(new_game_started == true)
		{
			StartNewGame();
			new_game_started = false;
		}
		MPGameStateMachine();		
	}

	/// <summary>
	/// Passes the countdown to the game controller; the state machine calls it with (-1, 0, false)
	/// whenever the countdown stops.
	/// </summary>
	void SetRemaingTime(float time, float max_time, bool is_counting)
	{
		if(GameCtrl != null)
		{
		GameCtrl.SetMPRemaningTime(GameCtrl.GetTimerSprite(), time, max_time, is_counting);
		}
	}

	string GetKey(string key)
	{
		return Localization.instance.Get(key);
	}

	public void RematchRequestedFromUser()
    {        
        RematchRequest(true);
    }	

    /// <summary>
    /// Chooses the master, the starting turn and resets the per-match handshake flags. The device
    /// whose network ID compares greater or equal becomes master, so two different IDs give one
    /// master on each side. Later matches swap StartUpTurn, and the first match picks it with
    /// Random.Range(0f, 1f) &gt;= 0.5.
    /// </summary>
    public void ManageStartup()
    {
		string MyNetworkID = GlobalVar.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).networkID;
		string RemNetworkID = GlobalVar.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE).networkID;
		//assumng that neither IDs are same
		if(string.Compare(MyNetworkID, RemNetworkID) >= 0)
		{
			MatchMaster = true;
		}
		else
		{
			MatchMaster = false;
		}
		if(MatchCount > 0)
		{
			if(StartUpTurn == E_PLAYER_NO.PLAYER_NO_FIRST)
			{
				StartUpTurn = E_PLAYER_NO.PLAYER_NO_SECOND;
			}
			else
			{
				StartUpTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
			}
		}
		else
		{
			float num = UnityEngine.Random.Range(0f, 1f);

			if(num >= 0.5)
			{
				StartUpTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
			}
			else
			{
				StartUpTurn = E_PLAYER_NO.PLAYER_NO_SECOND;
			}  
		}
		Debug.Log("*StartUpTurn: " + StartUpTurn + "MatchMaster: " + MatchMaster + " MatchCount: " + MatchCount);
		
		// Only the master applies the turn locally; the other device takes it from the startup
		// config.
		if(MatchMaster == true)
		{
        // this is intiali setup of turn
		 	GlobalVar.GameScript.getGamePly().setPlayerTurn(StartUpTurn);
		}

		ConfigReachedToOpponent = false;
		ConfigReachedToOpponentAck = false;
		ConfigMessageReceivedFromMaster = false;
		ShotReachedToOpponent = false;
		TableSyncReachedToOpponent = false;
		MatchCount++;
    }

	/// <summary>
	/// Sent on each CONFIG_SEND tick. In carom the starting player gets WHITE and the other YELLOW;
	/// in pool both types go out as NONE and are assigned later by the table syncs.
	/// </summary>
	void SendMatchConfig()
	{
		E_TARGET_BALL_TYPE ownType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE;
		E_TARGET_BALL_TYPE oppType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE;        
		if ( GlobalVar.GameScript.isCaromType())
		{						
			if ( StartUpTurn == E_PLAYER_NO.PLAYER_NO_FIRST)
            {
				ownType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE;
				oppType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_YELLOW;
			}
            else
            {
				ownType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_YELLOW;
				oppType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE;
			}			            
		}
		else
		{
		}
        SendStartupSync((byte)StartUpTurn, ownType, oppType);
	}

    /// <summary>
    /// Tells the opponent that this player quit on purpose and flags it locally, so the next state
    /// machine tick drops to idle.
    /// </summary>
    public void SendPlayerQuit()
    {
        SendCmd((int)E_MP_CMD.MP_CMD_PLAYER_QUITED);
		player_quit_send_by_local_player = true;        
    }

	public bool GetReturnToMainMenuAfterResultDisplay()
	{
		return return_to_main_menu_after_result_display;		
	}

	public void SetReturnToMainMenuAfterResultDisplay(bool val)
	{
		return_to_main_menu_after_result_display = val;
	}

	/// <summary>
	/// Sends at most one heartbeat per second, and only while the state machine is running outside
	/// idle.
	/// </summary>
	void SendHeartBeatMessage()
	{
		if(Time.time - LastHeartBeatSent > 1)
		{
			SendCmd((int)E_MP_CMD.MP_CMD_HEART_BEAT);
			LastHeartBeatSent = Time.time;
		}
	}

	public E_MP_GAME_STATE GetGameState()
	{
		return GameState;
	}

	/// <summary>
	/// Sets the same flag as SendPlayerQuit but sends nothing to the opponent.
	/// </summary>
	public void OwnQuited()
	{
		player_quit_send_by_local_player = true;
		HideActivity();        
	}

	public void PassToIdleState()
	{
		Etc.HideActivityView();        
        GameState = E_MP_GAME_STATE.MP_GAME_STATE_IDLE;
	}
	//
	// this function is to test the robustness of multiplayr behavior
	// when messages are dropped in rendom fashion and get lost accordingly
	// the value 0-100, represent the probability of drop of each respective message
	// setting it to zero means, the patch is removed and messages are operating
	// in natural manner
	public bool IsDropMessage()
	{
		if(MessageDropPercent == 0)
		{
			return false;
		}
		int val = UnityEngine.Random.Range(0, 100);
		if(val <= MessageDropPercent)
		{
			return true;
		}
		return false;
	}

	public void SetDropPercent(int val)
	{
		MessageDropPercent = val;
	}
	/// <summary>
	/// The argument is not used.
	/// </summary>
	public int GetDropPercent(int val)
	{
		return MessageDropPercent;
	}

	public void ShowActivity()
	{		
		Etc.ShowBezelActivityViewWithLabel(string.Empty);
	}

	public void HideActivity()
	{		
		Etc.HideActivityView();
	}

	public void SetMessageReceivedText(string str)
	{
		MessageReceivedText = str;
		MessageReceivedTextCnt++;
		MessageReceivedTextTime = Time.time;
	}

	/// <summary>
	/// One tick of the match flow. IDLE and a pending local quit return early. Otherwise a
	/// heartbeat is sent and connectivity is checked, and a lost opponent or lost internet becomes
	/// CONNECTION_LOST only when no heartbeat has arrived for more than 10 seconds and the game is
	/// not already in a result or rematch state. Each case then does at most one step and may set
	/// the next state, which runs on the next processed frame.
	/// </summary>
	void MPGameStateMachine()
	{
		if(GameState == E_MP_GAME_STATE.MP_GAME_STATE_IDLE)
		{
			SetRemaingTime(-1, 0, false);
			return;
		}
		if(player_quit_send_by_local_player == true)
		{
			player_quit_send_by_local_player = false;
			PassToIdleState();			
			return;
		}
		SendHeartBeatMessage();
		ScGameLogicPoolGames gameScript = GlobalVar.GameScript;
		ManageInternetConnectivity();
		if(GameCenter.IsOpponentConnected() == false || isInternetAvailable == false)
		{
			if(isMessageTraficLost() && 
				GameState != E_MP_GAME_STATE.MP_GAME_STATE_GAME_LOST &&
				GameState != E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON &&
				GameState != E_MP_GAME_STATE.MP_GAME_STATE_ASK_REMATCH &&
				GameState != E_MP_GAME_STATE.MP_GAME_STATE_REMATCH_RESPONSE_WAIT &&
				GameState != E_MP_GAME_STATE.MP_GAME_STATE_OPPONENT_TIMEOUT)
			{	
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST;
			}
		}
		string str = GameState + " " + Time.time + "\nTime: " + MessageReceivedTextTime + " " + MessageReceivedText + " cnt: " + MessageReceivedTextCnt;
		if(prev_game_state != GameState)
		{
			Debug.Log("MP State: " + str);
		}

		prev_game_state = GameState;
		switch(GameState)
		{
			case E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_INIT:
			{
				ShowActivity();
				// Clears the previous match's flags before ManageStartup decides the roles for
				// this one.
				ResetAllResetableGameData();
				ManageStartup();


				gameScript.guiGamePlyInputEnable(false);
				if(MatchMaster == true)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_SEND;
					TimeoutConfigMessageSendRef = Time.time;			
				}
				else
				{
					TimeoutConfigMessageWaitRef = Time.time;
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_WAIT_FOR_MES;
				}
				break;
			}
			
			case E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_SEND:
			{
				// The master resends the config on every tick for up to TimeoutConfigMessageSend
				// seconds and moves to SYNC once the peer reports MP_CMD_MT_SENT.
				if((Time.time - TimeoutConfigMessageSendRef) <= TimeoutConfigMessageSend)
				{
				SendMatchConfig();
				
				if(ConfigReachedToOpponent == true)
					{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC;
				}
				}
				else
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST_AFTER_GAME_START;
				}
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_WAIT_FOR_MES:
			{
				// HandleConfigSync returns early until a fresh startup snapshot is present, so
				// this just waits, for up to TimeoutConfigMessageWait seconds.
				HandleConfigSync(LastSyncMessage);
				if(ConfigMessageReceivedFromMaster == true)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_RECV_ACK_SEND;					
				}
				else 
				{
					if((Time.time - TimeoutConfigMessageWaitRef) <= TimeoutConfigMessageWait)
					{

					}
					else 
					{
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST_AFTER_GAME_START;
					}
				}
				break;
			}	
			// Keeps sending MP_CMD_MT_SENT until the master acknowledges it. The timeout check
			// comes after the success check, so if both hold on the same tick the lost-connection
			// state wins.
			case E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_RECV_ACK_SEND:
			{
				if(TimeoutConfigRecvAckRef < 0)
				{
					TimeoutConfigRecvAckRef = Time.time;
				}
				if(ConfigReachedToOpponentAck == false)
				{
					SendCmd((int)E_MP_CMD.MP_CMD_MT_SENT);
				}
				else
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC;					
				}
				if((Time.time - TimeoutConfigRecvAckRef) > TimeoutConfigMessageSend)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST_AFTER_GAME_START;
				}
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_SYNC:
			{
				// Decides which side owns the coming turn and clears the previous turn's flags and
				// references before the ready handshake.
				IsLocal = gameScript.getGamePly().isLocalPlayer();
				ResetAllResetableGameData();				
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC_POST;
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_SYNC_POST:
			{                
				if(TimeoutSyncRef < 0)
				{
					TimeoutSyncRef = Time.time;
				}
				gameScript.guiGamePlyInputEnable(false);
				// send Rdy to Break Command
				if(IsLocal == true)
				{
					SendCmd((int)E_MP_CMD.MP_CMD_DATA_RCV_RDY);					
				}
				// Timeout is tested before the success checks, so a success on the same tick
				// overrides SYNC_TIMEOUT.
				if((Time.time - TimeoutSyncRef) > TimeoutSync)
				{
					HideActivity();
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC_TIMEOUT;
				}
				// The turn owner keeps sending ready and starts play once the opponent reports
				// SYNC_POST; the other side goes to SHOT_END to wait for the opponent's shot as
				// soon as the ready command has arrived.
				if(IsLocal == true)
				{					
					if(OpponentState == (int)E_MP_GAME_STATE.MP_GAME_STATE_SYNC_POST)
					{
						HideActivity();
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_NOW_PLAYING;
                    }
                }
                else if (GlobalVar.GameCenterDataObj.SyncReceived == true)
                {
					HideActivity();
                    GameState = E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END;
					TableSyncCount = 0;
                }
                break;
			}    
			    
			case E_MP_GAME_STATE.MP_GAME_STATE_NOW_PLAYING:
			{
				if(TimeoutNowPlayingRef < 0)
				{
					TimeoutNowPlayingRef = Time.time;
				}
				// enable input 
				gameScript.guiGamePlyInputEnable(true);
				{
					// The first tick with force applied marks the shot and arms the shot timer;
					// IsShotMade keeps this from running again in the same turn.
					if(gameScript.isForceApplied() == true && IsShotMade == false)
					{					
						SendShotParams = true;
						
						TimeoutSendShotParamsRef = Time.time;					
						IsShotMade = true;
						Debug.Log("Force Applied  At time " + Time.time);
					}
				}
				// While aiming, the cue, camera and cue settings go out on each tick as validity 1
				// messages with an increasing counter. Example of the countdown: with a 30 second
				// limit and 12 seconds used, 18 is shown.
				if(gameScript.getSimEnded() == true && SendShotParams == false)
				{
					MP_MES_BEFORE_SHOOT value;
					value = new MP_MES_BEFORE_SHOOT();
					value.validity = 1;
					value.counter = CounterBeforeShot++;
					value.cueBallPos = gameScript.getBalls().getCueBallPosition();
					value.cuePos = gameScript.getCuePositon();
					value.cueLookDir = gameScript.getCueDirection();
					value.aimX = gameScript.getAimSelectPointsXUserEntered();
					value.aimY = gameScript.getAimSelectPointsYUserEntered();
					value.pitch = gameScript.getUserEnteredPitchAngle();
					value.camPos = gameScript.getCamPos();
					value.camDir = gameScript.getCamLookDir();

					value.cueBallInd = (byte)gameScript.getBalls().getCueBallInd();
					value.holeNomination = 0;
					value.topViewEn = 0;
					if(gameScript.guiGetTopView() == true)
					{
						value.topViewEn = 1;
					}
					
					if(gameScript.getGamePly().getNominatedHoleEn()== true)
					{
						value.holeNomination |= 0x01;
						// Bit 0 marks a nominated hole and the hole number is shifted into the
						// bits above it. Example: hole 3 gives 0x07.
						value.holeNomination |= (byte)(gameScript.getNominatedHole() << 1);
					}
					// at this point shot has not been made yet
					value.isShotMade = 0;
					value.cue_power_level = (byte)gameScript.getCue().getPower();
					value.cue_spin_level = (byte)gameScript.getCue().getSpin();
					value.cue_guideline_level = (byte)gameScript.getCue().getGuideLine();

					ShotParamSentCnt = 0;
					SendMessage(E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT, value);

					SetRemaingTime(TimeoutNowPlaying - (Time.time -TimeoutNowPlayingRef), TimeoutNowPlaying, true);		
					
				}

				// The shot message (validity 2) with force and position is resent until
				// MP_CMD_SHOOT_MADE arrives. After that, if more than TimeoutSendShotParams
				// seconds pass since the shot before the shot-end transition below fires, the
				// state becomes CONNECTION_LOST.
				if(SendShotParams == true  )
				{
					if(ShotReachedToOpponent == false)
					{
						MP_MES_BEFORE_SHOOT value;
						value = new MP_MES_BEFORE_SHOOT();
						value.validity = 2;										
						value.isShotMade = 1;
						value.netForce = gameScript.getLastShotNetForce();
						value.force = gameScript.getLastShotPower();
						value.forcePosition = gameScript.getLastShotPosition();
						Debug.Log("Sent: lastNetForce: " + value.netForce + " lastForcePos: " + value.forcePosition);
						SendMessage(E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT, value);	
					}
					else
					{
						if((Time.time - TimeoutSendShotParamsRef) > TimeoutSendShotParams)
						{
							Debug.Log("ShotReachedToOpponent timeout at time " + Time.time + " with timeout " + TimeoutSendShotParams);
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST;							
						}
					}
				}

				if(IsShotMade == true)
				{
					SuccessiveOwnShotMiss = 0;
					SetRemaingTime(-1, 0, false);
				}

				// No shot within TimeoutNowPlaying seconds of the start of the turn counts as a
				// timeout of this player.
				if(IsShotMade == false && 
					(((Time.time) - TimeoutNowPlayingRef) > TimeoutNowPlaying))
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_OWN_TIMEOUT;
					SetRemaingTime(-1, 0, false);
				}
				// Moving on needs both the local simulation to end and the opponent to have
				// received the shot, so the table sync never runs ahead of the shot.
				if(ShotEndEventReceived == true && ShotReachedToOpponent == true)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END;
					TimoutTableSyncSendRef = Time.time;
					SetRemaingTime(-1, 0, false);
					Debug.Log("ShotEndEventReceived && ShotReachedToOpponent at time " + Time.time);
				}
				if(opponent_quited == true)
				{					
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON;
					opponent_quited = false;
					SetRemaingTime(-1, 0, false);
				}
	            break ;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END:
			{				
				// The shooter resends the table snapshot on every tick until the opponent
				// acknowledges it, then ends the match or starts the next turn; after
				// TimoutTableSyncSend seconds without an acknowledgement the connection counts as
				// lost.
				if(IsLocal == true)
				{
					// send sync message along the processing of this state
					SendTableSync();
					if(TableSyncReachedToOpponent == true)
					{
						if(gameScript.getGamePly().getMPMatchEnded() == true)
						{
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_END;
						}
						else
						{
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC;
						}
					}

					else if((Time.time - TimoutTableSyncSendRef) > TimoutTableSyncSend)
					{
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST;
					}
				}
				else
				{
					// The waiting side shows a countdown only while no replayed simulation is
					// running and none has run yet; once a simulation starts,
					// ShotEndEventReceivedProcessOnce keeps the countdown hidden for the rest of
					// the turn.
					if(TimeoutRemoteShotEndRef < 0)
					{
						TimeoutRemoteShotEndRef = Time.time;
					}
					if( gameScript.getSimEnded() == true )
					{
						if(ShotEndEventReceived == false && ShotEndEventReceivedProcessOnce == false )
						{
							SetRemaingTime((TimeoutRemoteShotEnd) - (Time.time -TimeoutRemoteShotEndRef), TimeoutRemoteShotEnd, true);
						}
					}
					else
					{	
						SetRemaingTime(-1, 0, false);
						ShotEndEventReceivedProcessOnce = true;
					}
					// A received table sync sets both ShotEndEventReceived and TableSyncCount.
					// Without a shot end the opponent has TimeoutRemoteShotEnd seconds (35 by
					// default); with a shot end but no snapshot it has 10 seconds more (45) before
					// this player is given the win.
					if(ShotEndEventReceived == true)
					{
						if(TableSyncCount > 0)
						{
							if(IsMatchEndedInLastSync(LastSyncMessage) == true)
							{	
								GameState = E_MP_GAME_STATE.MP_GAME_STATE_ASK_REMATCH;
							}
							else
							{						
								GameState = E_MP_GAME_STATE.MP_GAME_STATE_SYNC;
							}
							// The turn and end flags are taken from the stored snapshot only here,
							// after the remote simulation has finished.
							PostProcessSyncMessageForTurn(LastSyncMessage);
							if(GlobalVar.GameScript.isCaromType())
							{
								GlobalVar.GameScript.initCam(gameScript.getBalls().getCueBallRigidBody().position, gameScript.getCamCueDir());
							}
						}
						else if((Time.time - TimeoutRemoteShotEndRef) > (TimeoutRemoteShotEnd + 10))
						{
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON;
						}
						SetRemaingTime(-1, 0, false);            
					}
					else if((Time.time - TimeoutRemoteShotEndRef) > TimeoutRemoteShotEnd)
					{                        
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON;
					}
				}

				if(opponent_quited == true)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON;
					opponent_quited = false;
				}
				break;
			}			
			case E_MP_GAME_STATE.MP_GAME_STATE_END:
			{
				// Sends the final snapshot once without waiting for an acknowledgement.
				SendTableSync(); 
				gameScript.guiGamePlyInputEnable(false);
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_ASK_REMATCH;
				break;
			}			
			case E_MP_GAME_STATE.MP_GAME_STATE_ASK_REMATCH:
			{                
				gameScript.guiGamePlyInputEnable(false);
				// Nothing happens until the user answers. A yes resends MP_CMD_REMATCH_REQ on each
				// tick and waits up to TimeoutRematchReceived seconds for a receipt; a no tells
				// the opponent to quit and goes back to the menu.
				if(RematchQueryComplete == true)
				{
					if (RematchDesired == true)
					{
						TimeoutRematchRequestResponseRef = Time.time;

						// in this case, we need to wait for remote player response, 
						// and decide the next course of action
						SendCmd((int)E_MP_CMD.MP_CMD_REMATCH_REQ);	
						// this field is used as a watchdog to keep sending fire and forget rematch
						// query
						if(TimeoutRematchReceivedRef < 0)
						{
							TimeoutRematchReceivedRef = Time.time;
						}
						//  1 - if reply is received, and remote player wants to go on with rematch
						if (RematchReceived == true)
						{							
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_REMATCH_RESPONSE_WAIT;							
							ShowActivity();	
						}
						else if ((Time.time - TimeoutRematchReceivedRef) > TimeoutRematchReceived)
						{
							GameState = E_MP_GAME_STATE.MP_GAME_STATE_OPPONENT_TIMEOUT;                                
						}
					}
					else
					{
						// 2 - if local player does not want to rematch, application returns to main menu
						SendCmd((int)E_MP_CMD.MP_CMD_QUIT);		
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_RETURN_MAIN_MENU;
						
					}
				}	
				// Set when this device accepted the opponent's request through
				// RematchRequestFromOpponentAcceptStat; the match restarts whatever this player
				// asked for.
				if(RematchAccepted == true)
				{
					
					gameScript.reMatch();
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_INIT;
				}
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_REMATCH_RESPONSE_WAIT:
			{
				// The opponent's restart or cancel command, read on the same tick, takes
				// precedence over this timeout.
				if((Time.time - TimeoutRematchRequestResponseRef) > TimeoutRematchRequestResponseEnd)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_OPPONENT_TIMEOUT;
					HideActivity();
				}
				if(RematchRequestResponded == true)
				{
					if(RematchRequestResult == true)
					{
						HideActivity();
						
						gameScript.reMatch();
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_INIT;
					}
					else
					{
						gameScript.setMPMessage(GetKey("key_rematch_rejeceted"));
						
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_RETURN_MAIN_MENU;
					}

				}										
				if(RematchAccepted == true)
				{
					
					gameScript.reMatch();
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_CONFIG_INIT;
				}
				break;
			}

			// MatchCount goes back to zero, so a later game again chooses its first turn at
			// random.
			case E_MP_GAME_STATE.MP_GAME_STATE_RETURN_MAIN_MENU:
			{
				MatchCount = 0;
				HideActivity();
				gameScript.returnToMainMenu();				
				PassToIdleState();
				break;
			}

			case E_MP_GAME_STATE.MP_GAME_STATE_OWN_TIMEOUT:
			{
				// A single timeout is passed to the game rules; two in a row lose the game. While
				// ShotEndEventReceived stays false the state stays here, so the next processed
				// tick raises the count again.
				SuccessiveOwnShotMiss++;
				if(SuccessiveOwnShotMiss >= 2)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_LOST;
					SuccessiveOwnShotMiss = 0;
				}
				else
				{
					gameScript.getGamePly().mpTimeout();
					// this case is a bit tricky, as remote device may have taken shot end
					// and preparing to send/ sent sync message and shot
					// locally no shot has been made, so remoate device should sit idle
					// to receive the table_sync message
					if(ShotEndEventReceived == true)
					{
						TimoutTableSyncSendRef = Time.time;
						TableSyncReachedToOpponent = false;
						GameState = E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END;
					}
				}
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_OPPONENT_TIMEOUT:
			{
				// show message to local player that remote user has timeout
				gameScript.setMPMessage(GetKey("key_opponent_timeout_and_return_to_main_menu"));
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_RETURN_MAIN_MENU;
				break;
			}            

			case E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST_AFTER_GAME_START:
			{
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST;
				break;
			}
			// A connection that broke on this device makes it the loser; any other lost connection
			// is scored as a win for this player.
			case E_MP_GAME_STATE.MP_GAME_STATE_CONNECTION_LOST:
			{
				MatchCount = 0;
				if(isInternetConnectionBroken == true)
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_LOST;
				}
				else
				{
					GameState = E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON;
				}
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_SYNC_TIMEOUT:
			{
				gameScript.setMPMessage(GetKey("key_opponent_timeout_and_return_to_main_menu"));
				GameState = E_MP_GAME_STATE.MP_GAME_STATE_RETURN_MAIN_MENU;
				break;
			}
			case E_MP_GAME_STATE.MP_GAME_STATE_GAME_LOST:
			{
				Debug.Log("You lost, you will pay for it-0");
				// The winner is set to player index 1, and the result screen is set to return to
				// the main menu.
				gameScript.getGamePly().setMPMatchEndedWithWinner(true, 1);
				PassToIdleState();
				return_to_main_menu_after_result_display = true;
				MatchCount = 0;
				break;
			}
			//
			// this state will be refered, whenever game
			// is over with result as won-lose, this should be the last state
			// requested by the data object state machine
			case E_MP_GAME_STATE.MP_GAME_STATE_GAME_WON:
			{

				gameScript.setMPMessage(GetKey("key_opponent_quit_and_win"));				
				gameScript.getGamePly().setMPMatchEndedWithWinner(true, 0);
				PassToIdleState();
				return_to_main_menu_after_result_display = true;
				MatchCount = 0;
				break;
			}
		}
	}
	// use this to acknowledge the config message to the remote peer
	public void SendConfigReceivedAck()
	{
		SendCmd((int)E_MP_CMD.MP_CMD_MT_SENT_ACK);
	}

	/// <summary>
	/// Answers the opponent's rematch request with one restart or cancel command. Acceptance also
	/// sets RematchAccepted, which ASK_REMATCH and REMATCH_RESPONSE_WAIT use to restart the match;
	/// a refusal changes nothing locally.
	/// </summary>
	public void RematchRequestFromOpponentAcceptStat( bool stat)
	{
		if(stat == true)
		{
			SendCmd((int)E_MP_CMD.MP_CMD_GAME_RESTART_PROC);
			RematchAccepted = true;
		}
		else
		{
			SendCmd((int)E_MP_CMD.MP_CMD_GAME_RESTART_CANCEL_PROC);
		}
	}

	void GameStateMachineRemotePlayerTurn()
	{

	}	

	/// <summary>
	/// Encodes a before-shot struct with MPMessage, decodes it again through
	/// ByteArrayToMPMesBeforeShot and logs the values before and after so that the struct layout
	/// can be checked.
	/// </summary>
	public static void unitTestMessageSend()
	{
		MP_MES_BEFORE_SHOOT bs;
		bs = new MP_MES_BEFORE_SHOOT();

		MP_MES_BEFORE_SHOOT obj;
		obj = new MP_MES_BEFORE_SHOOT();

		bs.validity = 30;
		bs.counter = 12345678;
		bs.cuePos = new Vector3(-1, 2, -3);
		bs.camDir = new Vector3(-10000, 2000, -3000);
		bs.byte0 = 44;
		bs.byte1 = 45;
		bs.byte2 = 46;
		bs.byte3 = 47;
		bs.byte4 = 48;

		MPMessage mpMessage = new MPMessage();
		mpMessage.CreateMessage(E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT, bs);
		Debug.Log("src byte0 :" + mpMessage.message[1]);
		Debug.Log("src byte1 :" + mpMessage.message[2]);
		Debug.Log("src byte2 :" + mpMessage.message[3]);
		Debug.Log("src byte3 :" + mpMessage.message[4]);
		Debug.Log("src byte4 :" + mpMessage.message[5]);
		Debug.Log("src byte5 :" + mpMessage.message[6]);

		obj = ByteArrayToMPMesBeforeShot(mpMessage.message);
		Debug.Log("validity: " + bs.validity + " " + obj.validity);
		Debug.Log("byte0: " + bs.byte0 + " " + obj.byte0);
		Debug.Log("byte1: " + bs.byte1 + " " + obj.byte1);
		Debug.Log("byte2: " + bs.byte2 + " " + obj.byte2);
		Debug.Log("byte3: " + bs.byte3 + " " + obj.byte3);
		Debug.Log("byte4: " + bs.byte4 + " " + obj.byte4);

		Debug.Log("counter: " + bs.counter + " " + obj.counter);

		Debug.Log("cuePos: " + bs.cuePos + " " + obj.cuePos);
		Debug.Log("CamDir: " + bs.camDir + " " + obj.camDir);
	}

	/// <summary>
	/// Clears the received-info flag and asks the peer for its stats; the answer sets the flag
	/// again through HandleMessagePlayerInfo. When send is true, this player's name and profile
	/// path also go out as text messages that set the matching received flags on the peer.
	/// </summary>
	public void RequestOtherPlayerInfo(bool send, string display_name, string photo_path)
	{
		HasOtherPlayerInfo = false;
		SendCmd((int)E_MP_CMD.MES_ID_PLAYER_INFO);
		if(send == true)
		{
			Debug.Log("RequestOtherPlayerInfo " + display_name);
			Debug.Log("RequestOtherPlayerInfo " + photo_path);
			SendTextMessageWithID(E_MESSAGE_ID.MES_ID_PROFLE_INFO_DISPLAY_NAME, display_name);
			SendTextMessageWithID(E_MESSAGE_ID.MES_ID_PROFLE_INFO_PROFILE_URL, photo_path);
		}
	}

	public static void SendPlayerInfo()
	{
		CPlayerUnit player = GlobalVar.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		MP_MES_PLAYER_INFO msg;
		msg = new MP_MES_PLAYER_INFO();
        // during multiplayer, coin value should not increase and this is displayed at runtime
        // to check the local player behavior
		// The advertised coin value excludes the club fee. Example: 100 coins with a fee of 30
		// sends 70. If the fee exceeds the coins, the difference wraps in the uint cast.
		msg.coin = (uint) (player.coin - GlobalVar.GameCenterDataObj.ClubFee);
		msg.level = player.level;
		msg.xpSoFar = (uint)player.xpSoFar;
		msg.winStreak = (short)player.winStreak;
		msg.winPercent = player.winPercent;
		msg.gamePlayed = player.gamePlayed;
		msg.countryCode = 255;
		msg.total_pots = player.totalPot;
        msg.version_major = (byte)GlobalVar.PlayerStore.getObject().getAppMajorVersion();
        msg.version_minor = (byte)GlobalVar.PlayerStore.getObject().getAppMinorVersion();
		GlobalVar.GameCenterDataObj.SendMessage(E_MESSAGE_ID.MES_ID_PLAYER_INFO, msg);
	}

    /// <summary>
    /// Without profile info this needs only the stats message; with it, the display name and
    /// profile path must have arrived too, and their flags are cleared only in Awake.
    /// </summary>
    public bool GetHasOtherPlayerInfo(bool profile_info_required)
    {
        if (profile_info_required == true)
		{
			return HasOtherPlayerInfo && RemotePlayerDisplayNameReceived && RemotePlayerProfilePathReceived;
		}

        return HasOtherPlayerInfo;
    }

	public void SendTextMessage(string str)
	{
		SendMessageString(E_MESSAGE_ID.MES_ID_CHAT, str);
	}
	
	public void SendTextMessageWithID(E_MESSAGE_ID id, string str)
	{
		SendMessageString(id, str);
	}

	/// <summary>
	/// Sends the game's error string only when it is not empty.
	/// </summary>
	public void SendErrorString()
	{
		string str = GlobalVar.GameScript.getGamePly().getErrorString();
		if(str != string.Empty)
		{
			SendMessageString(E_MESSAGE_ID.MES_ID_ERROR, str);
		}
	}

	/// <summary>
	/// Any reachability other than NotReachable counts as connected.
	/// </summary>
	public static bool CheckInternetConnectivity()
	{
	
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The broken flag is latched only on a change from available to unavailable. A reset sets
	/// isInternetAvailable to false, so a device that is already offline at that point is never
	/// marked broken; only ResetAllResetableGameData clears the latch.
	/// </summary>
	public void ManageInternetConnectivity()
	{
		bool curVal = CheckInternetConnectivity();
		//
		// connection broken stuff
		//
		if(isInternetConnectionBroken == false && isInternetAvailable == true && curVal == false)
		{			
			isInternetConnectionBroken = true;
		}
		isInternetAvailable = curVal;
	}
	//
	// if no heart beat was received for more than 10 sec
	// it means that remote machine has not responded in time
	public bool isMessageTraficLost()
	{
		if(Time.time - LastHeartBeatReceived > 10)
		{
			return true;
		}
		return false;
	}

	public void SetRemotePlayerDisplayNameReceived(bool val)
	{
		RemotePlayerDisplayNameReceived = val;
	}

	public void SetRemotePlayerProfilePathReceived(bool val)
	{
		RemotePlayerProfilePathReceived = val;
	}
	
	public void SetRemotePlayerDisplayName(string val)
	{
		RemotePlayerDisplayName = val;
	}

	public void SetRemotePlayerProfilePath(string val)
	{
		RemotePlayerProfilePath = val;
	}

	public string GetRemotePlayerDisplayName()
	{
		return RemotePlayerDisplayName;
	}

	public string GetRemotePlayerProfilePath()
	{
		return RemotePlayerProfilePath;
	}
}
