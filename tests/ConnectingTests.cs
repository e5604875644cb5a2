/*
 * Tests choose what the settings host answers through Play.Start's serve argument or Play.Serve: a
 * folder name, a folder written by Folder, or null, which the first test shows ends in the
 * connection-failure message. They then check the scene, the status text or update dialog, the ad
 * types and networks loaded, Tune sessions and the analytics events.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The "connecting" scene, against the settings-host stand-in.
/// </summary>
public class ConnectingTests
{
    [Fact]
    public void ConnectsOrOffersRetry()
    {
        Play.Start(serve: null);
        Assert.Contains("text Connecting/Status: Connecting...", Play.Screen);
        Play.Do("wait 3");
        Assert.Equal("connecting", Engine.SceneName);
        Assert.Contains("text Connecting/Status: Check your internet connection and try again", Play.Screen);
        // A folder that answers but whose online.txt holds "maintenance" keeps the app on
        // connecting. Retry hides its button, and the button comes back 3 s later.
        var folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "maintenance")).FullName;
        File.WriteAllText(Path.Combine(folder, "online.txt"), "maintenance");
        Play.Serve(folder);
        Play.Do("click Retry");
        Assert.DoesNotContain("button RetryButton", Play.Screen);
        Play.Do("wait 3");
        Assert.Contains("button RetryButton [Retry]", Play.Screen);
        // Only the online folder lets Retry move on to the game scene.
        Play.Serve("online");
        Play.Do("click Retry", "wait 3");
        Assert.Equal("game", Engine.SceneName);
        Play.NoErrors();
    }

    [Fact]
    public void UpdateNoticeOpensTheStoredUrl()
    {
        Play.Start(serve: "redirect");
        Assert.Contains("dialog: Good news! New update available! Download NOW!. [OK]", Play.Screen);
        Play.Do("wait 3");
        Assert.Equal("connecting", Engine.SceneName);
        Play.Do("click OK");
        Assert.Contains("OpenURL: market://details?id=com.example.tanks.v2", Engine.Printed);
        Assert.Null(PlatformDialog.Open);

        // With no answer, the stored update address still raises the dialog.
        Play.Start(keepPrefs: true, serve: null);
        Assert.NotNull(PlatformDialog.Open);

        // An online answer without a redirect removes the stored address, so a later run with no
        // answer shows nothing.
        Play.Start(keepPrefs: true, serve: "online");
        Assert.Null(PlatformDialog.Open);
        Assert.False(PlayerPrefs.HasKey("redirectUrl"));
        Play.Start(keepPrefs: true, serve: null);
        Assert.Null(PlatformDialog.Open);

        // A redirect to another https address is neither shown nor stored.
        Play.Start(serve: Folder("elsewhere", "{\"redirect\": true, \"redirectUrl\": \"https://elsewhere.example/\"}", null));
        Assert.Null(PlatformDialog.Open);
        Assert.False(PlayerPrefs.HasKey("redirectUrl"));
    }

    [Fact]
    public void AnAnswerThatIsNotSettingsCountsAsNone()
    {
        Play.Start(serve: "redirect");
        // Broken settings JSON and an empty ad file count as no answer. The redirect stored by the
        // first run still shows, and 131 ad types load, the same as with no server.
        Play.Start(keepPrefs: true, serve: Folder("malformed", "{\"redirect\": fal", ""));
        Assert.NotNull(PlatformDialog.Open);
        Assert.Equal(131, Appodeal.LoadedTypes);
        Play.NoErrors();
    }

    /// <summary>A folder for the settings host, online, with the given settings and ad settings (null: none).</summary>
    private static string Folder(string name, string settings, string ads)
    {
        // File.WriteAllText replaces any files left by an earlier call with the same name, but a
        // null ads argument leaves an older ad file where it is.
        var folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, name)).FullName;
        File.WriteAllText(Path.Combine(folder, "online.txt"), "online");
        File.WriteAllText(Path.Combine(folder, "tanksonline-settings.json"), settings);
        if (ads != null)
        {
            File.WriteAllText(Path.Combine(folder, "tanksonline-ads.json"), ads);
        }
        return folder;
    }

    [Theory]
    [InlineData("online", 129, "example-network")]
    [InlineData("noads", 0, null)]
    [InlineData(null, 131, null)]
    public void AdSettingsDecideTheAdTypesAndNetworks(string folder, int types, string leftOut)
    {
        Play.Start(serve: folder);
        Assert.Equal(types, Appodeal.LoadedTypes);
        // Only the online folder disables a network, and noads loads no ad types at all.
        Assert.Equal(leftOut == null ? new string[0] : new[] { leftOut }, Appodeal.DisabledNetworks);
    }

    [Fact]
    public void FullscreenAdShowsWhenTheNamePanelOpens()
    {
        Play.Start();
        Play.Do("wait 3");
        // After 3 s the name panel is open, and the full-screen ad is shown with types 129 through
        // the Android bridge.
        Assert.Contains("Appodeal: show ad types 129", Engine.Printed);
        Assert.Contains("Android: com.example.tanks.CustomApplication.showAd()", Engine.Printed);
    }

    [Fact]
    public void TuneCountsASessionAtStartAndAtEachReturn()
    {
        Play.Start();
        Assert.Equal(1, TuneSDK.Tune.Sessions);
        // Pausing alone adds nothing; each resume adds a session, both on connecting and in the
        // game.
        Play.Do("pause");
        Assert.Equal(1, TuneSDK.Tune.Sessions);
        Play.Do("resume");
        Assert.Equal(2, TuneSDK.Tune.Sessions);
        Play.Do("wait 3", "type Ann", "click OK", "pause", "resume");
        Assert.Equal(3, TuneSDK.Tune.Sessions);
    }

    [Fact]
    public void EveryAnalyticsEventArrives()
    {
        Play.Start();
        Play.Do("wait 3", "type Ann", "click OK");
        var tank = Play.Player;
        Play.Clear(tank);
        Play.Do("wait 5", "click Menu", "click Share Via", "click Rate");
        tank.Level.Score = 800;
        Play.Do("click TwinTank");
        tank.Health.ApplyDamage(10000);
        // The list must match exactly and in order, so any extra, missing or reordered event fails
        // the test.
        Assert.Equal(new[] { "Connecting/connecting", "createPlayer/Ann", "Ping/ping", "menu/share", "Button/Share", "Rate/Rate", "TankUpgradeClass/Twin", "playerDied/died" },
            GoogleAnalytics.instance.Events);
        Play.NoErrors();
    }
}
