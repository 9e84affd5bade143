/*
 * Keeps the running point totals of two players for one game. init must run first. addScore and
 * setScore ignore any player value other than first or second, and getScore returns 0 for such a
 * value.
 */
using UnityEngine;
using System;

[Serializable]
public class CGame {
	private int player1Score;
	private int player2Score;
	private E_GAME_RESULT result;

	public CGame() {
	}

	public virtual void init() { 
		player1Score = 0;
		player2Score = 0;
		result = E_GAME_RESULT.RESULT_DRAW;
	}
	
	public virtual void addScore(E_PLAYER_NO player, int score) {
		if(player == E_PLAYER_NO.PLAYER_NO_FIRST) {
			player1Score += score;
		} else if(player == E_PLAYER_NO.PLAYER_NO_SECOND) {
			player2Score += score;
		}
	}
	
	public virtual int getScore(E_PLAYER_NO player) {
		if(player == E_PLAYER_NO.PLAYER_NO_FIRST) {
				return player1Score;
		} else if(player == E_PLAYER_NO.PLAYER_NO_SECOND) {
			return player2Score;
		} else {
			return 0;
		}
	}
	
	public virtual void setScore(E_PLAYER_NO player, int score) {
		if(player == E_PLAYER_NO.PLAYER_NO_FIRST) {
			player1Score = score;
		} else if(player == E_PLAYER_NO.PLAYER_NO_SECOND) {
			player2Score = score;
		}
	}
}
