// Stand-in for the Etcetera plugin's review prompt (not rebuilt): it prints "[review] ..." instead of
// showing the dialog.
using UnityEngine;

public static class EtceteraBinding
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, string title, string message, string url)
	{
		Host.Print("[review] " + title + " " + message);
	}
}
