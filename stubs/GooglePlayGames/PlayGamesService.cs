// Stand-in for the Google Play games service's Android plug-in: one local player is signed in,
// named by $GAME_PLAYER_NAME (else "Player"), with the profile photo file $GAME_PLAYER_PHOTO (else
// none); published scores are kept per leaderboard; the achievements and leaderboards screens print
// what they would show. There is no game server: matchmaking finds no opponent (unless the start or
// a test names one, opponentId), so messages sent to the peers are dropped (and kept), and bytes from a peer
// come only when the start or a test raises them (RaiseMessageReceived).
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public static class PlayGamesService
	{
		/// <summary>The id of the signed-in local player.</summary>
		public const string localPlayerId = "local";
		/// <summary>The scores published, per leaderboard id, in order.</summary>
		public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		/// <summary>The messages sent to the peers, dropped for want of an opponent.</summary>
		public static readonly List<byte[]> sentMessages = new List<byte[]>();
		/// <summary>The sender's player id and the bytes it sent.</summary>
		public static event Action<string, byte[]> messageReceivedEvent;

		public static bool isSignedIn { get { return true; } }
		/// <summary>The opponent of the match found: none, unless the start or a test names one
		/// (stand-in extra), as if matchmaking had found that player; null again when the peer leaves.</summary>
		public static string opponentId;

		/// <summary>The name of a known player (the opponent's alias is its id), or null.</summary>
		public static string GetPlayerName(string playerId)
		{
			string name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
			if (playerId != null && playerId == opponentId) return opponentId;
			return playerId != localPlayerId ? null : string.IsNullOrEmpty(name) ? "Player" : name;
		}

		/// <summary>The local player's photo file, or empty when there is none.</summary>
		public static string localPlayerPhotoPath { get { return Environment.GetEnvironmentVariable("GAME_PLAYER_PHOTO") ?? string.Empty; } }

		public static void SubmitScore(string leaderboardId, long score)
		{
			if (!scores.ContainsKey(leaderboardId)) scores[leaderboardId] = new List<long>();
			scores[leaderboardId].Add(score);
		}

		public static void ShowAchievements() { Console.WriteLine("Play Games: achievements of " + GetPlayerName(localPlayerId)); }
		public static void ShowLeaderboards() { Console.WriteLine("Play Games: leaderboards of " + GetPlayerName(localPlayerId)); }
		public static void FindMatch(int group) { Console.WriteLine("Play Games: looking for an opponent in group " + group + "; no game server answers"); }
		public static void CancelMatchFind() { Console.WriteLine("Play Games: search for an opponent ended"); }
		public static void SendMessageToAll(bool reliable, byte[] data) { sentMessages.Add(data); }

		// Stand-in extra: the start or a test delivers bytes from a peer as the service would.
		public static void RaiseMessageReceived(string senderId, byte[] data) { if (messageReceivedEvent != null) messageReceivedEvent(senderId, data); }
	}
}
