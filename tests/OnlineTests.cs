using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Online play, the time service and the connection check, run from the start. The games
/// service has no server: the test plays the peer with the start's commands, naming it (peer),
/// handing in its messages (recv) and reading what the game sent (sent).</summary>
public class OnlineTests : IDisposable
{
	public void Dispose() { PlayGamesService.opponentId = null; }

	/// <summary>The messages that the game sent, as the start prints them, oldest first.</summary>
	readonly List<string> sent = new List<string>();

	/// <summary>The messages the game sent with this id so far.</summary>
	List<string> Sent(TestHost host, E_MESSAGE_ID id)
	{
		sent.AddRange(host.Run("sent").Split('\n', StringSplitOptions.RemoveEmptyEntries));
		return sent.FindAll(line => line.StartsWith(id + " "));
	}

	List<string> SentCmds(TestHost host) { return Sent(host, E_MESSAGE_ID.MESSAGE_ID_CMD); }

	static void Cmd(TestHost host, E_MP_CMD cmd) { host.Run("recv MESSAGE_ID_CMD cmd=" + cmd); }

	/// <summary>A position as the start prints it.</summary>
	static string At(Vector3 v) { return string.Join(",", v.x.ToString(CultureInfo.InvariantCulture), v.y.ToString(CultureInfo.InvariantCulture), v.z.ToString(CultureInfo.InvariantCulture)); }

	static E_MP_GAME_STATE State() { return GlobalVar.GameCenterDataObj.GetGameState(); }

