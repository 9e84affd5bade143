/*
 * Fetches the current date from public daytime servers on a background thread and passes it to
 * registered callbacks. Awake keeps one instance across scene loads and creates the thread without
 * starting it, and StartService either starts the thread or interrupts its sleep. Each loop
 * iteration tries the servers. On success it notifies observers, then sleeps for a long time until
 * interrupted, which happens when the app resumes; on failure it retries after five seconds.
 * OnDestroy sets the stop flag and interrupts the thread so the loop can exit.
 */
using UnityEngine;
using System;
using System.IO;
using System.Threading;
using LostPolygon.System.Net.Sockets;

public class ScTimeService : MonoBehaviour {
	Thread myThread;
	volatile bool stopped;
	
	System.Collections.ArrayList observers;

	
	void OnApplicationPause(bool pause){
        Debug.Log("OnApplicationPause " + pause);
        // Resuming while the worker sleeps interrupts it, which triggers a fresh date fetch.
        if (pause == false && (this.myThread.ThreadState & ThreadState.WaitSleepJoin) != 0)
        {
            this.StartService();
        }

    }
	void Awake() {
		GameObject[] gos = GameObject.FindGameObjectsWithTag("TagGameCenter");		
		// When more than one object carries the TagGameCenter tag, this component removes itself,
		// leaving no thread or observer list on this instance.
		if(gos.Length > 1) {
			Debug.Log("Auto object destruction, Revmob");
			UnityEngine.Object.Destroy(this);
			return ;
		}
		
		UnityEngine.Object.DontDestroyOnLoad(this);
		observers = new System.Collections.ArrayList();
		CreateTimeThread();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnDestroy() {
		stopped = true;
		if (myThread != null && (myThread.ThreadState & ThreadState.Unstarted) == 0) {
			myThread.Interrupt();
		}
	}
	
	public void AddObservers (OnReceivedCurrentDate func) {
		observers.Add(func);
	}
	
	public void NotifyObservers(System.DateTime date){
		// Called from the worker thread, so callbacks run off Unity's main thread.
		for(int i=0 ; i<observers.Count ; i++) {
			OnReceivedCurrentDate observer = (OnReceivedCurrentDate)observers[i];
			observer(date);
		}
	}
	
	public void StartService() {
		try {			
			if((myThread.ThreadState & ThreadState.Unstarted) != 0){
				myThread.Start();
			}else {
				myThread.Interrupt();
			}
		}catch (ThreadInterruptedException) {
		}
	}
	
	public void StopService() {
		try {
			// Blocks the calling thread for 50,000,000 ms, about 13.9 hours, unless interrupted.
			// The worker calls this after each successful fetch.
			Thread.Sleep( 50000000 );
		}catch (ThreadInterruptedException ) {
		}
	}
	
	private void CreateTimeThread() {
		myThread = new Thread(new ThreadStart(this.NetworkTimeThreadCallback));
		myThread.IsBackground = true;
	}
	
	void NetworkTimeThreadCallback() {
		while(!stopped) {		
			DateTime dt = GetFastestNISTDate();
			if(dt != System.DateTime.MinValue && !stopped){
			NotifyObservers(dt);
			StopService();
			}else{
				try {
					Thread.Sleep(5 * 1000);
				}catch (ThreadInterruptedException ) {
				}
			}
		}
	}
	
	/// <summary>The daytime servers asked and their port; settings, so the start can point them at this machine.</summary>
	public static string[] hosts = new string[]{
			"time-a.nist.gov",
			"time-b.nist.gov",
			"time-c.nist.gov",
			"time-d.nist.gov",
			"time.nist.gov",
			"time-a.timefreq.bldrdoc.gov",
		};
	public static int port = 13;

	public static DateTime GetFastestNISTDate() {		
		DateTime nistDate = System.DateTime.MinValue;
		

		// The seed uses the high bits of the tick count, which change only about every 429
		// seconds. The random start spreads queries across hosts; for example, with start 4 of 6
		// the order is 4, 5, 0, 1, 2, 3.
		int tick = (int)(DateTime.Now.Ticks >> 32);
		System.Random random = new System.Random(tick);
		int startIndex = random.Next(0, hosts.Length);

		for (int i = startIndex; i < startIndex + hosts.Length; i++) {
			string hostname = hosts[i % hosts.Length];

			try {
				Debug.Log("Time server: " + hostname);

				// Connect to the daytime port 13 and read the reply
				string message = string.Empty;
				TcpClient timeServer = new TcpClient(hostname, port);
				using (StreamReader reader = new StreamReader(timeServer.GetStream())) {
					// The 5.5-second timeout bounds each read, and ReadToEnd returns once the
					// server closes the connection.
					timeServer.ReceiveTimeout = 5500;
					message = reader.ReadToEnd();
				}

				// Parse daytime reply, for example:
				// 56986 11-05-21 15:45:04 50 0 0  12.9 UTC(NIST) *
				if (!string.IsNullOrEmpty(message)) {
					string[] tokens = message.Split(' ');
					// Token 5 is the health field in the sample reply. Any other value, a short
					// reply or any exception moves on to the next host.
					if (tokens.Length >= 6) {
						string statusToken = tokens[5];
						if (statusToken == "0")					{
							// Parse date
							string[] timeTokens = tokens[1].Split('-');
							string[] dateTokens = tokens[2].Split(':');

							// tokens[1] split on '-' gives the year, month and day, with a
							// two-digit year, hence the +2000. The DateTime has unspecified kind,
							// which ToLocalTime treats as UTC.
							DateTime utcDateTime = new DateTime(
								Convert.ToInt32(timeTokens[0]) + 2000,
								Convert.ToInt32(timeTokens[1]),
								Convert.ToInt32(timeTokens[2]),
								Convert.ToInt32(dateTokens[0]),
								Convert.ToInt32(dateTokens[1]),
								Convert.ToInt32(dateTokens[2])
							);
							
							nistDate = utcDateTime.ToLocalTime();
							
							Debug.Log(nistDate.ToLongDateString());
							return nistDate;
						}
					}
				}
			}catch{
			}
		}
		// MinValue here means every host failed, and the worker treats it as a signal to retry.
		return nistDate;
	}
}
