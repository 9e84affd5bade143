/*
 * Wraps Unity Ads. Start initializes the SDK when the platform supports it, and ShowAd and
 * ShowVideoAd play a plain or a rewarded placement. A finished rewarded video is reported to the
 * menu object given through SetGameMenuObject. Update polls readiness and calls the registered
 * OnVideoLoaded delegate once each time ads become ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ScUnityAds : MonoBehaviour {

    private string game_id;
    private bool enable_test_mode;
    private ScGameMenu GameMenuObj;
    private OnVideoLoaded OnVideoLoadedNotifer;
    private bool notify_once_for_every_frame = true;

    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");

        // When more than one object carries the tag, this component removes itself. Otherwise it
        // is kept across scene loads.
        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, unityads");
            Destroy(this);
            return;
        }
        
        DontDestroyOnLoad(this);
    }

    public void SetGameMenuObject(ScGameMenu menu)
    {
        GameMenuObj = menu;
    }

    // Use this for initialization
    void Start () 
	{	
        enable_test_mode = false;
        game_id = "YOUR_UNITY_ADS_GAME_ID";

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", game_id, (enable_test_mode ? "enabled" : "disabled")));
            Advertisement.Initialize(game_id, enable_test_mode);
        }
    }

    public void ShowAd()
    {
        Advertisement.Show("video");
    }

    public void ShowVideoAd()
    {
        ShowOptions options = new ShowOptions();
        // Only the rewarded placement gets a result callback, so ShowAd's outcome is not observed.
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded " + 100 + " credits.");
                // Only Finished reaches the menu. Skipped and failed views are just logged.
                if (GameMenuObj != null)
                {
                    GameMenuObj.OnAdColonyVideoFinished(true);
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    public void SetVideoLoadNotifier(OnVideoLoaded val)
    {
        OnVideoLoadedNotifer = val;
        // Re-arming lets a newly set listener hear about an ad that is already ready on the next
        // Update.
        if (val != null) notify_once_for_every_frame = true;
    }

    public void NotifyVideoLoaded() 
    {        
        if (OnVideoLoadedNotifer != null) OnVideoLoadedNotifer();
    }

    /**
     * Get State
     * @return bool
     */
    public bool HasVideo()
    {
        return Advertisement.IsReady();
    }
		
    void Update()
    {        
        if (Advertisement.IsReady())
        {            
            // Fires once when IsReady turns true, and any not-ready frame re-arms it.
            if (notify_once_for_every_frame)
            {
                NotifyVideoLoaded();                
                notify_once_for_every_frame = false;
            }
        }
        else
        {
            notify_once_for_every_frame = true;
        }
    }
}
