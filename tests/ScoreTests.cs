/*
 * Checks a game set's scoring: game scores are kept per player until a game ends, then each won
 * game adds to that player's match score until the set is finished.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreTests
{
	[Fact]
	public void SetKeepsGameScoresAndCountsWonGamesToTheMatchEnd()
	{
		CGameSet set = new CGameSet();
		set.init(2, 2);
		set.addScore(E_PLAYER_NO.PLAYER_NO_FIRST, 3);
		set.addScore(E_PLAYER_NO.PLAYER_NO_SECOND, 1);
		Assert.Equal(3, set.getGameScore(0));
		// Match scores stand outside, game scores inside the brackets.
		Assert.Equal("0 ( 3 ) : ( 1 ) 0", set.getScoreString());

		set.setPlayerWon(E_PLAYER_NO.PLAYER_NO_SECOND);
		// Credits the winner's match score and clears both game scores.
		set.onGameEnd();
		Assert.Equal(new[] { 0, 1 }, new[] { set.getMatchScore(0), set.getMatchScore(1) });
		Assert.Equal(0, set.getGameScore(0));
		Assert.False(set.getSetFinished());

		set.setPlayerWon(E_PLAYER_NO.PLAYER_NO_FIRST);
		set.onGameEnd();
		Assert.False(set.getSetFinished());
		set.setPlayerWon(E_PLAYER_NO.PLAYER_NO_FIRST);
		set.onGameEnd();
		// Player one reaches two won games here, which ends the set; one win each did not.
		Assert.True(set.getSetFinished());
		Assert.Equal((int)E_PLAYER_NO.PLAYER_NO_FIRST, set.getPlayerWon());
		Assert.Equal(2, set.getMatchScore(0));
	}
}
