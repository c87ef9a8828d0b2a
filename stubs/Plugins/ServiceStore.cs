// Stand-in for the back end of the online services (OpenFeint, Flurry, Facebook): one in-process store, no network.
using System.Collections.Generic;
using UnityEngine;

// What the services hold; tests read it and Clear() it.
public static class ServiceStore
{
	public static bool bInitialized;
	public static bool bFlurrySession;
	public static Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
	public static Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
	public static List<string> Posts = new List<string>();
	public static List<string> Calls = new List<string>();

	public static void Clear()
	{
		bInitialized = bFlurrySession = false;
		Scores.Clear();
		Achievements.Clear();
		Posts.Clear();
		Calls.Clear();
	}

	public static void Log(string call)
	{
		Calls.Add(call);
		Debug.Log(call);
	}
}
