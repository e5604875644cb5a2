/*
 * Opens this app's store page through the market URI scheme, using its bundle identifier, and logs
 * a Rate analytics event.
 */
using UnityEngine;

public class RateButton : MonoBehaviour
{
    public void OnRateButtonClick()
    {
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
        GoogleAnalytics.instance.LogEvent("Rate", "Rate");
    }
}
