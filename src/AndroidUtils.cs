/*
 * Opens the Android share sheet with a plain-text message built from localized strings and the
 * store link for this app, then logs a menu share event. Every step goes through JNI wrappers for
 * the Android Intent class and the current Unity activity.
 */
using UnityEngine;

public static class AndroidUtils
{
    public static void Share()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), I18n.Get("share_subject"));
        // The store link is the Play details address followed by Application.bundleIdentifier,
        // passed to the localized body string as its argument.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), I18n.Get("share_body", "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier));

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, I18n.Get("share_via"));
        currentActivity.Call("startActivity", chooser);

        GoogleAnalytics.instance.LogEvent("menu", "share");
    }
}
