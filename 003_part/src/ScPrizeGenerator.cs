/*
 * Runs a prize wheel: it builds eleven weighted coin prizes, draws a winner by weight, drives the
 * spin and the winner's wobble, and shows a countdown to the next allowed spin. Init must run
 * before Spin. Spin puts the drawn prize in the slot that ScSpinController reserves, and the
 * controller's finish callback starts the wobble that Update advances each frame. The countdown
 * starts only after NetworkTimeObserver supplies a date, and the last spin time is kept in
 * PlayerPrefs as DateTime ticks.
 */
using UnityEngine;

public class ScPrizeGenerator {

	bool proc_once;
	
	GetTimeToNextSpin ToTheSpinTimeDelegate;
	
	ScSpinController spin_controller;
	GameObject[] PrizeList;
	GameObject WinnerPrize;
	
	
	ScMusic MusicObj;
	
	int	 PrizeCount;
	int  SpinGridCount;
	
	System.DateTime CurrentDate;
	
	/// <summary>
	/// Local Time.time at which the network date arrived; -1 means no date yet, which
	/// HasNetworkTime checks.
	/// </summary>
	float LocalTimeAtNetworkTime;
	int SpinPeriodSecs;
	
	bool proc_time_service_en;
	
	long PrevSpinValTick;
	bool AnimatonEn;
	float RotDir=1;
	float RotAngle;
	float RotSpeed=180;
	float AnimSartTime;
	bool PreAnimStarted;
	bool IsSpining;
	
	OnRespin RespinObserver;
	
	/// <summary>
	/// Index into PrizeList of the prize just won, or -1 after SetPrizeReceived, which makes
	/// GetPrize return null.
	/// </summary>
	int LastPrizeInd;
	int update_loop_counter;
	
	public ScPrizeGenerator(	ScMusic music,int spin_period_secs, OnRespin respin_callback,GetTimeToNextSpin time_to_spin_getter)
	{
		proc_once=false;
		LocalTimeAtNetworkTime=-1;
		AnimatonEn=false;
		
		MusicObj=music;
		
		IsSpining=false;
		SpinPeriodSecs=spin_period_secs;
		
		RespinObserver=respin_callback;
		
		ToTheSpinTimeDelegate=time_to_spin_getter;
		SetProcTimeServiceEn(false);
		
		LastPrizeInd=0;
		
		int seed=System.DateTime.Now.TimeOfDay.Milliseconds;
		Rnd=new System.Random(seed);
	}
	
	System.Random Rnd;

	public GameObject GetObject()
	{
		GameObject MyObj=(GameObject)GameObject.Instantiate( Resources.Load( "PrefabSpinReward" ) );
		return MyObj;
	}
	
	public GameObject CreateCoinPrize(int coin,int percent)
	{
		GameObject MyPrize=GetObject();
		Prize MyPrizeComp=MyPrize.GetComponent<Prize>();
		MyPrizeComp.Init(E_PRIZE_TYPE.COIN,coin,percent);
		return MyPrize;
	}

	public GameObject CreateSuperSpinPrize(int coin,int percent)
	{
		GameObject MyPrize=GetObject();
		Prize MyPrizeComp=MyPrize.GetComponent<Prize>();
		MyPrizeComp.Init(E_PRIZE_TYPE.SUPER_SPIN,coin,percent);
		return MyPrize;
	}
	
	public GameObject CreateSuperPowerPrize(int coin,int percent)
	{
		GameObject MyPrize=GetObject();
		Prize MyPrizeComp=MyPrize.GetComponent<Prize>();
		MyPrizeComp.Init(E_PRIZE_TYPE.SUPER_POWER,coin,percent);
		return MyPrize;
	}

	public GameObject CreateSuperGuidelinePrize(int coin,int percent)
	{
		GameObject MyPrize=GetObject();
		Prize MyPrizeComp=MyPrize.GetComponent<Prize>();
		MyPrizeComp.Init(E_PRIZE_TYPE.SUPER_GUIDELINE,coin,percent);
		return MyPrize;
	}
	
