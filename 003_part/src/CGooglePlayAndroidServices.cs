using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Android side of the CLiveUserPlayServicesBase adapter, forwarding each call to the Google Play
/// games service. Aliases are held by the service, so nothing is loaded; the opponent is the one
/// of the match the service has found.
/// </summary>
public class CGooglePlayAndroidServices : CLiveUserPlayServicesBase
{
    ScGameMenu menu_script;
    ReceivedRawDataEvent received_raw_data;

    public CGooglePlayAndroidServices()
        : base()
    {
    }

    public override void OnAwake() { }
    public override void OnStart() { }
    public override void OnUpdate() { }

    public override void OnEnable()
    {
        PlayGamesService.messageReceivedEvent += OnMessageReceived;
    }

    public override void OnDisable()
    {
        PlayGamesService.messageReceivedEvent -= OnMessageReceived;
    }

    public override void SetMenuScript(MonoBehaviour script)
    {
        menu_script = (ScGameMenu)script;
    }

    public override string GetPlayerAliasForID(string player_id)
    {
        return PlayGamesService.GetPlayerName(player_id);
    }

    public override void ShowAchievements()
    {
        PlayGamesService.ShowAchievements();
    }

    /// <summary>
    /// The service holds the aliases, so there is no loading to mark.
    /// </summary>
    public override void SetPlayerDataLoaded(bool val)
    {
    }

    public override bool IsPlayerDataLoadedFor(string[] ids)
    {
        foreach (string id in ids)
        {
            if (PlayGamesService.GetPlayerName(id) == null)
            {
                return false;
            }
        }
        return true;
    }

    public override void ShowLiveUserPlayService()
    {
        PlayGamesService.ShowLeaderboards();
    }

    public override void PublishScore(E_LEADER_BOARD_ID id, int val)
    {
        PlayGamesService.SubmitScore(id.ToString(), val);
    }

    public override bool IsConnected()
    {
        return PlayGamesService.isSignedIn;
    }

    public override bool IsOpponentConnected()
    {
        return PlayGamesService.opponentId != null;
    }

    public override string GetLocalPlayerName()
    {
        return PlayGamesService.localPlayerId;
    }

    public override string GetOpponentName()
    {
        return PlayGamesService.opponentId ?? string.Empty;
    }

    public override void CancelProgrammaticMatchFind()
    {
        PlayGamesService.CancelMatchFind();
    }

    public override void FindMatchWithGroup(int grp)
    {
        PlayGamesService.FindMatch(grp);
    }

    public override bool IsMatchFound()
    {
        return PlayGamesService.opponentId != null;
    }

    /// <summary>
    /// The aliases are held by the service; the local photo comes through
    /// LoadProfilePhotoForLocalPlayer.
    /// </summary>
    public override void GetPlayerAlias(string[] id, bool loadProfileImages, bool loadLargeProfileImages)
    {
    }

    /// <summary>
    /// Removing must pass a delegate equal to the one added (same target and method).
    /// </summary>
    public override void AddRemoveReceivedRawDataEventDelagate(ReceivedRawDataEvent func, bool add)
    {
        if (add)
        {
            received_raw_data += func;
        }
        else
        {
            received_raw_data -= func;
        }
    }

    public override string SendRawMessageToAllPeers(byte[] bytes, bool is_reliable)
    {
        PlayGamesService.SendMessageToAll(is_reliable, bytes);
        return string.Empty;
    }

    public override bool IsPlayerAuthenticated()
    {
        return PlayGamesService.isSignedIn;
    }

    /// <summary>
    /// The menu is told of the photo only when the service holds one.
    /// </summary>
    public override void LoadProfilePhotoForLocalPlayer()
    {
        string path = GetLocalPlayerPhotoPath();
        if (path != string.Empty)
        {
            menu_script.OnGooglePlayPlayerPhotoLoaded(path, true);
        }
    }

    public override string GetLocalPlayerPhotoPath()
    {
        return PlayGamesService.localPlayerPhotoPath;
    }

    void OnMessageReceived(string sender_id, byte[] data)
    {
        if (received_raw_data != null)
        {
            received_raw_data(sender_id, data);
        }
    }
}
