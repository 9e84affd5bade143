/*
 * Keeps a cached internet-connectivity flag for the game. When enabled, each Update checks
 * platform reachability and, if the network looks reachable, starts a ping every period seconds
 * and polls it on later frames. A ping that completes sets the flag true; one still pending at 75%
 * of the period sets it false. GetConnection reads that flag but forces false whenever the
 * platform reports no reachability. A coroutine-based web request check, which shares the same
 * timer, is a second way to fill the flag. Awake removes this component when more than one
 * TagGameCenter object exists.
 */
using UnityEngine;
using System.Collections;

public class ScInternetConnCheck : MonoBehaviour {
    /// <summary>The address pinged; a setting, so the start can point it at this machine.</summary>
    public static string pingAddress = "8.8.8.8"; 

	// Use this for initialization
	void Start () {

    }

    void Awake() {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        if (objs.Length > 1) {
            Debug.Log("Auto object destruction, Game MP Achivement");
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Yields until the request finishes, then reports the result through the callback: any error
    /// string counts as offline, otherwise online.
    /// </summary>
    public IEnumerator checkInternetConnection(System.Action<bool> action) {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null) {
            action(false);
        } else {
            Debug.Log("Bytes downloaded " + www.bytesDownloaded);
            action(true);
        }
    }

   
    float last_connection_check = -1;
    float period = 10; //sec
    float timeout = 30;
    bool internet_connection;
    bool enabled;
    bool wait_timeout;
    float timeout_ref;

    public void HandleInternetConnection() {
        if (Time.time - last_connection_check > period)
        {
            StartCoroutine(checkInternetConnection((isConnected) =>
            {
                Debug.Log("Internet connection: " + isConnected);
                internet_connection = isConnected;
                wait_timeout = false;
            }));
            last_connection_check = Time.time;
        }
    }

    Ping ping;
    bool ping_check_en;

    public void HandleInternetConnectionWithPing() {
        // A new ping starts only once more than period seconds (10 by default) have passed since
        // the last one, and the timer resets. After SetEnabled stores -1000, this fires on the
        // first call.
        if (Time.time - last_connection_check > period)
        {
            ping = new Ping(pingAddress);
            last_connection_check = Time.time;
            ping_check_en = true;
        }

        if (ping_check_en) {
            if (ping.isDone) {
                internet_connection = true;
                Debug.Log("Ping is received");
                ping_check_en = false;
            } else {
                // Example: with period 10, a ping still pending 7.5 s after it started is
                // abandoned and the connection marked lost. That leaves 2.5 s before the next ping
                // starts.
                if (Time.time - last_connection_check >= 0.75f * period) {
                    internet_connection = false;
                    ping.DestroyPing();
                    Debug.Log("Ping not received!!!!");
                    ping_check_en = false;
                }
            }
        } else {
        
        }
    }

    public bool GetConnection() {
        bool result = internet_connection;
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            result = false;
        }
        return result;
    }
    public void Update() {
        if (enabled) {
            //handle interet connection
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                HandleInternetConnectionWithPing();
            } else {
                Debug.Log("internet not reachable");
                internet_connection = false;
            }
        }
    }

    public void SetEnabled(bool en) {
        enabled = en;
        // Backdating the last check makes the next Update start a ping at once instead of waiting
        // a full period.
        if (en)
            last_connection_check = -1000;

    }
}
