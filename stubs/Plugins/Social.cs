// Stand-in for the social and leaderboard services the game's SocialNetworkingManager and ChallengeManager
// hand on to (Facebook and Twitter posting, the leaderboards): each request is reported with its text.
using UnityEngine;

public static class FacebookAndroid
{
	public static void post(string message)
	{
		Host.Log("[Facebook] post: " + message);
	}
}

public static class TwitterAndroid
{
	public static void post(string message)
	{
		Host.Log("[Twitter] post: " + message);
	}
}

public static class Leaderboards
{
	public static void reportScore(string board, long score)
	{
		Host.Log("[Leaderboards] reportScore " + board + " " + score);
	}

	public static void show()
	{
		Host.Log("[Leaderboards] show");
	}
}
