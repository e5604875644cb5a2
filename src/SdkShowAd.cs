/*
 * On enable, calls static showAd on the Java class named by the bundle identifier plus
 * ".CustomApplication".
 */
using UnityEngine;

public class SdkShowAd : MonoBehaviour {

	void OnEnable() {
		AndroidJavaClass unityClass = new AndroidJavaClass(Application.bundleIdentifier + ".CustomApplication");
        if (unityClass != null) {
            unityClass.CallStatic("showAd");
        }
	}
}
