/*
 * Builds and scrolls a horizontal prize strip driven by an NGUI scroll bar. CreateRewards fills
 * the grid with copies of the given prizes and reserves the second-to-last slot for the outcome.
 * SetReward copies the winning prize's data into that slot, and OnClick starts the Spin coroutine,
 * which advances the scroll bar and then passes the reserved slot's object to the finish callback.
 */
using UnityEngine;
using System.Collections;

public class ScSpinController : MonoBehaviour 
{
    public GameObject ScrollView;
    public GameObject Grid;
    public GameObject WinnerPrize;
    public GameObject WinnerPrizeAsset;

    public GameObject[] PrizeList;
	
	int 	GridSize=100;
	float 	SpinPosition;
	float 	SpinSpeed=0.4f;
	float 	SpinEdgeSpeed=0.075f;
	
	public DelegateSpinNotification NotifyOnFinish;

	void Start () 
	{
		NotifyOnFinish=null;
	}
	
	void Update () 
	{
		
	}
	
	public void OnClick(DelegateSpinNotification val)
	{
		NotifyOnFinish=val;
		
		SpinPosition=0;
		StartCoroutine("Spin");
	}
	
	
	public void RandomizeDisplay()
	{
		gameObject.GetComponent<UIScrollBar>().scrollValue=Random.Range(0.0f,0.5f);
	}
	
	void DestroyGridItems()
	{
		Transform[] trs=Grid.GetComponentsInChildren<Transform>();
		
		foreach(Transform tr in trs)
		{
			if(tr.parent==Grid.transform)
			{
				DestroyObject( tr.gameObject );
			}
		}
	}
	
	
	/// <summary>
	/// Counts only the direct children of Grid, in the order GetComponentsInChildren returns them,
	/// and copies the prize into the child at prize_ind. If no child has that index, nothing
	/// changes and WinnerPrize keeps its old value.
	/// </summary>
	public void SetReward(int prize_ind,GameObject reward)
	{
		Transform[] trs=Grid.GetComponentsInChildren<Transform>();
		int child_ind=0;
		
		foreach(Transform tr in trs)
		{
			if(tr.parent==Grid.transform)
			{
				if(child_ind==prize_ind)
				{
					tr.gameObject.GetComponent<Prize>().CopyFrom( reward.GetComponent<Prize>() );
					WinnerPrize=tr.gameObject;
					return;
				}
				child_ind++;
			}
		}
	}
	
	public void ShowPrizes(bool en)
	{
		for(int a=0;a<PrizeList.Length;a++)
		{
			PrizeList[a].SetActive(en);
		}
	}
	
	/// <summary>
	/// Skips index Length-2, the reserved outcome slot, so the winner keeps its size while the
	/// others shrink.
	/// </summary>
	public void SetScaleExceptForReward(float scale)
	{
		for(int a=0;a<PrizeList.Length;a++)
		{
			if(a==PrizeList.Length-2)
				continue;
			PrizeList[a].transform.localScale=new Vector3(scale,scale,scale);
		}
	}
	
	public void SetScale(float scale)
	{
		for(int a=0;a<PrizeList.Length;a++)
		{
			
			PrizeList[a].transform.localScale=new Vector3(scale,scale,scale);
		}
	}
	
	public void ShowReward(bool en)
	{
		PrizeList[PrizeList.Length-2].SetActive(en);
	}
	
	public void CreateRewards(GameObject[] Prizes,GameObject WinnerPrizeIn,int GridSizeIn)
	{
		int PrizeCount=Prizes.Length;
		float counter=0;
		int 	cur_ind=0;
		
		GridSize=GridSizeIn;
		WinnerPrize=WinnerPrizeIn;
		
		DestroyGridItems();
		Grid.GetComponent<UIGrid>().Reposition();
		
		PrizeList=new GameObject[GridSize];
		
		for(;cur_ind<GridSize;cur_ind++)
		{
			GameObject TmpPrize=null;
			GameObject TmpPrizeAsset=Prizes[cur_ind%PrizeCount];
			
			if(cur_ind!=GridSize-2)// reserved for final outcome
			{
				TmpPrize=Instantiate(TmpPrizeAsset, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			}
			else
			{
				TmpPrize=Instantiate(WinnerPrize, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			}
			
			Destroy(TmpPrize.GetComponent<UIPanel>());
			TmpPrize.name=cur_ind.ToString();
			PrizeList[cur_ind]=TmpPrize;
			
			TmpPrize.transform.parent=Grid.transform;
			TmpPrize.transform.localScale=new Vector3(1,1,1);
			TmpPrize.transform.position=new Vector3(cur_ind*1,0,0);
		}
		
		cur_ind=0;
		for(;cur_ind<Prizes.Length;cur_ind++)
		{
			Prizes[cur_ind].SetActive(false);
		}
		
		Grid.GetComponent<UIGrid>().Reposition();
	}
	
	public void SetSpinPositon(float val)
	{
		gameObject.GetComponent<UIScrollBar>().scrollValue=val;
	}
	/// <summary>
	/// The scroll value advances at 0.4 per second up to 0.6, then slows linearly toward 0.075 per
	/// second and stops at 0.9985. At 0.8 the speed is halfway, 0.2375, and the first 0.6 takes 1.5
	/// s.
	/// </summary>
	IEnumerator Spin() {
		
		while(SpinPosition<=0.9985f)
		{
			
			
			gameObject.GetComponent<UIScrollBar>().scrollValue=SpinPosition;
			
			if(SpinPosition>=0.6f)
			{
				float lerped_speed=Mathf.Lerp(SpinSpeed,SpinEdgeSpeed,(SpinPosition-0.6f)/0.4f);
				SpinPosition+=lerped_speed*Time.deltaTime;
			}
			else
			{
				SpinPosition+=SpinSpeed*Time.deltaTime;
			}
			
			yield return null;
		}
		
		// The loop leaves the bar at its last value below the limit, so the bar is snapped to
		// 0.9985 before the reserved slot's object is reported.
		gameObject.GetComponent<UIScrollBar>().scrollValue=0.9985f;
		NotifyOnFinish(WinnerPrize);
	}
	
	GameObject GetChoosenPrize()
	{
		return WinnerPrize;
	}
}
