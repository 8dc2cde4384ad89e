/*
 * Receives accelerometer and touch data from a remote device through Unity's legacy networking
 * RPCs and exposes it in static properties shared by every instance. In the editor, OnGUI offers a
 * button to start a server or to disconnect, plus an optional readout of the received values. When
 * the remote player leaves, its buffered RPCs are removed and all input state is reset to zero or
 * null.
 */
using UnityEngine;

public class PhoneRemote : MonoBehaviour
{
	private static Vector3 mAcceleration = Vector3.zero;
	/// <summary>
	/// Four finger slots. A null slot means that finger is not touching.
	/// </summary>
	private static Vector2?[] mTouches = new Vector2?[4];
	private static int mTouchCount = 0;
	private bool mUseNAT = false;
	
    public bool mDebug = true;
	
	public string mRemoteIP = "192.168.36.238";
	public int mRemotePort = 25000;
	public int mListenPort = 25000;
	
	public static Vector3 acceleration { get { return mAcceleration; } }
	public static Vector2?[] touches { get { return mTouches; } }
	public static int touchCount { get { return mTouchCount; } }
	
	[RPC]
	void RPCUpdateAcceleration(Vector3 acc)
	{
		mAcceleration = acc;
	}
	
	[RPC]
	void RPCTouchCount(int count)
	{
		mTouchCount = count;
	}

    [RPC]
    void RPCUpdateFinger(int id, bool active, float x, float y)
    {
        // id indexes mTouches directly, so only ids 0 to 3 fit, and any other id throws
        // IndexOutOfRangeException.
        if (active)
        {
            mTouches[id] = new Vector2(x, y);
        }
        else
        {
            mTouches[id] = null;
        }
    }
	
	void OnGUI()
	{
		if(!Application.isEditor) return;
		if(Network.peerType == NetworkPeerType.Disconnected )
		{
            // Integer division, so sizes drop fractions.
            if (GUI.Button(new Rect(0f, Screen.height / 10, GlobalData.ScreenWidth / 5, Screen.height / 10), "Start Server"))
			{
				// Accepts up to 32 connections on mListenPort. Then every GameObject gets
				// OnNetworkLoadedLevel, and objects without that handler raise no error.
				Network.InitializeServer(32, mListenPort, mUseNAT);
				Object[] gos = FindObjectsOfType(typeof(GameObject));
				foreach (GameObject go in gos) {
					go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else if(Application.isEditor || Application.isWebPlayer)
		{
            string IpAddress = Network.player.ipAddress;
            string Port = Network.player.port.ToString();

            GUI.Label(new Rect(0f, 0f, GlobalData.ScreenWidth / 3, Screen.height / 10), "IP Address: " + IpAddress + ":" + Port);
            if (GUI.Button(new Rect(0f, Screen.height / 10, GlobalData.ScreenWidth / 5, Screen.height / 10), "Disconnect"))
            {
                // Allows up to 200 milliseconds to notify peers before closing.
                Network.Disconnect(200);
            } // End of if

            if (mDebug)
            {
                string info = "Acceleration: " + acceleration.ToString();
                info += "\n Touch count: " + touchCount.ToString();
                for (int i = 0; i < touches.Length; ++i)
                    info += "\n" + (touches[i] != null ? touches[i].ToString() : "Not set");
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.Label(new Rect(0.0f, 0.0f, GlobalData.ScreenWidth, Screen.height), info);
            }
		}
	}
	
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		// Removes that player's group 0 buffered RPCs so they aren't replayed to later
		// connections.
		Network.RemoveRPCs(player, 0);
		mAcceleration = Vector3.zero;
		// touches returns the static array itself, so clearing it resets what every reader sees.
		for(int i = 0; i < touches.Length; i++)
		{
			touches[i] = null;
		}
		mTouchCount = 0;
	}
}
