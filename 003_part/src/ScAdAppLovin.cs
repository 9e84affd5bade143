/*
 * Keeps one AppLovin interstitial and one rewarded video loaded, and shows them when asked. Update
 * runs every frame; while either ad is not cached it asks the SDK to load it, at most once per 15
 * seconds. The SDK reports back as strings to onAppLovinEventReceived, which sets or clears the
 * cached and show-requested flags. The show methods use up the cached ad, clear its flag and set
 * the timer back to -50 so the next Update loads again at once. Video results go to the ScGameMenu
 * given through SetGameMenuObject, which must be set before ShowVideo or a reward event.
 */
using UnityEngine;


public class ScAdAppLovin : Prime31.MonoBehaviourGUI
{
    bool Cached, VideoCached;
    bool AdShowRequested, VideoAdShowRequested;
    /// <summary>
    /// Time of the last interstitial load request; -50 makes Time.time minus this exceed 15 right
    /// away (e.g. 0 - (-50) = 50), so the first Update loads at once.
    /// </summary>
    float CacheCheckTimeRef = -50;
    float VideoCacheCheckTimeRef = -50;
    ScGameMenu GameMenuObj;
    bool RewardVideoClicked;
    /// <summary>
    /// Called each time a rewarded video becomes ready; it may be null.
    /// </summary>
    OnVideoLoaded OnVideoLoadedNotifer;

    public void SetGameMenuObject(ScGameMenu menu)
    {
        GameMenuObj = menu;
    }

    void OnDestroy()
    {
    }
    // Use this for initialization
    void Awake()
    {
        // If more than one object has the TagGameCenter tag, this component removes itself so only
        // one persistent copy keeps serving ads across scene loads.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, " + "Revmob");
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// True from a successful ShowInterstitial until the SDK reports the ad displayed, hidden,
    /// clicked or failed.
    /// </summary>
    public bool GetShowAdRequested()
    {
        return AdShowRequested;
    }
    public bool GetShowVideoAdRequested()
    {
        return VideoAdShowRequested;
    }
    public void ShowInterstitial()
    {
        // Does nothing once the player has bought ad removal. When nothing is cached, it only
        // resets the timer so Update requests a load on the next frame instead of waiting up to 15
        // seconds.
        if (!ChechADEnabled())
            return;
        if (Cached)
        {
            Debug.Log("Applovin intersitial is being showed");
            AppLovin.ShowInterstitial();
            Cached = false;
            CacheCheckTimeRef = -50;
            AdShowRequested = true;

        }
        else
            CacheCheckTimeRef = -50;
    }

    public void ShowVideo()
    {
        // Unlike ShowInterstitial, this does not check for ad removal.
        RewardVideoClicked = true;

        if (VideoCached)
        {
            Debug.Log("Applovin video intersitial is being showed");
            AppLovin.ShowRewardedInterstitial();
            VideoCached = false;
            CacheCheckTimeRef = -50;
            VideoAdShowRequested = true;
        }
        else
        {
            // With no video ready, the menu is told at once, and the video timer is reset so the
            // next Update retries.
            VideoCacheCheckTimeRef = -50;
            GameMenuObj.AdColonyVideoNotAvailable();
        }
    }

    public void ShowInterstitialWthoutCache()
    {
        if (!ChechADEnabled())
            return;
        // Leaves Cached and the load timer untouched.
        AppLovin.ShowInterstitial();
    }
    bool ChechADEnabled()
    {
        ScPlayerStore PlayerStore = (ScPlayerStore)GameObject.Find("GameCenter").GetComponent("ScPlayerStore");
        if (PlayerStore.getObject().isAdRemoved())
            return false;

        return true;
    }

    bool Runnable()
    {
        // In the macOS editor, Update and OnEnable return early, so no SDK calls are made.
        if (Application.platform == RuntimePlatform.OSXEditor)
            return false;

        return true;
    }

    void OnEnable()
    {
        if (!Runnable())
            return;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AppLovin.SetSdkKey("YOUR_APPLOVIN_IOS_SDK_KEY");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AppLovin.SetSdkKey("YOUR_APPLOVIN_ANDROID_SDK_KEY");
        }
        // The SDK key is chosen per platform before initialization. Other platforms initialize
        // without setting one.
        AppLovin.InitializeSdk();
        // Registers this game object's name as the target for SDK event messages, which arrive in
        // onAppLovinEventReceived.
        AppLovin.SetUnityAdListener(name);

        Debug.Log("AppLovin Event Listner: " + gameObject.name);

    }

    void Update()
    {
        if (!Runnable())
            return;
        // Throttled retry: a request at Time.time 100 stores 100, so the next one cannot happen
        // before 115 unless LOADEDINTER sets Cached first.
        if (!Cached && Time.time - CacheCheckTimeRef > 15.0f)
        {
            AppLovin.PreloadInterstitial();
            CacheCheckTimeRef = Time.time;
            Debug.Log("AppLovin.PreloadInterstitial() called");
        }
        if (!VideoCached && Time.time - VideoCacheCheckTimeRef > 15.0f)
        {
            AppLovin.LoadRewardedInterstitial();
            VideoCacheCheckTimeRef = Time.time;

            Debug.Log("AppLovin.LoadRewardedInterstitial() called");
        }
    }

    void onAppLovinEventReceived(string ev)
    {
        Debug.Log("App Loving Ev: " + ev);
        // Interstitial events use exact string matches. Rewarded events further down use Contains
        // in an if/else chain, so only the first matching branch runs.
        if (ev.Equals("DISPLAYEDINTER") || ev.Equals("LOADFAILED"))
        {
            Cached = false;
            CacheCheckTimeRef = -50;
            AdShowRequested = false;
        }
        if (ev.Equals("HIDDEN") || ev.Equals("CLICKED"))
        {
            AdShowRequested = false;
        }
        if (ev.Equals("LOADEDINTER"))
        {
            Cached = true;
        }

        // Grants the reward through the menu and clears VideoCached, so Update loads a new video
        // on the next frame.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            VideoCached = false;
            VideoCacheCheckTimeRef = -50;
            VideoAdShowRequested = false;
            GameMenuObj.OnAdColonyVideoFinished(true);
            RewardVideoClicked = false;
            Debug.Log("give reward");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            // A rewarded video was successfully loaded.
            VideoCached = true;
            NotifyVideoLoaded();
            Debug.Log("A rewarded video was successfully loaded.");
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("A rewarded video failed to load.");
            VideoCached = false;
            VideoCacheCheckTimeRef = -50;
            VideoAdShowRequested = false;
            RewardVideoClicked = false;
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // Closing the video also shows the coin earnings and forces an immediate reload.
            VideoCached = false;
            VideoCacheCheckTimeRef = -50;
            VideoAdShowRequested = false;
            GameMenuObj.ShowVideoCoinEarning();
            RewardVideoClicked = false;
        }
        else if (ev.Contains("USERDECLINED"))
        {
            // Leaves VideoCached as it is, so the same video can still be shown.
            VideoAdShowRequested = false;
            RewardVideoClicked = false;
        }
    }
    public bool HasCashed()
    {
        return Cached;
    }

    public void SetVideoLoadNotifier(OnVideoLoaded val)
    {
        OnVideoLoadedNotifer = val;
        // A listener that registers after a video has already loaded is notified at once.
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

    public bool HasVideo()
    {
        return VideoCached;
    }

}
