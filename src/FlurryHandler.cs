/// <summary>
/// Starts the analytics session once per run, and only when the network is reachable; SendEvent
/// drops events until then.
/// </summary>
public class FlurryHandler : UnityEngine.MonoBehaviour {
    public string mAPIKey;
    private static bool mInitiated;
    private void Start() {
        if (mInitiated) {
            return;
        }
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
            return;
        }
        FlurryAndroid.onStartSession(mAPIKey);
        mInitiated = true;
    }
    public static void SendEvent(string name) {
        if (!mInitiated) {
            return;
        }
        FlurryAndroid.logEvent(name);
    }
}
