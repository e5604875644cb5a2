/*
 * Gates entry to the game scene on a reachability check. Start and the retry button both run
 * TryToConnect, which hides the button and starts a coroutine. The coroutine waits two seconds,
 * fetches a status text and reports whether it contains "online". On success the "game" scene
 * loads; on failure the message and retry button return.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ConnectingLogic : MonoBehaviour
{
    public Text Status;
    public GameObject RetryButton;

    private void Start()
    {
        TryToConnect();
    }

    private IEnumerator checkInternetConnection(Action<bool> action)
    {
        yield return new WaitForSeconds(2f);
        // The random query number makes each request URL differ, likely to avoid a cached answer.
        WWW www = new WWW("http://status.example/online.txt?" + Random.Range(10000, 100000));
        yield return www;
        // A request error counts as offline; otherwise only the word "online" in the body counts
        // as connected.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(www.text.IndexOf("online", StringComparison.InvariantCulture) >= 0);
        }
    }

    public void OnRetryClick()
    {
        TryToConnect();
    }

    private void TryToConnect()
    {
        // The button is hidden while a check runs, so only one retry can be started at a time.
        RetryButton.SetActive(false);
        Status.text = "Connecting...";
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                SceneManager.LoadScene("game");
            }
            else
            {
                Status.text = "Check your internet connection and try again";
                RetryButton.SetActive(true);
            }
        }));
    }
}
