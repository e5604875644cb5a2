/*
 * On enable, shows a loaded ad of the types in AppodealInitialization.Flags.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class AppodealFullscreen : MonoBehaviour {

	void OnEnable() {
		if (Appodeal.isLoaded(AppodealInitialization.Flags)) {
			Appodeal.show(AppodealInitialization.Flags);
		}
	}
}
