// Stand-in for the OpenFeint social SDK (a sign-in service, not rebuilt): Init initializes and signs in
// with no server; dashboards and achievement submissions print "[openfeint] ...".
using UnityEngine;

public class OpenFeintFacade
{
	private bool mInitialized;

	public void Init(string appName, string key, string secret, string id)
	{
		mInitialized = true;
		Host.Print("[openfeint] " + appName + " initialized, user signed in");
	}

	public bool isInitialized() { return mInitialized; }
	public bool isUserLoggedIn() { return mInitialized; }
	public void OpenDashboard() { OpenFeint.LaunchDashboard(); }
	public void SubmitAchievement(int id) { Host.Print("[openfeint] achievement " + id + " submitted"); }
}

public static class OpenFeint
{
	public enum eDashboardPage { Leaderboards, Achievements }

	public static void LaunchDashboard() { Host.Print("[openfeint] dashboard"); }
	public static void LaunchDashboard(eDashboardPage page) { Host.Print("[openfeint] dashboard " + page); }
}
