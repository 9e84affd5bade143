/*
 * Connects StartApp's listener interfaces to the ScAdStartApp component, which loads and shows
 * StartApp interstitials. Two small listener classes keep their owning component and pass load
 * results and display events to its onModule methods. In Start, the component creates both
 * listeners and initializes the wrapper. Update then loads an ad through the load listener
 * whenever none is cached, at most once per 30 seconds, and stops once ads are removed. When a
 * shown ad is hidden, the component moves on to the AppLovin interstitial.
 */
using UnityEngine;
using StartApp;



public class CAdEventListers : StartApp.StartAppWrapper.AdEventListener
{
	private ScAdStartApp Owner;
	public CAdEventListers(ScAdStartApp owner)
	{
		Owner = owner;
	}
	public void onReceiveAd () {
		// A received ad marks the owner as cached. A failure only clears its show request.
		Owner.onModuleCached();
	}
	public void onFailedToReceiveAd () {
		Owner.onModuleFailed();
	}
}
public class CAdDisplayEventListers : StartApp.StartAppWrapper.AdDisplayListener
{
	private ScAdStartApp Owner;
	public CAdDisplayEventListers(ScAdStartApp owner)
	{
		Owner = owner;
	}
	public void adHidden() {
		Owner.onModuleClosed();
	}
	public void adDisplayed() {
		Owner.onModuleLoaded();
	}
	/// <summary>
	/// Clicks are ignored.
	/// </summary>
	public void adClicked() {
	}
}

public class ScAdStartApp : MonoBehaviour
{
    bool Cached, CachedMoreApps;
    bool AdShowRequested, AdShowMoreAppsRequested, AdShowMoreAppsClicked;
    bool showing_banner;
    float CacheCheckTimeRef = -100;
    float AdShowMoreAppsClickedTime = -1;
    float CacheMoreAppsCheckTimeRef = -21;
    float last_banner_show;
    bool has_cached_interstitial_ad;
    ScAdAppLovin otherAd;
    ScUnityAds unityAd;
	
	CAdEventListers AdEventListener;
	CAdDisplayEventListers AdEventDisplayListener;

    void OnDestroy()
    {
    }
    void Awake()
    {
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
		// The listeners must exist before Update's first loadAd call. Start runs before the first
		// Update, so they do.
		AdEventListener = new CAdEventListers(this);
		AdEventDisplayListener = new CAdDisplayEventListers(this);
		StartApp.StartAppWrapper.init();
		
        Debug.Log("LeadBolt Started");
    }

    public void SetOtherAd(ScAdAppLovin ad, ScUnityAds unads)
    {
        otherAd = ad;
        unityAd = unads;
    }

    public void ShowInterstitial()
    {
        if (!ChechADEnabled())
            return;
        if (Cached)
        {
			StartApp.StartAppWrapper.showAd(AdEventDisplayListener);
            AdShowRequested = true;
        }
        // As with Chartboost, the cache is always cleared and the timer dated 50 seconds back.
        // With the 30-second spacing, the next Update loads again at once.
        Cached = false;
        CacheCheckTimeRef = Time.time - 50;
    }

    public bool ShowMoreApps()
    {
        bool called = false;
        
        // Always returns false, since StartApp has no More Apps page here.
        return called;
    }

    void Update()
    {
        if (!ChechADEnabled())
            return;
        // A load at Time.time 40 blocks the next request until after 70, unless onModuleCached
        // sets Cached first.
        if (!Cached && Time.time - CacheCheckTimeRef > 30.0f)
            {
			StartApp.StartAppWrapper.loadAd(AdEventListener);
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
        return hasCachedInterstitialAd();
    }
    void OnEnable()
    {
		
    }

    void OnDisable()
    {
    }
	
	public void onModuleLoaded()
	{
		AdShowRequested = false;
        Debug.Log("StartApp Ad successfully loaded");
	}
	public void onModuleClosed()
	{
		AdShowRequested = false;
		Debug.Log("StartApp Ad Closed");
		// After a StartApp ad is hidden, AppLovin's interstitial is requested if the reference was
		// set.
		if (null != otherAd)
        {
            otherAd.ShowInterstitial();
        }
	}
	public void onModuleFailed()
	{
		AdShowRequested = false;
        Debug.Log("StartApp Ad failed to load");
	}
	public void onModuleCached()
	{
		// The only place Cached becomes true, which stops further loadAd calls until a show uses
		// it up.
		Cached = true;
        Debug.Log("Ad successfully cached");
	}


    private void onMediaFinished(bool viewCompleted)
    {
        AdShowRequested = false;
    }

    bool hasCachedInterstitialAd()
    {
        return Cached;
    }
}
