/*
 * On the first Start of any instance, reads the "huq" key from GBNAPI.SDKInfo and, if it is
 * non-empty, passes it with the Android Application object to HISourceKit's recordWithAPIKey.
 * Exceptions from the Java calls are swallowed.
 */
using System;
using UnityEngine;
using GBNAPI;

public class Huq : MonoBehaviour
{
    private string apiKey;
	/// <summary>
	/// Static, so the flag is shared by all Huq instances and persists when one is destroyed and
	/// recreated.
	/// </summary>
	private static bool isInited = false;
    // Use this for initialization
    void Start ()
    {
		if(!isInited)
		{
			// Set before the key check, so a missing key on the first run is never retried.
			isInited = true;
			string key = GBNAPI.SDKInfo.GetKey("huq");
			if(!string.IsNullOrEmpty(key))
			{
				apiKey = key;
			}
			if(string.IsNullOrEmpty(apiKey))
			{
				return;
			}
			try
			{
				 using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                      AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                      AndroidJavaObject application = activity.Call<AndroidJavaObject>("getApplication");
                      using(AndroidJavaClass HISourceKit = new AndroidJavaClass("io.huq.sourcekit.HISourceKit")) {
                           using(AndroidJavaObject sourceKitInstance = HISourceKit.CallStatic<AndroidJavaObject>("getInstance")) {
                                sourceKitInstance.Call("recordWithAPIKey",apiKey,application);
                           }
                      }
                  }
			}
			catch(Exception)
			{
			}
		}
	}
}