	/// <summary>
	/// Builds running sums of the weights, draws from 1 to the total inclusive, and returns the
	/// first index whose sum reaches the draw. With weights 150, 125 and 100 the sums are 150, 275
	/// and 375, so a draw of 200 returns index 1. The list from Init totals 552, so the 20000 prize
	/// comes up about 1 time in 552.
	/// </summary>
	public int GetAwardedPrize(GameObject[] prize_list)
	{
		Prize prize;
		int[] percents=new int[prize_list.Length];
		
		int total_percent=0;
		
		for(int a=0;a<prize_list.Length;a++)
		{
			prize=prize_list[a].GetComponent<Prize>();
			
			int val=prize.GetProbabilty();
			percents[a]=total_percent+val;
			
			total_percent+=val;
		}
		
		int chance=Rnd.Next(1,total_percent+1);
		for(int a=0;a<prize_list.Length;a++)
		{
			if(chance<=percents[a])
			{
				return a;
			}
		}
		
		// Reached when every weight is zero: Next(1,1) returns 1, no running sum reaches it, and
		// index 0 is returned.
		Debug.Log("Cannot reach here");
		return 0;
	}
	
	public void Init(ScSpinController controller)
	{
		spin_controller=controller;
		
		// Eleven prizes are laid out over a 50-slot strip. The controller repeats them in order
		// and keeps slot 48 for the outcome.
		PrizeCount=11;
		PrizeList=new GameObject[PrizeCount];

		
		SpinGridCount=50;
		
		int i=0;
		PrizeList[i++]=CreateCoinPrize(75,150);
		PrizeList[i++]=CreateCoinPrize(100,125);
		PrizeList[i++]=CreateCoinPrize(150,100);
		PrizeList[i++]=CreateCoinPrize(250,75);
		
		PrizeList[i++]=CreateCoinPrize(500,40);
		PrizeList[i++]=CreateCoinPrize(750,25);
		PrizeList[i++]=CreateCoinPrize(1000,20);
		PrizeList[i++]=CreateCoinPrize(2000,10);

		PrizeList[i++]=CreateCoinPrize(5000,4);
		PrizeList[i++]=CreateCoinPrize(10000,2);
		PrizeList[i++]=CreateCoinPrize(20000,1);
	
		// PrizeList[0] fills the reserved slot until Spin writes the drawn prize into it.
		spin_controller.CreateRewards(PrizeList,PrizeList[0],SpinGridCount);
		spin_controller.RandomizeDisplay();
	}
	
	public void ShowSpinButton(bool en)
	{
		ScTransform tr=GameObject.Find("spinButton").GetComponent<ScTransform>();
		if(en)
		{
			tr.to=new Vector3(0,-192,0);
			tr.from=new Vector3(0,-500,0);
		}
		else
		{
			tr.from=new Vector3(0,-192,0);
			tr.to=new Vector3(0,-500,0);
		}
		
		tr.StartAnim();
	}
	
	public void ShowCollectButton(bool en)
	{
	
		ScTransform tr=GameObject.Find("collectButton").GetComponent<ScTransform>();
		if(en)
		{
			tr.to=new Vector3(0,-192,0);
			tr.from=new Vector3(0,-500,0);
		}
		else
		{
			tr.from=new Vector3(0,-192,0);
			tr.to=new Vector3(0,-500,0);
		}
		
		tr.StartAnim();
	}

	public void ResetSpinButtons()
	{
		ShowSpinButton(true);
		ShowCollectButton(false);
	}
	
	public void OnShowSpin()
	{
		ResetSpinButtons();
		spin_controller.SetScale(1);
		spin_controller.SetSpinPositon(0);
		
		MusicObj.playClip(E_CLIP_ID.SPIN_SHOW);

	}

