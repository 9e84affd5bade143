/*
 * Runs AdColony rewarded and non-rewarded video with a delayed start. Update waits until more than
 * 5 seconds after Start, then calls StartAdColony once. StartAdColony registers the three plugin
 * callbacks and configures both zones. Availability callbacks keep VideoCached current and notify
 * a registered OnVideoLoaded listener. Reward results and "no video" cases go to the ScGameMenu
 * given through SetGameMenuObject.
 */
using UnityEngine;

public class ScAdColony : MonoBehaviour
{
    bool AdColonyStarted, AdShowRequested;
    string zone_id_for_reward = "YOUR_ADCOLONY_REWARD_ZONE_ID";
    string zone_id_for_none_reward = "YOUR_ADCOLONY_ZONE_ID";
    ScGameMenu GameMenuObj;
    /// <summary>
    /// Set in Start and used only to delay configuration.
    /// </summary>
    float initTime;
    bool VideoCached;
    OnVideoLoaded OnVideoLoadedNotifer;

    void OnDestroy()
    {
    }

    public void SetVideoLoadNotifier(OnVideoLoaded val)
    {
        OnVideoLoadedNotifer = val;
        // A listener that registers after a video is already available is notified at once.
        if (VideoCached == true)
        {
            NotifyVideoLoaded(); // to chceck already loaded videos
        }
    }

    public void NotifyVideoLoaded()
    {
        if (null != OnVideoLoadedNotifer)
        {
            OnVideoLoadedNotifer();
        }
    }

    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, " + "AdColony");
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);
    }

    public void StartAdColony()
    {

        // The callbacks are assigned before Configure. Setting AdColonyStarted then stops Update
        // from calling this again.
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnV4VCResult = V4VCResultDelegate;
        AdColony.OnAdAvailabilityChange = OnVideoAvailabilityChange;

        AdColony.Configure(
            "",
            "YOUR_ADCOLONY_APP_ID",
            zone_id_for_reward, zone_id_for_none_reward
        );
        AdColonyStarted = true;

    }



    void Start()
    {
        initTime = Time.time;
        Debug.Log("AdColony Started");
    }
    public void ShowVideo()
    {
        PlayVideo();

    }

    public void Update()
    {
        // After the start, Update does nothing. Before it, with Start at 2.0, configuration
        // happens on the first frame where Time.time is past 7.0.
        if (AdColonyStarted == true)
            return;
        if (Time.time - initTime > 5.0f)
        {
            StartAdColony();
        }

    }

    void DestoryAd()
    {
    }

    bool ChechADEnabled()
    {
        ScPlayerStore PlayerStore = (ScPlayerStore)GameObject.Find("GameCenter").GetComponent("ScPlayerStore");
        if (PlayerStore.getObject().isAdRemoved())
            return false;

        return true;
    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }



    public void PlayVideoWhenGameEnded()
    {
        // Goes through PlayAVideo, which checks the start flag and zone availability.
        PlayAVideo(zone_id_for_none_reward);
    }


    void PlayRewardVideo()
    {
        // Rewarded playback calls ShowV4VC directly, without the start and availability checks
        // that PlayAVideo makes.
        AdColony.ShowV4VC(true, zone_id_for_reward);
    }

    public void PlayVideo()
    {
        // Stays true until OnVideoFinished clears it.
        AdShowRequested = true;
        PlayRewardVideo();
    }

    public void PlayAVideo(string zoneID)
    {
        // The menu is told and the request cleared both before configuration and when the zone has
        // no video ready. In these cases the call to GameMenuObj needs the menu to be set.
        if (!AdColonyStarted)
        {
            GameMenuObj.AdColonyVideoNotAvailable();
            AdShowRequested = false;
            return;
        }
        if (AdColony.IsVideoAvailable(zoneID))
        {
            Debug.Log("Play AdColony Video");
            // The ready video is about to be used, so VideoCached is cleared until the next
            // availability callback.
            VideoCached = false;
            AdColony.ShowVideoAd(zoneID);
        }
        else
        {
            GameMenuObj.AdColonyVideoNotAvailable();
            AdShowRequested = false;
            Debug.Log("Video Not Available");
        }
    }

    void OnVideoFinished(bool ad_was_shown)
    {
        Debug.Log("On Video Finished");
        // Cleared whether or not the ad was actually shown.
        AdShowRequested = false;
    }

    public bool GetShowAdRequested()
    {
        return AdShowRequested;
    }

    public void SetGameMenuObject(ScGameMenu menu)
    {
        GameMenuObj = menu;
    }

    // video callbacks
    public void OnVideoAvailabilityChange(bool en, string zone_str)
    {
        if (en)
        {
            VideoCached = true;
            NotifyVideoLoaded();
            Debug.Log("Ad is Available for zone: " + zone_str);
        }
        else
        {
            VideoCached = false;
            Debug.Log("Ad is not Available for zone: " + zone_str);
        }
    }
    public void V4VCResultDelegate(bool success, string name, int amount)
    {
        // The `success` flag indicates whether or not the attempt to reward the
        // player was successful.
        // The `name` string contains the virtual currency name.
        // The `amount` tells you how much virutal currency to reward to the player.
        Debug.Log(success + " V4VCResultDelegate " + name + " amount" + amount);
        // The result goes to the menu only when one is set. The currency name and amount are only
        // logged.
        if (GameMenuObj != null)
        {
            GameMenuObj.OnAdColonyVideoFinished(success);
        }
    }


}
