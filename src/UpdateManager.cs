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
        var randValue = Random.Range(10000, 100000);
        var www = new WWW("http://settings-host.example/tanksonline-settings.json?" + randValue);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("error: " + www.error);

            if (PlayerPrefs.HasKey(redirectUrlKey))
            {
                url = PlayerPrefs.GetString(redirectUrlKey);
                ShowAlertDialog();
            }
        }
        else
        {
            var json = www.text;
            var settingsData = SetingsData.CreateFromJSON(json);

            if (settingsData.redirect)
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
                PlayerPrefs.DeleteKey(redirectUrlKey);
                PlayerPrefs.Save();
            }
        }
    }

    [System.Serializable]
    public class SetingsData
    {
        public bool redirect = false;
        public string redirectUrl = string.Empty;
        public string[] disableNetworks = new string[0];

        public static SetingsData CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<SetingsData>(jsonString);
        }
    }
}