	public Prize GetPrize()
	{
		if(LastPrizeInd<0)
		{
			return null;
		}
		return PrizeList[LastPrizeInd].GetComponent<Prize>();
	}
	
	public void SetPrizeReceived()
	{
		LastPrizeInd=-1;
	}
	
	/// <summary>
	/// Ignored while IsSpining. Update clears that flag only after the finish callback has enabled
	/// the wobble, so no second spin can start while the strip is scrolling.
	/// </summary>
	public void Spin()
	{
		if(IsSpining)
		{
			return;
		}
		
		spin_controller.SetScaleExceptForReward(1);
		
		SetAnimationEn(false);
		ShowSpinButton(false);
		
		int ind=GetAwardedPrize(PrizeList);
		
		
		LastPrizeInd=ind;
		
		PrizeList[ind].GetComponent<Prize>().PrintPrizeInfo();
		// SpinGridCount-2 is the reserved slot that the scroll stops on, so the strip ends on the
		// drawn prize.
		spin_controller.SetReward(SpinGridCount-2,PrizeList[ind]);
		spin_controller.OnClick(NotifyOnFinish);
		
		IsSpining=true;
		
		MusicObj.playClip(E_CLIP_ID.SPINING);

	}
	
	public void NotifyOnFinish(GameObject obj)
	{
		Prize prize=obj.GetComponent<Prize>();
		prize.PrintPrizeInfo();


		WinnerPrize=obj;
		OnAnimationStart();
	}
	
	public bool GetAnimationEn()
	{
		return AnimatonEn;
	}
	public void SetAnimationEn( bool val)
	{
		AnimatonEn=val;

	}
	
	public void OnAnimationStart()
	{
		AnimSartTime=Time.time;
		PreAnimStarted=false;
		MusicObj.stopClip();
		SetAnimationEn(true);
		MusicObj.playClip(E_CLIP_ID.SPIN_PRIZE_SELECT);
	}
	
	/// <summary>
	/// Rocks the winner between about plus and minus 20 degrees while its speed falls linearly from
	/// 180 to 0 degrees per second over 3 s. Over the first 1.5 s, the other slots shrink from
	/// scale 1 to 0.1. From 3 s on, the angle snaps to 0 and anim_complete becomes true. It always
	/// returns true.
	/// </summary>
	public bool ProcAnimation(ref bool anim_complete)
	{
		if(RotAngle>20)
		{
			RotDir=-1;
		}
		else if(RotAngle<-20)
		{
			RotDir=1;
		}
		
		float total_pos_time=(Time.time-AnimSartTime);
		
		
		float speed =Mathf.Lerp(RotSpeed,0,total_pos_time/3);
		
		float LocalSpinPos=Mathf.Lerp(1,0.1f,total_pos_time/1.5f);
		
		spin_controller.SetScaleExceptForReward(LocalSpinPos);
		
		if(speed<0.00001f)
		{
			RotAngle=0;
		}
		else
		{
			RotAngle+=(speed)*Time.deltaTime*RotDir;
		}

		Vector3 localEulerAngles=new Vector3();
		localEulerAngles.Set(0, 0, RotAngle);
		WinnerPrize.transform.localEulerAngles = localEulerAngles;

		if(total_pos_time>=3)
		{
			anim_complete=true;
		}
		else
		{
			anim_complete=false;
		}
	
		return true;
	}
	
