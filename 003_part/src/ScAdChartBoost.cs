/*
 * Runs Chartboost interstitials and the More Apps page, and moves on to the AppLovin interstitial
 * when a Chartboost interstitial closes. Once ads are removed, Update stops entirely. Otherwise it
 * asks Chartboost to cache an interstitial whenever none is cached, at most once per 30 seconds.
 * Static Chartboost events, added in OnEnable and removed in OnDisable, set the Cached,
 * CachedMoreApps, request and click flags. Callers read these flags through the Get methods. The
 * show methods use up the cached content and move the timer back so the next cache request comes
 * early.
 */
using UnityEngine;

public class ScAdChartBoost : MonoBehaviour
{
    bool Cached, CachedMoreApps;
    bool AdShowRequested, AdShowMoreAppsRequested, AdShowMoreAppsClicked;
    bool showing_banner;
    /// <summary>
    /// -100 makes the first Update's elapsed time exceed 30 at once: 0 - (-100) = 100.
    /// </summary>
    float CacheCheckTimeRef = -100;
    /// <summary>
    /// Stays -1 until a More Apps click records Time.time.
    /// </summary>
    float AdShowMoreAppsClickedTime = -1;
    float CacheMoreAppsCheckTimeRef = -21;
    float last_banner_show;
    bool has_cached_interstitial_ad;
    ChartboostSDK.CBLocation location;
    /// <summary>
    /// AppLovin wrapper shown after a Chartboost interstitial closes. While it is null, no
    /// interstitial follows.
    /// </summary>
    ScAdAppLovin otherAd;
    ScUnityAds unityAd;

    void OnDestroy()
    {
    }
    void Awake()
    {
        // Keeps a single persistent copy. A duplicate under a second TagGameCenter object removes
        // itself.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, " + "Revmob");
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        Debug.Log("Chart Boost Started");
    }

    public void SetOtherAd(ScAdAppLovin ad, ScUnityAds unads)
    {
        otherAd = ad;
        // Only otherAd is used in the shown code; unityAd is only stored.
        unityAd = unads;
    }

    public void ShowInterstitial()
    {
        // Nothing happens once ads are removed.
        if (!ChechADEnabled())
            return;
        if (Cached)
        {
            ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
            AdShowRequested = true;
        }
        // Whether or not anything was shown, the cache is cleared and the timer dated 50 seconds
        // back. At Time.time 200 the reference becomes 150, so the next Update sees 50 > 30 and
        // requests a new interstitial at once.
        Cached = false;
        CacheCheckTimeRef = Time.time - 50;
    }
    public void ShowVideo()
    {
    }

    public bool ShowMoreApps()
    {
        // Returns true only if a cached page was actually shown. CachedMoreApps is cleared either
        // way, so a second call before the next cache event returns false.
        bool called = false;
        if (CachedMoreApps)
        {
            AdShowMoreAppsRequested = true;
            ChartboostSDK.CBExternal.showMoreApps(ChartboostSDK.CBLocation.Default);
            called = true;
        }
        CachedMoreApps = false;
        CacheMoreAppsCheckTimeRef = Time.time - 50;
        return called;
    }

    void Update()
    {
        // Checked every frame, so buying ad removal stops all interstitial caching from then on.
        if (!ChechADEnabled())
            return;
        // Caching is requested only while nothing is cached, and at most once per 30 seconds. A
        // request at 60 blocks the next until after 90, unless a show moves the timer back.
        if (!Cached && Time.time - CacheCheckTimeRef > 30.0f)
            {
            ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            CacheCheckTimeRef = Time.time;
            }
    }

    public bool GetShowAdRequested()
    {
        return AdShowRequested;
    }
    public bool GetShowMoreAppsRequested()
    {
        return AdShowMoreAppsRequested;
    }

