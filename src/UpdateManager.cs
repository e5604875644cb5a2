/*
 * Fetches a remote settings file at startup. If the settings ask for a redirect to a store page,
 * it stops the connection logic and shows a dialog that opens that page. The redirect address is
 * kept in PlayerPrefs, so a later launch that cannot read the settings still shows the dialog. A
 * settings answer without a valid redirect clears the stored address.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class UpdateManager : MonoBehaviour
{
    private const string redirectUrlKey = "redirectUrl";

    private string url;

    private void Awake()
    {
        StartCoroutine(LoadSettings());
    }

    private void Start()
    {
        GoogleAnalytics.instance.LogEvent("Connecting", "connecting");
    }

    public void ShowAlertDialog()
    {
        // Stops ConnectingLogic on the same object so connecting does not go on behind the dialog.
        var connectionLogic = GetComponent<ConnectingLogic>();
        connectionLogic.StopAllCoroutines();
        connectionLogic.enabled = false;

        PlatformDialog.SetButtonLabel("OK", null);
        PlatformDialog.Show("Good news!", "New update available!\nDownload NOW!.", PlatformDialog.Type.SubmitOnly,
                () => { Application.OpenURL(url); });

    }

    private void OnButtonPressed(string _buttonPressed)
    {
        Application.OpenURL(url);
    }

    private IEnumerator LoadSettings()
    {
        // A random number from 10000 to 99999 is added as a query string, so each request uses a
        // different address and an earlier cached answer is not reused.
        var randValue = Random.Range(10000, 100000);
        var www = new WWW("http://settings-host.example/tanksonline-settings.json?" + randValue);

        yield return www;

        // A body that isn't settings counts as no answer.
        var settingsData = www.error == null ? SettingsData.CreateFromJSON(www.text) : null;
        if (settingsData == null)
        {
            Debug.Log("error: " + (www.error ?? "no settings in the answer"));

            // With no readable settings, a store address saved by an earlier successful answer
            // still triggers the dialog.
            if (PlayerPrefs.HasKey(redirectUrlKey) && IsStoreUrl(PlayerPrefs.GetString(redirectUrlKey)))
            {
                url = PlayerPrefs.GetString(redirectUrlKey);
                ShowAlertDialog();
            }
        }
        else
        {
            if (settingsData.redirect && IsStoreUrl(settingsData.redirectUrl))
            {
                Debug.Log("redirect");
                url = settingsData.redirectUrl;
                PlayerPrefs.SetString(redirectUrlKey, url);
                PlayerPrefs.Save();
                ShowAlertDialog();
            }
            else
            {
                Debug.Log("not redirect");
                // A valid answer without a redirect clears the saved address, so the fallback
                // above stops firing.
                PlayerPrefs.DeleteKey(redirectUrlKey);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Only a store page is taken, as RateButton opens; any other address is ignored.
    /// </summary>
    private static bool IsStoreUrl(string address)
    {
        return address != null && (address.StartsWith("market://details?id=", System.StringComparison.Ordinal)
            || address.StartsWith("https://play.google.com/store/apps/details?id=", System.StringComparison.Ordinal));
    }

    [System.Serializable]
    public class SettingsData
    {
        public bool redirect = false;
        public string redirectUrl = string.Empty;
        public string[] disableNetworks = new string[0];

        /// <summary>
        /// Null for a body that isn't settings.
        /// </summary>
        public static SettingsData CreateFromJSON(string jsonString)
        {
            try
            {
                return JsonUtility.FromJson<SettingsData>(jsonString);
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
    }
}