	/// <summary>Runs frames, giving the machine's ping time to answer, until the condition holds.</summary>
	static void WaitFor(TestHost host, Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); i++) { host.Run("run 1"); Thread.Sleep(20); }
		Assert.True(condition());
	}

	/// <summary>First start, to the main menu, and into online play: sign-in is checked, the
	/// connection check pings; the club and game type are chosen.</summary>
	static void ToOnlineGameType(TestHost host)
	{
		host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "run 5", "send Anchor OnClickCloseNotifocation",
			"run 5s", "send Anchor OnClickGameCenter");
		ScInternetConnCheck conn = TestHost.Find<ScInternetConnCheck>("GameCenter");
		WaitFor(host, () => conn.GetConnection());
		host.Run("send Anchor OnClickClubLondon", "send Anchor onClickGameType8Ball");
	}

	/// <summary>An online 8-ball match against the peer "peer", found by matchmaking; the peer
	/// answers as the game's own code would, and its config gives the break to the local player
	/// (turn 1: the sender's opponent).</summary>
	static void StartMatch(TestHost host)
	{
		host.Run("peer peer");
		ToOnlineGameType(host);
		host.Run("send Anchor OnFindMPGame", "run 5", "recv MES_ID_PLAYER_INFO coin=900 level=4", "recv MES_ID_PROFLE_INFO_DISPLAY_NAME Rival",
			"recv MES_ID_PROFLE_INFO_PROFILE_URL", "recv MESSAGE_ID_CMD cmd=MES_ID_PLAYER_INFO", "run 2");
		Assert.Equal("key_match_about_to_start", TestHost.Label("LbStat"));
		host.Run("run 6s");
		Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_WAIT_FOR_MES, State());
		SetUp(host);
	}

	/// <summary>The peer's side of the setup of a match: its config, the answer to ours, its state.</summary>
	static void SetUp(TestHost host)
	{
		host.Run("recv MESSAGE_ID_TABLE_SYNC isStartup=1 turn=1", "run 10", "recv MESSAGE_ID_CMD cmd=MP_CMD_MT_SENT_ACK", "run 10",
			"recv MES_ID_STATE state=MP_GAME_STATE_SYNC_POST", "run 10");
		Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_NOW_PLAYING, State());
	}

	/// <summary>The local player's break, with no ball potted: the peer confirms the shot and the
	/// table sync, and the turn goes to the peer. Returns the table sync that the game sent.</summary>
	string BreakToPeer(TestHost host)
	{
		host.Run("send Anchor MoveCue 150", "send Anchor MoveCueEnd 150", "run 1s");
		Cmd(host, E_MP_CMD.MP_CMD_SHOOT_MADE);
		host.Run("hit 0 1", "rail 1 0", "rest", "run 2s");
		Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END, State());
		List<string> syncs = Sent(host, E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC);
		host.Run("recv MESSAGE_ID_CMD cmd=MP_CMD_TABLE_SYNC", "run 10", "recv MESSAGE_ID_CMD cmd=MP_CMD_DATA_RCV_RDY", "run 10");
		Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_SHOT_END, State());
		Assert.True(GlobalVar.GameScript.getGamePly().isRemotePlayer());
		return syncs[syncs.Count - 1];
	}

	static Vector3 Ball(int i) { return GlobalVar.GameScript.getBalls().getBallPosition(i); }

	/// <summary>Job 1: multiplayer from the menu. A search that is cancelled returns to the menu and
	/// charges nothing; with no opponent found, the menu's own timeout starts its local-opponent game
	/// and charges the club fee.</summary>
	[Fact]
	public void FindMatchCancelReturnsToMenuAndWithNoOpponentTheLocalOpponentGameStartsForTheFee()
	{
		using (TestHost host = new TestHost())
		{
			ToOnlineGameType(host);
			int coins = GlobalVar.PlayerStore.getObject().getCoin(6);
			Assert.Contains("[PanelGameCenter]", host.Run("send Anchor OnFindMPGame", "run 5s", "show"));
			Assert.StartsWith("key_finding_match", TestHost.Label("LbStat"));
			Assert.Contains("[Panel1]", host.Run("send Anchor onClickBackToMenuFromMp", "run 70s", "show"));
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(coins, GlobalVar.PlayerStore.getObject().getCoin(6));

			host.Run("send Anchor OnClickGameCenter", "send Anchor OnClickClubLondon", "send Anchor onClickGameType8Ball", "send Anchor OnFindMPGame", "run 70s");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(coins - 25, GlobalVar.PlayerStore.getObject().getCoin(6));
			Assert.True(GlobalVar.GameScript.getGamePly().getLocalMpGame());
			Assert.StartsWith("id", TestHost.Label("lbPlayer2"));
			TestHost.NoExceptions();
		}
	}

	/// <summary>Job 2: each in-match message goes out packed by MPMessage; the messages the game
	/// sent, handed back as the peer's through the receiving path, replay the aim and the shot and
	/// put the table of the sync (balls, scores, turn) on the table.</summary>
	[Fact]
	public void MatchMessagesAreSentPackedAndTheSentTableSyncPutsItsTableBack()
	{
		using (TestHost host = new TestHost())
		{
			StartMatch(host);
			GlobalVar.GameScript.getCue().setPower(2);
			Cmd(host, E_MP_CMD.MP_CMD_DATA_RCV_RDY);
			host.Run("send Anchor OnClickChatHi");
			string aim = Sent(host, E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT).FindLast(m => m.Contains(" validity=1 "));
			string sync = BreakToPeer(host);
			float power = GlobalVar.GameScript.getLastShotPower();
			string shot = Sent(host, E_MESSAGE_ID.MESSAGE_ID_BEFORE_SHOT).FindLast(m => m.Contains(" validity=2 "));
			string error = Sent(host, E_MESSAGE_ID.MES_ID_ERROR)[0];
			Assert.Equal(9, new HashSet<string>(sent.ConvertAll(m => m.Split(' ')[0])).Count);
			string ball5 = " posBall5=" + At(Ball(5)) + " ";
			Assert.Contains(ball5, sync);
			Assert.Contains(" turn=1 ", sync);

			// The peer's turn, replayed from what the game sent.
			host.Run("recv " + aim);
			Assert.Equal(2, GlobalVar.GameScript.getRemotePlayerCue().getPower());
			GlobalVar.GameScript.guiSetPowerRatio(0.1f);
			host.Run("recv " + shot);
			Assert.Equal(power, GlobalVar.GameScript.getShotPower());
			host.Run("recv " + error);
			Assert.Equal(error.Substring(error.IndexOf(' ') + 1), TestHost.Label("PanelAllert/text"));
			host.Run("run 5", "hit 0 2", "rest", "run 1s");
			GlobalVar.GameScript.restoreBallToPos(5, new Vector3(3, 0.5f, 4));
			GlobalVar.GameScript.getGamePly().setPlayerGameScore(1, 2);
			host.Run("recv " + sync);
			Assert.Equal("MESSAGE_ID_CMD cmd=MP_CMD_TABLE_SYNC", SentCmds(host)[SentCmds(host).Count - 1]);
			host.Run("run 10");
			Assert.Equal(ball5, " posBall5=" + At(Ball(5)) + " ");
			Assert.Equal(0, GlobalVar.GameScript.getGamePly().getPlayerGameScore(1));
			Assert.True(GlobalVar.GameScript.getGamePly().isLocalPlayer());
			Assert.Equal(">Player", TestHost.Label("lbPlayer1"));
			TestHost.NoExceptions();
		}
	}

	/// <summary>Job 3: the match state machine on the host's frames. Heartbeats go out; the peer's
	/// sync ends the match, the local player asks for a rematch, the peer answers yes and a new
	/// match is set up; then the peer quits and the local player wins.</summary>
	[Fact]
	public void MatchEndsRematchIsAcceptedAndThenThePeerQuits()
	{
		using (TestHost host = new TestHost())
		{
			StartMatch(host);
			string end = BreakToPeer(host);
			Assert.Contains("MESSAGE_ID_CMD cmd=MP_CMD_HEART_BEAT", SentCmds(host));
			host.Run("recv " + end + " isMatchEnd=1 ownMatchScore=1", "run 10");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_ASK_REMATCH, State());
			Assert.Equal(1, GlobalVar.GameScript.getGamePly().getPlayerWon());

			host.Run("send Anchor OnRematchClickOfGameResult", "send Anchor OnClickMsgBoxOk", "run 10");
			Assert.Contains("MESSAGE_ID_CMD cmd=MP_CMD_REMATCH_REQ", SentCmds(host));
			host.Run("recv MESSAGE_ID_CMD cmd=MP_CMD_REMATCH_REQ_RCV", "run 10");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_REMATCH_RESPONSE_WAIT, State());
			host.Run("recv MESSAGE_ID_CMD cmd=MP_CMD_GAME_RESTART_PROC", "run 10");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_STARTUP_WAIT_FOR_MES, State());

			SetUp(host);
			CPlayerUnit you = GlobalVar.PlayerStore.getObject().getPlayer(6);
			int coins = you.coin, wins = you.winCount;
			host.Run("recv MESSAGE_ID_CMD cmd=MP_CMD_PLAYER_QUITED", "run 10");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_IDLE, State());
			Assert.Equal(0, GlobalVar.GameScript.getGamePly().getPlayerWon());
			// The set ends once: one prize (twice the fee and the challenge coins), one win.
			Assert.Equal(coins + 75, you.coin);
			Assert.Equal(wins + 1, you.winCount);
			Assert.Equal("key_opponent_quit_and_win", TestHost.Label("PanelAllert/text"));
			host.Run("run 10s");
			Assert.Equal(0, Application.loadedLevel);
			TestHost.NoExceptions();
		}
	}

	/// <summary>An online resign tells the peer that the local player quit, stops the match
	/// machine and gives the set to the peer: one loss, no later timeout ends it again.</summary>
	[Fact]
	public void ResignTellsThePeerAndRecordsOneLoss()
	{
		using (TestHost host = new TestHost())
		{
			StartMatch(host);
			CPlayerUnit you = GlobalVar.PlayerStore.getObject().getPlayer(6);
			int matches = you.matchCount;
			host.Run("click Controls/btnMain", "click PanelOptions/btnResign", "run 2", "click PanelMessageBox/btnOk", "run 1s");
			Assert.Contains("MESSAGE_ID_CMD cmd=MP_CMD_PLAYER_QUITED", SentCmds(host));
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_IDLE, State());
			Assert.Equal("key_winner Rival", TestHost.Label("resultText"));
			host.Run("run 70s");
			Assert.Equal(matches + 1, you.matchCount);
			Assert.Equal(0, you.winCount);
			TestHost.NoExceptions();
		}
	}

	/// <summary>Job 4: in-game chat. A quick-chat button and typed text are sent and shown on the
	/// local side; the peer's chat is shown until the local player blocks it.</summary>
	[Fact]
	public void ChatButtonsAndTypedTextAreSentAndThePeersChatIsShownUntilBlocked()
	{
		using (TestHost host = new TestHost())
		{
			StartMatch(host);
			host.Run("send Anchor OnClickChatWindow", "send Anchor OnClickChatGoodGame");
			Assert.Equal("key_good_game", TestHost.Label("PanelMpDiagLocal/text"));
			host.Run("send Anchor OnClickChatWindow", "type PanelChatWindow/Input well met", "send Anchor OnChatInputSubmit");
			Assert.Equal("well met", TestHost.Label("PanelMpDiagLocal/text"));
			Assert.Equal(new[] { "MES_ID_CHAT key_good_game", "MES_ID_CHAT well met" }, Sent(host, E_MESSAGE_ID.MES_ID_CHAT));

			host.Run("recv MES_ID_CHAT key_hi", "run 1");
			Assert.Equal("key_hi", TestHost.Label("PanelMpDiagRemote/text"));
			Assert.True(GameObject.Find("PanelMpDiagRemote").activeSelf);
			host.Run("run 3s", "send Anchor OnClickChatWindowOpponent");
			Assert.Equal("X", TestHost.Label("PanelPlayer2/PanelChat/chatLabel"));
			host.Run("recv MES_ID_CHAT key_hehe", "run 1");
			Assert.False(GameObject.Find("PanelMpDiagRemote").activeSelf);
			Assert.Equal("key_hi", TestHost.Label("PanelMpDiagRemote/text"));
			TestHost.NoExceptions();
		}
	}

	/// <summary>Job 5: back at the menu after a played match, ScTimeService asks the daytime server on
	/// this machine; the prize wheel, one of its observers, starts its countdown from that date. After
	/// a resume, a server that does not answer is asked again 5 s later, or at once on another resume.
	/// A countdown that ends 2 s after a date arrived stores that date plus the 2 s.</summary>
	[Fact]
	public void TimeServiceHandsTheServersDateToThePrizeWheelAndRetriesAServerThatDoesNotAnswer()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "run 5", "send Anchor OnClickCloseNotifocation");
			host.Run(HostTests.ToEightBallAgainstKate);
			host.Run("send Anchor OnClickMainMenu", "send Anchor OnClickMsgBoxOk", "run 2s", "send Anchor OnClickCloseNotifocation");
			WaitFor(host, () => PlayerPrefs.GetString("last_spin_time") != string.Empty);
			Assert.InRange(new DateTime(long.Parse(PlayerPrefs.GetString("last_spin_time"))), DateTime.Now.AddMinutes(-1), DateTime.Now);

			int port = ScTimeService.port;
			System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			closed.Start();
			ScTimeService.port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			DateTime later = new DateTime(2040, 1, 2, 12, 0, 0, DateTimeKind.Utc);
			Levels.daytime.clock = () => later;
			Thread.Sleep(100);
			host.Run("send GameCenter OnApplicationPause false");
			Thread.Sleep(1000);
			host.Run("run 1");
			Assert.NotEqual(later.ToLocalTime().Ticks.ToString(), PlayerPrefs.GetString("last_spin_time"));
			host.Run("send GameCenter OnApplicationPause false");
			ScTimeService.port = port;
			WaitFor(host, () => PlayerPrefs.GetString("last_spin_time") == later.ToLocalTime().Ticks.ToString());

			Levels.daytime.clock = () => later.AddSeconds(86398);
			host.Run("send GameCenter OnApplicationPause false");
			WaitFor(host, () => PlayerPrefs.GetString("last_spin_time") != later.ToLocalTime().Ticks.ToString());
			Assert.InRange(new DateTime(long.Parse(PlayerPrefs.GetString("last_spin_time"))), later.AddSeconds(86400).ToLocalTime(), later.AddSeconds(86401).ToLocalTime());
			TestHost.NoExceptions();
		}
	}

	/// <summary>Job 6: ScInternetConnCheck, enabled by the online menu, pings its address on this
	/// machine and keeps the flag; a ping that gets no echo (a TEST-NET-2 address) clears it, and the
	/// menu then refuses to look for a match.</summary>
	[Fact]
	public void ConnectionCheckPingsItsAddressAndAPingWithoutEchoClearsTheFlag()
	{
		using (TestHost host = new TestHost())
		{
			ScInternetConnCheck conn = TestHost.Find<ScInternetConnCheck>("GameCenter");
			host.Run("run 5", "send Anchor OnClickUKFlag", "send Anchor OnClickEntPlay", "run 5", "send Anchor OnClickCloseNotifocation", "run 1s");
			Assert.False(conn.GetConnection());
			host.Run("send Anchor OnClickGameCenter");
			WaitFor(host, () => conn.GetConnection());

			ScInternetConnCheck.pingAddress = "198.51.100.1";
			host.Run("run 18s");
			Assert.False(conn.GetConnection());
			host.Run("send Anchor OnClickClubLondon", "send Anchor onClickGameType8Ball", "send Anchor OnFindMPGame");
			Assert.Equal("key_check_internet_connection", TestHost.Label("PanelMessageBox/text"));
			TestHost.NoExceptions();
		}
	}

	/// <summary>The error paths the match rests on: a packet shorter than its struct is refused and
	/// changes nothing; a peer that has left is held while its heartbeats come, and after 10 s of
	/// silence the match is lost for it: the local player wins.</summary>
	[Fact]
	public void ShortPacketIsRefusedAndAPeerThatLeftAndWentSilentLosesTheMatch()
	{
		using (TestHost host = new TestHost())
		{
			StartMatch(host);
			// 39 bytes of a table sync with its id: shorter than the struct.
			byte[] cut = new byte[40];
			cut[39] = (byte)E_MESSAGE_ID.MESSAGE_ID_TABLE_SYNC;
			PlayGamesService.RaiseMessageReceived("peer", cut);
			host.Run("run 10");
			Assert.True(GlobalVar.GameScript.getBalls().isBallActive(5));
			Assert.DoesNotContain("MESSAGE_ID_CMD cmd=MP_CMD_TABLE_SYNC", SentCmds(host));
			host.Run("recv MESSAGE_ID_TABLE_SYNC");
			Assert.False(GlobalVar.GameScript.getBalls().isBallActive(5));

			host.Run("peer none");
			for (int i = 0; i < 12; i++) host.Run("recv MESSAGE_ID_CMD cmd=MP_CMD_HEART_BEAT", "run 1s");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_NOW_PLAYING, State());
			host.Run("run 11s");
			Assert.Equal(E_MP_GAME_STATE.MP_GAME_STATE_IDLE, State());
			Assert.True(GlobalVar.GameScript.getGamePly().getMPMatchEnded());
			Assert.Equal(0, GlobalVar.GameScript.getGamePly().getPlayerWon());
			TestHost.NoExceptions();
		}
	}
}
