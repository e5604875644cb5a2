/*
 * Asks the player for a name and a spawn level, which a rewarded video ad can raise, then reports
 * both through a callback. AskForName must run first: it stores the level and callback, shows the
 * panel and offers the ad button only while a rewarded video is loaded. Enter then hands back the
 * typed name and the current level and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseNamePanel : MonoBehaviour
{
    public Text Name;
    public Text YouWillSpawnAt;
    public GameObject PaidAdButton;
    public Text PaidAdText;

    private Action<string, int> callback;

    private int level;
    private int paidAdBonus = 2;

    public void Enter()
    {
        InvokeCallback(Name.text, level);
        gameObject.SetActive(false);
    }

    private void InvokeCallback(string name, int level)
    {
        if (callback != null)
        {
            callback(name, level);
        }
    }

    public void AskForName(Action<string, int> callback, int level)
    {
        this.level = level;
        gameObject.SetActive(true);
        this.callback = callback;
        PaidAdButton.SetActive(AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO));
        UpdateTexts();
    }

    public void OnPaidAdClicked()
    {
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        // The bonus applies as soon as show is called. With level 5 the texts go from 5 and 7 to 7
        // and 9, and hiding the button limits it to once per AskForName.
        level += paidAdBonus;
        UpdateTexts();
        PaidAdButton.SetActive(false);
    }

    private void UpdateTexts()
    {
        PaidAdText.text = string.Format(I18n.Get("watch_ad_to_spawn_at", (level + paidAdBonus).ToString()));
        YouWillSpawnAt.text = string.Format(I18n.Get("you_will_spawn_at", level.ToString()));
    }
}
