// Stand-in for the AppsFlyer install-tracking plugin: nothing is tracked; each call prints what it
// was told.
using UnityEngine;

public static class AppsFlyer {

	public static void setAppsFlyerKey(string key) {
		Debug.Log("AppsFlyer: key " + key);
	}

	public static void setIsDebug(bool isDebug) {
		Debug.Log("AppsFlyer: debug " + isDebug);
	}

	public static void setAppID(string appId) {
		Debug.Log("AppsFlyer: app id " + appId);
	}

	public static void init(string key) {
		Debug.Log("AppsFlyer: init " + key);
	}
}
