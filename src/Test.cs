/*
 * Draws three buttons, positioned from a midpoint cached in Awake, that open the leaderboards,
 * achievements or default dashboard page.
 */
using System;
using UnityEngine;

[System.Serializable]
public partial class Test : MonoBehaviour {
  private int centerx;
  /// <summary>
  /// Computed once, so later screen-width changes don't reposition the buttons.
  /// </summary>
  public virtual void Awake() => centerx = Screen.width / 2;

  public virtual void OnGUI() {
    // At width 800, the buttons start at x 350 (centered), 275 and 450.
    if (GUI.Button(new Rect(centerx - 50, 25, 100, 25),
        "Leaderboards")) {
      OpenFeint.LaunchDashboard(OpenFeint.eDashboardPage.Leaderboards);
    }
    if (GUI.Button(new Rect(centerx - 125, 50, 100, 25),
        "Achievements")) {
      OpenFeint.LaunchDashboard(OpenFeint.eDashboardPage.Achievements);
    }
    if (GUI.Button(new Rect(centerx + 50, 50, 100, 25),
        "Dashboard")) {
      OpenFeint.LaunchDashboard();      
    }
  }

  public virtual void Main() {}
}