    public bool GetAdShowMoreAppsClicked()
    {
        // Set by didClickMoreAppsEvent and cleared only when a caller passes false to
        // SetAdShowMoreAppsClicked. Used with GetAdShowMoreAppsClickedTime, it tells how long ago
        // the click happened.
        return AdShowMoreAppsClicked;
    }
    public void SetAdShowMoreAppsClicked(bool en)
    {
        AdShowMoreAppsClicked = en;
    }
    public float GetAdShowMoreAppsClickedTime()
    {
        return AdShowMoreAppsClickedTime;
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
    public bool HasCashed()
    {
        // Reports the same Cached flag that Update and ShowInterstitial use.
        return hasCachedInterstitialAd();
    }
    void OnEnable()
    {
        // Listen to all impression-related events
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitialEvent;
        // Each subscription here has a matching removal in OnDisable, so a disabled or destroyed
        // component stops getting these static events. Any handler added here needs its own
        // removal there.
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitialEvent;
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitialEvent;
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitialEvent;
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitialEvent;
        ChartboostSDK.Chartboost.didDisplayInterstitial += didShowInterstitialEvent;
        // Listen to all impression-related events
        ChartboostSDK.Chartboost.didFailToLoadMoreApps += didFailToLoadMoreAppsEvent;
        ChartboostSDK.Chartboost.didDismissMoreApps += didDismissMoreAppsEvent;
        ChartboostSDK.Chartboost.didCloseMoreApps += didCloseMoreAppsEvent;
        ChartboostSDK.Chartboost.didClickMoreApps += didClickMoreAppsEvent;
        ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreAppsEvent;
        ChartboostSDK.Chartboost.didDisplayMoreApps += didShowMoreAppsEvent;
    }

    void OnDisable()
    {
        // Remove event handlers
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitialEvent;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitialEvent;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitialEvent;
        ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitialEvent;
        ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitialEvent;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= didShowInterstitialEvent;
        // Remove event handlers
        ChartboostSDK.Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreAppsEvent;
        ChartboostSDK.Chartboost.didDismissMoreApps -= didDismissMoreAppsEvent;
        ChartboostSDK.Chartboost.didCloseMoreApps -= didCloseMoreAppsEvent;
        ChartboostSDK.Chartboost.didClickMoreApps -= didClickMoreAppsEvent;
        ChartboostSDK.Chartboost.didCacheMoreApps -= didCacheMoreAppsEvent;
        ChartboostSDK.Chartboost.didDisplayMoreApps -= didShowMoreAppsEvent;
    }

    bool hasCachedInterstitialAd()
    {
        return Cached;
    }

    bool hasCachedMoreApps()
    {
        return CachedMoreApps;
    }

    /// Raised when an interstitial could not be loaded successfully.
    void didFailToLoadInterstitialEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError err)
    {
        // Cached is already false, so Update retries after the usual 30-second spacing.
        AdShowRequested = false;
        Debug.Log("didFailToLoadInterstitialEvent: " + location);
    }

    /// Raised when an interstitial has been dismissed and will leave the screen.
    void didDismissInterstitialEvent(ChartboostSDK.CBLocation location)
    {
        AdShowRequested = false;
        Debug.Log("didDismissInterstitialEvent: " + location);
    }

    /// Raised when an interstitial has been closed and has left the screen.
    void didCloseInterstitialEvent(ChartboostSDK.CBLocation location)
    {
        AdShowRequested = false;
        // Closing the Chartboost interstitial immediately asks AppLovin for its interstitial. That
        // call does nothing if ads are removed, and only schedules a load if AppLovin has nothing
        // cached.
        if (null != otherAd)
        {
            otherAd.ShowInterstitial();
        }

        Debug.Log("didCloseInterstitialEvent: " + location);
    }

    /// Raised when an interstitial has been clicked.
    void didClickInterstitialEvent(ChartboostSDK.CBLocation location)
    {
        AdShowRequested = false;
        Debug.Log("didClickInterstitialEvent: " + location);
    }

    /// Raised when an interstitial has been cached and is ready for display
    void didCacheInterstitialEvent(ChartboostSDK.CBLocation location)
    {
        // The only place Cached becomes true. From here on, Update stops requesting caches until a
        // show uses the ad up.
        Cached = true;
        Debug.Log("didCacheInterstitialEvent: " + location);
    }

    /// Raised after an interstitial has been displayed on the screen.
    void didShowInterstitialEvent(ChartboostSDK.CBLocation location)
    {
        AdShowRequested = false;
        Debug.Log("didShowInterstitialEvent: " + location);
    }
    /// Raised when an MoreApps page could not be loaded successfully from Chartboost's servers.
    void didFailToLoadMoreAppsEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        AdShowMoreAppsRequested = false;
        Debug.Log("didFailToLoadMoreAppsEvent");
    }

    /// Raised just before a MoreApps page will be dismissed and leave the screen.
    void didDismissMoreAppsEvent(ChartboostSDK.CBLocation location)
    {
        AdShowMoreAppsRequested = false;
        Debug.Log("didDismissMoreAppsEvent");
    }

    /// Raised when a MoreApps page  has been closed and has left the screen.
    void didCloseMoreAppsEvent(ChartboostSDK.CBLocation location)
    {
        AdShowMoreAppsRequested = false;
        Debug.Log("didCloseMoreAppsEvent");
    }

    /// Raised when a MoreApps page has been clicked.
    void didClickMoreAppsEvent(ChartboostSDK.CBLocation location)
    {
        AdShowMoreAppsRequested = false;
        // Records the click and when it happened, for callers that poll GetAdShowMoreAppsClicked.
        SetAdShowMoreAppsClicked(true);
        AdShowMoreAppsClickedTime = Time.time;
        Debug.Log("didClickMoreAppsEvent");
    }

    /// Raised when a MoreApps Page has been cached and is ready for display.
    void didCacheMoreAppsEvent(ChartboostSDK.CBLocation location)
    {
        // The only place CachedMoreApps becomes true, which is what lets ShowMoreApps display the
        // page.
        CachedMoreApps = true;
        Debug.Log("didCacheMoreAppsEvent");
    }

    /// Raised after a MoreApps page  has been displayed on the screen.
    void didShowMoreAppsEvent(ChartboostSDK.CBLocation location)
    {
        AdShowMoreAppsRequested = false;
        Debug.Log("didShowMoreAppsEvent");
    }

}
