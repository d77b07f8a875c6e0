// Stand-ins for the online services, which can't be reached here: MoPub banner ads, Swarm
// leaderboards and achievements, Giftiz missions. Each logs the call it gets; the banner can be
// clicked from the start.
using System;
using UnityEngine;

public enum MoPubAdPlacement { MoPubAdPlacementTopCenter, MoPubAdPlacementBottomCenter }

public static class MoPubAndroid
{
	internal static bool created, hidden;

	public static void createBanner(string adUnitId, MoPubAdPlacement position)
	{
		created = true;
		hidden = false;
		Debug.Log("MoPub: banner created (" + adUnitId + ", " + position + ")");
	}

	public static void destroyBanner()
	{
		created = false;
		Debug.Log("MoPub: banner destroyed");
	}

	public static void hideBanner(bool shouldHide)
	{
		hidden = shouldHide;
		Debug.Log("MoPub: banner " + (shouldHide ? "hidden" : "shown"));
	}
}

public static class MoPubAndroidManager
{
	public static event Action onAdClickedEvent;

	/// <summary>
	/// A tap on the banner; false when none is shown.
	/// </summary>
	public static bool onAdClicked()
	{
		if (!MoPubAndroid.created || MoPubAndroid.hidden) return false;
		Debug.Log("MoPub: banner clicked");
		if (onAdClickedEvent != null) onAdClickedEvent();
		return true;
	}
}

public static class SwarmLeaderboard
{
	public static void submitScore(int leaderboardId, int score)
	{
		Debug.Log("Swarm: score " + score + " submitted to leaderboard " + leaderboardId);
	}
}

public static class SwarmAchievement
{
	public static void unlockAchievement(int achievementId)
	{
		Debug.Log("Swarm: achievement " + achievementId + " unlocked");
	}
}

public static class GiftizBinding
{
	public static void missionComplete()
	{
		Debug.Log("Giftiz: mission complete");
	}
}
