// Stand-in for the OpenFeint service (leaderboards, achievements, dashboard), kept in ServiceStore.
using System.Collections.Generic;
using UnityEngine;

namespace OpenFeint
{
	public class OpenFeint
	{
		public enum eDashType { BOTTOM_CENTER }
	}
}

public class OpenFeintFacade
{
	// Java-like list, entries and achievement read through AndroidJavaObject.
	public class JavaList
	{
		public List<object> items = new List<object>();
		public int size() { return items.Count; }
		public object get(int i) { return items[i]; }
	}

	public class Score
	{
		public long score;
	}

	public class Achievement
	{
		public string title;
		public bool isUnlocked;
	}

	public void Init(string appName, string key, string secret, string id, OpenFeint.OpenFeint.eDashType dash)
	{
		Init(appName, key, secret, id, (int)dash);
	}

	public void Init(string appName, string key, string secret, string id, int dash)
	{
		ServiceStore.bInitialized = true;
		ServiceStore.Log("OpenFeint Init " + appName + " " + id + " " + dash);
	}

	public bool isInitialized()
	{
		return ServiceStore.bInitialized;
	}

	/// <summary>
	/// A real OpenFeint session can be initialized with no user logged in; this stub counts the
	/// user as logged in as soon as Init has run.
	/// </summary>
	public bool isUserLoggedIn()
	{
		return ServiceStore.bInitialized;
	}

	public void OpenDashboard()
	{
		ServiceStore.Log("OpenFeint OpenDashboard");
	}

	public void LaunchDashboardWithLeaderboardID(string id)
	{
		ServiceStore.Log("OpenFeint LaunchDashboardWithLeaderboardID " + id);
	}

	public void LaunchLeaderboards()
	{
		ServiceStore.Log("OpenFeint LaunchLeaderboards");
	}

	public void LaunchAchievements()
	{
		ServiceStore.Log("OpenFeint LaunchAchievements");
	}

	public void InGameNotification(string text, string icon)
	{
		ServiceStore.Log("OpenFeint InGameNotification " + text);
	}

	public void ShowWebLink(string url)
	{
		ServiceStore.Log("OpenFeint ShowWebLink " + url);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		ServiceStore.Log("OpenFeint SubmitScore " + leaderboardId + " " + score);
		if (!ServiceStore.Scores.ContainsKey(leaderboardId))
			ServiceStore.Scores[leaderboardId] = new List<long>();
		ServiceStore.Scores[leaderboardId].Add(score);
	}

	public void UnlockAchievement(int id)
	{
		ServiceStore.Log("OpenFeint UnlockAchievement " + id);
		ServiceStore.Achievements[id.ToString()] = true;
	}

	public AndroidJavaObject GetHighScoresFromLeaderBoardId(string id)
	{
		ServiceStore.Log("OpenFeint GetHighScoresFromLeaderBoardId " + id);
		List<long> scores = ServiceStore.Scores.ContainsKey(id) ? new List<long>(ServiceStore.Scores[id]) : new List<long>();
		scores.Sort((a, b) => b.CompareTo(a));
		JavaList list = new JavaList();
		foreach (long s in scores)
		{
			Score entry = new Score();
			entry.score = s;
			list.items.Add(entry);
		}
		return new AndroidJavaObject(list);
	}

	public AndroidJavaObject GetAchivementById(string id)
	{
		ServiceStore.Log("OpenFeint GetAchivementById " + id);
		return new AndroidJavaObject(MakeAchievement(id));
	}

	public AndroidJavaObject GetAchivements()
	{
		ServiceStore.Log("OpenFeint GetAchivements");
		JavaList list = new JavaList();
		foreach (string id in ServiceStore.Achievements.Keys)
			list.items.Add(MakeAchievement(id));
		return new AndroidJavaObject(list);
	}

	// An achievement asked for becomes known, locked until unlocked.
	Achievement MakeAchievement(string id)
	{
		if (!ServiceStore.Achievements.ContainsKey(id))
			ServiceStore.Achievements[id] = false;
		Achievement a = new Achievement();
		a.title = id;
		a.isUnlocked = ServiceStore.Achievements[id];
		return a;
	}
}
