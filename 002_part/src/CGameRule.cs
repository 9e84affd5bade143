/*
 * Holds the per-shot and per-game rule state for pool variants and offers overridable hooks, many
 * of which return fixed defaults so a subclass supplies the real rules. The constructor captures
 * the ScGameLogicPoolGames component on the MainCamera object, and setFaul later sends foul
 * messages to it. onNewGame resets game-wide flags and foul counts, and onNewShoot clears the
 * per-shot results and counts the shot. After a shot, evalShootResult passes the recorded shot
 * statistics to the current player's performance object, but only for a potting or winning shot
 * with no foul.
 */
using UnityEngine;

[System.Serializable]
public class CGameRule {
	
	
	/// <summary>
	/// Incremented by onNewShoot and set to zero by onNewGame, so it counts the shots of the
	/// current game.
	/// </summary>
	public int shootCount 					=0;
	public E_TARGET_BALL_TYPE targetBallType;
	public bool isFaul  					=false;
	public bool isCueBallAtHand				=false;
	public bool isPointWon					=false;
	public bool isBallPotted				=false;
	public bool isRespot					=false;
	public bool firstHitValid				=false;
	public bool firstHitDetected 			=false;
	public bool firstDropValid 			    =false;
	public bool firstDropDetected 		    =false;
	public bool firstShoot					=true;
	public int lastPoint 					=0;
	public int solidBallPottedCnt 			=0;
	public int stripBallPottedCnt			=0;
	public string faulString				=string.Empty;
	public bool gameWon						=false;
	public bool gameLoss					=false;
	public ScGameLogicPoolGames gameLogic 	= null;
	public int ballBlack					=8;
	public bool gameEnded					=false;
	public Rect tableRect					=new Rect();
	/// <summary>
	/// Starts at 0, but onNewGame sets it to -1; setNomintedHole writes it.
	/// </summary>
	public int nominatedHole				=0;
	/// <summary>
	/// Two-element arrays indexed by the player turn cast to int, counting consecutive fouls and
	/// shots taken.
	/// </summary>
	public int[] playerFouls				=null;
	public int[] playerShotCount			=null;
	/// <summary>
	/// -1 means no cue-ball-to-ball contact has been recorded this shot; a subclass stores the
	/// first contact angle only while this is still negative.
	/// </summary>
	public float cueBallFirstHitAngle		= -1;
	/// <summary>
	/// Counts cue ball rail contacts made before cueBallHittedABall becomes true.
	/// </summary>
	public int railHitBeforeOtherBallHit    =0;
	public bool cueBallHittedABall          =false;
	public bool jumpDetected                =false;
	public bool combinationalShotDetected   =false;
	public int lastBallPotCnt               =0;
	public CGameRule() {
		// Looks the game logic up by object name and component name; the null check below only
		// logs and does not stop construction.
		gameLogic=(ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		if (gameLogic==null)
			Debug.Log("Null Script Reference at CGamePly--> init");
		// The arrays must exist before the two reset calls, which write both indices.
		playerFouls=new int[2];
		playerShotCount=new int[2];
			resetPlayerFouls();	
			resetShotCount();	
	}
	
	public virtual void onShootStart()
	{
	
	}
	
	/// <summary>
	/// Stores the target type, clears every per-shot result and statistic, and adds one to
	/// shootCount; firstShoot, gameEnded and playerFouls carry over from shot to shot.
	/// </summary>
	public virtual void onNewShoot( E_TARGET_BALL_TYPE tgtBallType  )    {
		targetBallType=tgtBallType;
		isFaul					=false;
		isCueBallAtHand			=false;
		isPointWon				=false;
		isBallPotted			=false;
		firstHitValid			=false;
		firstHitDetected 		=false;
		firstDropValid 			=false;
		firstDropDetected 		=false;
		lastPoint 				=0;
		faulString				=string.Empty;
		isRespot=false;	
		shootCount++;
		cueBallFirstHitAngle    =-1;
		railHitBeforeOtherBallHit =0;
		cueBallHittedABall      =false;
		jumpDetected            =false;
		combinationalShotDetected =false;
		lastBallPotCnt          =0;

	}
	
	/// <summary>
	/// Clears foul and end flags, sets firstShoot true, nominatedHole to -1, shootCount to 0 and
	/// both foul counts to 0; targetBallType, lastPoint and playerShotCount are left unchanged.
	/// </summary>
	public virtual void onNewGame()
	{
		isFaul					=false;
		isCueBallAtHand			=false;
		isPointWon				=false;
		isBallPotted			=false;
		firstHitValid			=false;
		firstHitDetected 		=false;
		firstDropValid 			=false;
		firstDropDetected 		=false;
		faulString				=string.Empty;
		firstShoot				=true;
		gameEnded				=false;
		gameWon					=false;
		gameLoss				=false;
		nominatedHole			=-1;
		isRespot				=false;	
		shootCount 				=0;
		resetPlayerFouls();	
		cueBallFirstHitAngle    =-1;
		railHitBeforeOtherBallHit =0;
		cueBallHittedABall      =false;
		jumpDetected            =false;
		combinationalShotDetected =false;
		lastBallPotCnt          =0;
	}
	
	/// <summary>
	/// Shot counts survive onNewGame and are cleared only here, so they add up across the games of
	/// a match.
	/// </summary>
	public virtual void onMatchEnd()
	{
		resetShotCount();	
	}
	public virtual void resetPlayerFouls()
	{
		playerFouls[0]=0;		
		playerFouls[1]=0;	
		
	}
	public virtual void resetShotCount()
	{
		playerShotCount[0]=0;		
		playerShotCount[1]=0;	
	
	}
	
	
	public virtual void printGameType()					 {
		
	}
	public virtual void setTargetBallType(E_TARGET_BALL_TYPE type)	{	
		targetBallType=type;
	}
	/// <summary>
	/// With true it stores the message, puts the cue ball in hand and passes the message to
	/// gameLogic; with false it only clears isFaul and leaves faulString and cue-ball-in-hand as
	/// they were.
	/// </summary>
	public virtual void setFaul(bool faul, string faul_string)
	{
		this.isFaul=faul;
		if (faul)
		{
		faulString=faul_string;
			this.setCueBallAtHand(faul);
			gameLogic.onNewErrorString(faulString);
		}
			
	}
	public virtual void setErrorString(string str)
	{
		faulString=str;
					
	}
	/// <summary>
	/// The argument is not used; the stored flag is returned.
	/// </summary>
	public virtual bool getFaul(bool faul)
	{
		return isFaul;
		
		
	}
	public virtual int getFaulCode()
	{
		return (0);
		
		
	}
	public virtual string getFaulSting()
	{
		return (string.Empty);
		
	}
	
	
	public virtual void setCueBallAtHand(bool faul)	
	{
		isCueBallAtHand=faul;
		if (isCueBallAtHand)
			Debug.Log ("cue ball at hand" );
	}
	public virtual bool getCueBallAtHand(bool faul)	
	{
		return isCueBallAtHand;
	}
	public virtual void setBallPotted(bool potted)	
	{
		isBallPotted=potted;
	}
	public virtual bool getBallPotted()	
	{
		return isBallPotted;
	}
	
	public virtual bool getPointWon()
	{
		return false;
	}
	
	/// <summary>
	/// Shots by remote players are skipped entirely, shot count included. For a local shot the
	/// turn's count grows by one. Then, if a ball was potted or the game won with no foul, the shot
	/// statistics go to the player's performance object and are evaluated; any other outcome resets
	/// the last performance.
	/// </summary>
	public virtual void evalShootResult( UnityScript.Lang.Array collisionHist 	,CPlayer curPlayer , E_PLAYER_NO turn )		{
		if (curPlayer.playerType== E_PLAYER.PLAYER_REMOTE)
			return;
		
		playerShotCount[(int)turn] ++;
		 if (isBallPotted || gameWon)
		{
		if  (!isFaul)
			{
		curPlayer.getPerformance().setLastShotAngle(cueBallFirstHitAngle);
		curPlayer.getPerformance().setJumpDetected(jumpDetected);
		curPlayer.getPerformance().setRailHitCount(railHitBeforeOtherBallHit);
		curPlayer.getPerformance().setCombinationalShotDetected(combinationalShotDetected);
		curPlayer.getPerformance().setLastPotCnt(lastBallPotCnt);
		curPlayer.getPerformance().setLastShotParams(curPlayer.getShotParams());
		curPlayer.getPerformance().evalPerformace();	
		return;
			}
		}
		curPlayer.getPerformance().resetLastPerformace();		
	}

	
	public virtual E_TARGET_BALL_TYPE handleFirstValidShoot()			{
		E_TARGET_BALL_TYPE dummy=new E_TARGET_BALL_TYPE();
		return dummy;
	}
	
	public virtual void handleFaul()			{
		
	}
	
	public virtual int getLastPoint()													{
		return (0);
		
	}
	
	public virtual E_TARGET_BALL_TYPE makeSolidStipSelection()							{
		return(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID);

	}
	
	public virtual E_TARGET_BALL_TYPE makeStripSelection()							{
		return(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP);
		

		
	}
	
	public virtual E_TARGET_BALL_TYPE makeSolidSelection()							{
		return(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID);
		
		
	}
	
	/// <summary>
	/// A win is ignored while the current shot is a foul; an accepted win also ends the game.
	/// </summary>
	public virtual void setGameWon(bool win)				{
		if(isFaul)
			return;
		gameWon=win;
		if(win)
			setGameEnded(true);
	}

	/// <summary>
	/// Unlike setGameWon, a loss is recorded even when the shot is a foul.
	/// </summary>
	public virtual void setGameLoss(bool loss)				{
		gameLoss=loss;
		if(loss)
			setGameEnded(true);
	}
	
	public virtual bool checkGameEnd()				{
		return false;
	}
	
	public virtual bool getValidShoot()				{			
		return false;
		
	}
	
	
	/// <summary>
	/// Defaults to true; the 10-ball subclass returns false.
	/// </summary>
	public virtual bool isChangeOnGameEnd()
	{
		return(true);
	}
	
	public virtual bool getGameEnd()
	{
		return (gameEnded);
		
	}
	
	public virtual void setGameEnded(bool end)
	{
		gameEnded=end;
	}
	
	public virtual void resetErrString()
	{
		faulString=string.Empty;
	}
	
	public virtual void setTableParams(Rect rect)
	{
		tableRect=rect;
		
		
	}
	
	public virtual bool isMoveAllowed(Vector3 pos, float radius)
	{

				return false;
	}
	
	public virtual void setupRack(Rect rect)
	{
	}
		
	public virtual Rect getFirstShootRect()
	{
		Rect dummy= new Rect();
		return dummy;
	}
	
	public virtual bool getNominatedHoleEn(E_TARGET_BALL_TYPE type)
	{
		return false;
	}
	
	public virtual void setNomintedHole(int no)
	{
		nominatedHole= no;
	}
	
	public virtual bool isValidBall(int no)
	{
		return false;
	}
	
	public virtual int getCurrentBallToShoot()
	{
		return(-1);
	}
	
	public virtual void setRespot(bool en)
	{
		isRespot=en;
	}
	
	public virtual bool getRespot()
	{
		return(isRespot);
		
	}
	
	public virtual void handleRespot()
	{
	}
	
	public virtual bool getPushOutAllowed()
	{
		return false;
	}
	
	public virtual bool getPushOutAckAllowed()
	{
		return(false);
	}
	
	public virtual void setPushOut(bool en)
	{
		
	}
	
	public virtual void setPushOutAck(bool ack)
	{
		
	}
	
	public virtual void setPushedOutAck(bool acked)
	{
	
	}
	public virtual int getOtherBall()
	{
		return 1;
	}
	
	
	public virtual void evalPerformance(CPlayer curPlayer)
	{
		
	}
}
