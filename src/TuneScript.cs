/*
 * Starts the Tune SDK on Awake and records a session then and each time the app resumes from
 * pause.
 */
using UnityEngine;
using TuneSDK;

public class TuneScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Tune.Init ("YOUR_TUNE_ADVERTISER_ID", "YOUR_TUNE_CONVERSION_KEY");
		Tune.MeasureSession ();
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (!pauseStatus) {
			Tune.MeasureSession ();
		}
	}
}