	/// <summary>
	/// The class is not a MonoBehaviour, so its owner must call this each frame for the wobble and
	/// countdown to advance. While the strip scrolls it restarts the spinning clip whenever it
	/// stops, and it reports the countdown text, or --- before any network date, through the
	/// delegate.
	/// </summary>
	public void Update()
	{
		bool anim_complete=false;
		if(GetAnimationEn())
		{
			IsSpining=false;
			ProcAnimation(ref anim_complete);
			if(anim_complete)
			{
				SetAnimationEn(false);
				ShowCollectButton(true);
			}
		}
		else if(IsSpining)
		{
			if(MusicObj.isPlaying()==false)
			{
				MusicObj.playClip(E_CLIP_ID.SPINING);
			}
		}
		
		
		if(GetProcTimeServiceEn())
		{
			NetworkProcOnce();
			NetworkTimeProc();
		}
		
		
		if(HasNetworkTime())
		{
			ToTheSpinTimeDelegate(GetTimeStrToNextSpin());
		}
		else
		{
			ToTheSpinTimeDelegate("---");
		}
		
		update_loop_counter++;
	}
	
	
	
	public void SetProcTimeServiceEn(bool val)
	{
		proc_time_service_en=val;
	}
	
	bool GetProcTimeServiceEn()
	{
		return proc_time_service_en;
	}
	
	
	
	public void NetworkTimeProc()
	{
		// Once the countdown reaches zero, the network date plus the local seconds since it arrived
		// is stored as the new last-spin time and the countdown restarts.
		if(GetTimeToNextSpin()<=0)
		{
			CurrentDate=CurrentDate.AddSeconds(Time.time-LocalTimeAtNetworkTime);
			PlayerPrefs.SetString("last_spin_time",CurrentDate.Ticks.ToString());
			PrevSpinValTick=CurrentDate.Ticks;
			LocalTimeAtNetworkTime=Time.time;
			RespinObserver();
		}
	}
	
	/// <summary>
	/// Remaining seconds are the period, minus the whole seconds from the last spin to the network
	/// date, minus the local seconds since that date arrived, with a floor of 0. For example, a
	/// period of 3600, a gap of 600 s and 100 local seconds give 2900. One second is 10,000,000
	/// ticks. With no stored spin time the gap spans the whole date, so the result is 0 and the
	/// next NetworkTimeProc triggers a respin.
	/// </summary>
	long GetTimeToNextSpin()
	{
		long current_tick=CurrentDate.Ticks;
		long gap_tick= current_tick-PrevSpinValTick;
		
		long gap_sec=gap_tick/10000000;
		
		long rem=SpinPeriodSecs-(gap_sec)-(int)(Time.time-LocalTimeAtNetworkTime);
		if(rem<0)
		{
			rem=0;
		}
		
		return rem;
	}
	
	/// <summary>
	/// Formats the time as h:m:s without zero padding, so 3725 seconds gives 1:2:5.
	/// </summary>
	string GetTimeStrToNextSpin()
	{
		long timeToNextSpin=GetTimeToNextSpin();
		
		long h=(timeToNextSpin)/(3600);
		long m=((timeToNextSpin)-h*3600)/(60);
		long s=(timeToNextSpin)-h*3600-m*60;
		
		return (h + ":"+ m + ":" + s);
	}
	
	
	/// <summary>
	/// Runs once for each date received. It restarts the local reference clock and reloads the last
	/// spin ticks, using 0 when nothing is stored.
	/// </summary>
	void NetworkProcOnce()
	{
		if(proc_once)
		{
			return;
		}
		
		LocalTimeAtNetworkTime=Time.time;
		string last_spin_tick=PlayerPrefs.GetString("last_spin_time");
		
		if(last_spin_tick!=string.Empty)
		{
			PrevSpinValTick=long.Parse(PlayerPrefs.GetString("last_spin_time"));
		}
		else
		{
			PrevSpinValTick=0;
		}
		
		proc_once=true;
	}
	
	public void NetworkTimeObserver( System.DateTime date )
	{
		// The next frame takes its local time as the time this date arrived.
		proc_once=false;
		CurrentDate=date;
		SetProcTimeServiceEn(true);

		Debug.Log("NetworkTimeObserver " + date.ToLongDateString());
	}
	
	bool HasNetworkTime()
	{
		return (LocalTimeAtNetworkTime<0)? false: true;
	}
}
