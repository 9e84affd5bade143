/*
 * Tracks a match of several games between one or two players. Points within a game live in CGame
 * objects indexed by curGame, and games won per player live in playerScores. During a game,
 * callers run init, add points and mark a winner. They then call onGameEnd, which credits the
 * game, clears the winner flags, advances curGame and sets setFinished once any player reaches
 * maxGameCount.
 */
using UnityEngine;
using System;

[Serializable]
public class CGameSet {
	// this signals the no.of ball sets won to finsh the current match
	private int maxGameCount;
	private int playerCount;
	private CGame[] games;
	private int[] playerScores; 
	private bool[] playerWonRes;
	private int curGame;
	private bool setFinished;
	private E_PLAYER_NO playerWon;
	
	public CGameSet() {
	}

	public virtual void init(int player_count, int gameCnt) {
		playerCount = player_count;
		playerScores = new int[playerCount];
		playerWonRes = new bool[playerCount];
		
		for(int i = 0;i < playerCount;i++) {
			playerScores[i] = 0;
			playerWonRes[i] = false;
		}
		
		maxGameCount = gameCnt;
		// Allocates 2 * gameCnt games. In a two-player set, someone reaches gameCnt wins within 2
		// * gameCnt - 1 games, so curGame is still a valid index when the score accessors read
		// games[curGame] after the final onGameEnd. Example: with gameCnt 2 the set ends by the
		// third game, so curGame is at most 3 of 0..3.
		games = new CGame[2 * gameCnt];
		for(int i = 0;i < gameCnt * 2;i++) {
			games[i] = new CGame();
			games[i].init();		
		}
		curGame = 0;
		setFinished = false;
	}
	
	public virtual void addScore(E_PLAYER_NO player, int point) {
		games[curGame].addScore(player, point);
	}
	
	public virtual void setPlayerWon(E_PLAYER_NO player) {
		Debug.Log("Player Won: " + player);
		
		playerWonRes[(int)player] = true;
		playerWon = player;
	}
	
	public virtual void onGameEnd() {
		if(playerCount > 1) {
			Debug.Log("Cur Game Ind: " + curGame);
			// Only playerWonRes[0] is tested, so a game ended with no winner marked is credited to
			// the second player.
			if(playerWonRes[0]) {
				Debug.Log("playerScores[0]++;: " + curGame);
				playerScores[0] ++;
			} else {
				Debug.Log("playerScores[1]++;: " + curGame);
				playerScores[1] ++;
			}
		} else {
			// With one player, every ended game counts as a win for that player.
			playerScores[0] ++;
		}
		
		// The winner flags are cleared here, so setPlayerWon must be called again in every game
		// before onGameEnd.
		for(int i = 0;i < playerCount;i++) playerWonRes[i] = false;
		curGame ++;
		
		if(playerCount > 1) {
			if(playerScores[0] >= maxGameCount || playerScores[1] >= maxGameCount) {
				setFinished = true;
			}
		} else {
			if(playerScores[0] >= maxGameCount) {
				setFinished = true;
			}
		}
	}
	
	public virtual bool getSetFinished() {
		return setFinished;
	}
	
	public virtual void setSetFinished(bool finished) {
		setFinished = finished;
	}
	
	public virtual int getPlayerWon() {
		return (int)playerWon;
	}		
	
	public virtual string getScoreString() {
		String str = null;
		if(playerCount > 1) {
			// show scores for both players
			str = playerScores[0] + " ( "+ games[curGame].getScore(E_PLAYER_NO.PLAYER_NO_FIRST) +" ) :"+ " ( "+ games[curGame].getScore(E_PLAYER_NO.PLAYER_NO_SECOND) +" ) " + playerScores[1];
		} else {
			// show only for player
			str =playerScores[0] + " ( "+ games[curGame].getScore(E_PLAYER_NO.PLAYER_NO_FIRST) +" ) ";
		}
		
		return str;
	}
	
	public virtual int getMatchScore(int no) {
		return playerScores[no];
	}
	
	public virtual int getGameScore(int no) {
		return games[curGame].getScore((E_PLAYER_NO)no);
	}
	
	public virtual void setMatchScore(int no, int score) {
		playerScores[no] = score;
	}
	
	public virtual void setGameScore(int no, int score) {
		games[curGame].setScore((E_PLAYER_NO)no, score);
	}
}
