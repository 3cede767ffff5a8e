// Stand-in for the KTGameCenter plug-in (Game Center, a sign-in and leaderboard service): each call
// prints what it was given and keeps it in calls for the host.
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter : MonoBehaviour
{
	static KTGameCenter sharedCenter;
	public List<string> calls = new List<string>();

	public static KTGameCenter SharedCenter()
	{
		if (sharedCenter == null)
		{
			var go = new GameObject("KTGameCenter");
			DontDestroyOnLoad(go);
			sharedCenter = go.AddComponent<KTGameCenter>();
		}
		return sharedCenter;
	}

	void Ask(string call)
	{
		print("Game Center: " + call);
		calls.Add(call);
	}

	public void Authenticate() { Ask("Authenticate"); }
	public void ShowLeaderboard() { Ask("ShowLeaderboard"); }
	public void ShowAchievements() { Ask("ShowAchievements"); }
	public void SubmitScore(long score, string leaderboardId) { Ask("SubmitScore " + score + " " + leaderboardId); }
	public void SubmitAchievement(float percent, string achievementId) { Ask("SubmitAchievement " + percent + " " + achievementId); }
}
