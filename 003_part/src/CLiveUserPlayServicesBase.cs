/*
 * Declares IFLiveUserPlayServices as abstract members with no bodies. Subclasses implement
 * lifecycle hooks, authentication, player aliases and photos, match finding, score publishing and
 * raw messaging between peers.
 */
using UnityEngine;

public abstract class CLiveUserPlayServicesBase : IFLiveUserPlayServices
{
	/// <summary>
	/// These share MonoBehaviour callback names, but this class is not a MonoBehaviour, so Unity
	/// never calls them itself; an owning script has to forward each one.
	/// </summary>
	public abstract void OnAwake();
	public abstract void OnStart();
	public abstract void OnEnable();
	public abstract void OnDisable();
	public abstract void OnUpdate();
	
	public abstract void SetMenuScript( MonoBehaviour script );
	public abstract string GetPlayerAliasForID( string player_id );
	public abstract void ShowAchievements();
	public abstract void SetPlayerDataLoaded( bool val );
	public abstract bool IsPlayerDataLoadedFor( string[] ids );
	public abstract void ShowLiveUserPlayService();

	public abstract void PublishScore( E_LEADER_BOARD_ID id, int val );
	public abstract bool IsConnected();
	public abstract bool IsOpponentConnected();
	public abstract string GetLocalPlayerName();
	public abstract string GetOpponentName();
	public abstract void CancelProgrammaticMatchFind();
	public abstract void FindMatchWithGroup( int grp );
	public abstract bool IsMatchFound();
	public abstract void GetPlayerAlias( string[] id, bool loadProfileImages, bool loadLargeProfileImages );

	/// <summary>
	/// Received peer data reaches callers only through ReceivedRawDataEvent handlers registered
	/// here, which pair with SendRawMessageToAllPeers below.
	/// </summary>
	public abstract void AddRemoveReceivedRawDataEventDelagate( ReceivedRawDataEvent func, bool add );
	public abstract string SendRawMessageToAllPeers( byte[] bytes, bool is_reliable );

	public abstract bool IsPlayerAuthenticated();
	public abstract void LoadProfilePhotoForLocalPlayer();
	public abstract string GetLocalPlayerPhotoPath();
}
