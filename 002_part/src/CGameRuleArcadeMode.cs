/*
 * Holds data for a scripted arcade mode. A CArcadeActionList keeps an ordered list of
 * CArcadeAction events plus one CArcadeTable of starting ball positions, and CGameRuleArcade
 * builds level 1 from these. The rule's setupRack and evalShootResult overrides have empty bodies.
 */
using UnityEngine;


//--------------------------------------------------Helper Classes------------------------------------------------------------------------
[System.Serializable]
public class CArcadeAction
{
	public E_ARCADE_ACTION_EVENTS action;
	public int ballNo;
	public int railNo;
	public int holeNo;
	public int ballNoToBeHitted;
	
	public CArcadeAction()
	{
		reset();
	}
	
	public virtual void reset()
	{
		// -1 marks a field that an action doesn't use; for example, the BALL_HIT entry in level 1
		// leaves railNo and holeNo at -1.
		action = E_ARCADE_ACTION_EVENTS.NONE;
		ballNo = -1;
		railNo = -1;
		holeNo = -1;
		ballNoToBeHitted = -1;
	}
}

[System.Serializable]
public class CArcadeTable
{
	public Vector3[] ballPos;
	public int[] ballNo;
	public int ind;
	
	/// <summary>
	/// At most count balls can be added, since addBall writes slot ind and then advances it.
	/// </summary>
	public CArcadeTable(int count)
	{
		ballPos = new Vector3[count];
		ballNo = new int[count];
		ind = 0;
	}
	
	public virtual void addBall(int no, Vector3 pos)
	{
		ballNo[ind] = no;
		ballPos[ind] = pos;
		++ind;
	}
}


[System.Serializable]
public class CArcadeActionList
{
	public string name;
	public UnityScript.Lang.Array actionlist; 
	public CArcadeTable table;

	public CArcadeActionList(string desc)
	{
		name = desc;
		actionlist = new UnityScript.Lang.Array();
	}
	
	public virtual void addAction(CArcadeAction action)
	{
		actionlist.push(action);
	}
	
	/// <summary>
	/// Replaces any earlier table and returns that same object, so CGameRuleArcade.table and this
	/// list's table refer to one instance.
	/// </summary>
	public virtual CArcadeTable createTable(int ballCnt)
	{
		table = new CArcadeTable(ballCnt);
		
		return table;
	}
}

[System.Serializable]
public class CGameRuleArcade : CGameRule {
	public int arcadeLevelCount;
	private UnityScript.Lang.Array[] levelArcadeActionLists;
	public CArcadeTable table;
	
	public CGameRuleArcade()
	{
		arcadeLevelCount = 2;	
		// One slot per level, two in all, and each entry starts null.
		levelArcadeActionLists = new UnityScript.Lang.Array[arcadeLevelCount];
	}
	
	public virtual void createArcadeLevel1()
	{
		// Level 1: cue ball 0 must strike ball 1, then ball 1 must drop in hole 0, with ball 1
		// placed at (2,3,0) relative to ball 0.
		CArcadeActionList firstAction = new CArcadeActionList("firstShot");
		// A separate action object is created for each entry, so the list entries
		// hold their own values.
		CArcadeAction action = new CArcadeAction();
		action.action = E_ARCADE_ACTION_EVENTS.BALL_HIT;
		action.ballNo = 0;
		action.ballNoToBeHitted = 1;
		firstAction.addAction(action);
		
		action = new CArcadeAction();
		action.action = E_ARCADE_ACTION_EVENTS.BALL_POT;
		action.ballNo = 1;
		action.holeNo = 0;
		firstAction.addAction(action);
		
		table = firstAction.createTable(2);
		table.addBall(0, new Vector3(0, 0, 0)); //just a relative position
		table.addBall(1, new Vector3(2,3,0));
	}
	
	public override void onNewShoot(E_TARGET_BALL_TYPE tgtBallType)
	{
		base.onNewShoot(tgtBallType);
	}
	
	public override void onNewGame()
	{
		base.onNewGame();
	}
	
	public virtual bool isBlackBall(int ballNo )
	{
		// ballBlack comes from the base rule.
		return (ballNo == ballBlack);
	}
	
	public override void setupRack(Rect rect)
	{
	}

	public override void evalShootResult(UnityScript.Lang.Array collisionHist, CPlayer curPlayer, E_PLAYER_NO turn)
	{

	}

}
