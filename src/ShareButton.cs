/*
 * On click, starts the Android share helper and logs a Share button event.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    public void OnButtonClick()
    {
        AndroidUtils.Share();
        GoogleAnalytics.instance.LogEvent("Button", "Share");
    }
}
