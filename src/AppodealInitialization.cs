/*
 * Fetches ad settings as JSON when the scene starts, then initializes the Appodeal SDK from those
 * settings or from built-in defaults. Start runs LoadSettings as a coroutine, which waits for the
 * download, parses the body into AdsInfo and calls one of the two initializers. Both initializers
 * write the static Flags, which AppodealFullscreen reads to decide which ad types to show. Until
 * the download finishes, Flags keeps its initial value.
 */
using System;
using System.Collections;
using UnityEngine;
using AppodealAds.Unity.Api;

public class AppodealInitialization : MonoBehaviour
{
    [Serializable]
    public class AdsInfo
    {
        public bool enabled = true;
        public bool interstitial = true;
        public bool skippable = true;
        public bool nonskippable = true;
        public bool rewarded = true;
        public string[] disableNetworks = new string[] { };
        /// <summary>
        /// Null for a body that isn't ad settings.
        /// </summary>
        public static AdsInfo CreateFromJSON(string jsonString)
        {
            try
            {
                return JsonUtility.FromJson<AdsInfo>(jsonString);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
    private const string appKey = "YOUR_APPODEAL_APP_KEY";
    private const int InterstitialAd = 1;
    private const int SkippableVideoAd = 2;
    private const int RewardedVideoAd = 128;
    /// <summary>
    /// Shared with AppodealFullscreen; it starts as 1 | 2 | 128 = 131.
    /// </summary>
    public static int Flags = InterstitialAd | SkippableVideoAd | RewardedVideoAd;

    void Start()
    {
        StartCoroutine(LoadSettings());
    }

    private void InitializeAppodealDefault()
    {
        Appodeal.confirm(SkippableVideoAd);
        Flags = InterstitialAd | SkippableVideoAd | RewardedVideoAd;
        Appodeal.initialize(appKey, Flags);
    }

    private void InitializeAppodealFromAdsInfo(AdsInfo adsInfo)
    {
        // When ads are disabled, nothing is initialized and Flags keeps its previous value.
        if (adsInfo.enabled)
        {
            int flags = 0;
            if (adsInfo.interstitial)
            {
                flags |= InterstitialAd;
            }
            if (adsInfo.skippable)
            {
                flags |= SkippableVideoAd;
                Appodeal.confirm(SkippableVideoAd);
            }
            // Non-skippable and rewarded both map to the same 128 flag, so either one alone turns
            // it on.
            if (adsInfo.nonskippable)
            {
                flags |= RewardedVideoAd;
            }
            if (adsInfo.rewarded)
            {
                flags |= RewardedVideoAd;
            }
            Flags = flags;
            // Networks are disabled before initialize is called.
            foreach (string network in adsInfo.disableNetworks)
            {
                Appodeal.disableNetwork(network);
            }
            Appodeal.initialize(appKey, flags);
        }
    }

    private IEnumerator LoadSettings()
    {
        // A random number from 10000 to 99999 is appended as the query, so each request uses a
        // different URL.
        WWW www = new WWW("http://settings.example/tanksonline-ads.json?" + UnityEngine.Random.Range(10000, 100000));
        yield return www;
        // A transport error, or a body that isn't ad settings, falls back to defaults.
        AdsInfo adsInfo = www.error == null ? AdsInfo.CreateFromJSON(www.text) : null;
        if (adsInfo == null)
        {
            InitializeAppodealDefault();
        }
        else
        {
            InitializeAppodealFromAdsInfo(adsInfo);
        }
    }
}
