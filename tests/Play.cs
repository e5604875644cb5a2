using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

// The engine stand-in is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the program as example/ does: its scenes, its commands, its screen.
/// </summary>
public static class Play
{
    private static SettingsServer server;

    /// <summary>A new run: the given language, the SDK stand-ins reset, fresh stored settings unless kept.</summary>
    public static void Start(string lang = "en_US.UTF-8", bool keepPrefs = false, string serve = "online")
    {
        var prefs = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        if (!keepPrefs)
        {
            File.Delete(prefs);
        }
        Environment.SetEnvironmentVariable("LANG", lang);
        Serve(serve);
        Appodeal.Reset();
        AppodealInitialization.Flags = 131;
        TuneSDK.Tune.Sessions = 0;
        GoogleAnalytics.instance.Events.Clear();
        if (PlatformDialog.Open != null)
        {
            PlatformDialog.Submit();
        }
        UnityEngine.Random.InitState(7);
        Host.Start();
        Do("move 0 0", "look 0 0");
    }

    /// <summary>Serves a folder of stubs/settings-server, or an empty one for "no answer".</summary>
    public static void Serve(string folder)
    {
        if (server == null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new SettingsServer(port, null);
            server.Start();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        }
        server.Folder = Path.Combine(AppContext.BaseDirectory, folder ?? "none");
    }

    /// <summary>Straight to the arena, as ConnectingLogic loads it.</summary>
    public static void Game(string lang = "en_US.UTF-8")
    {
        Start(lang);
        Engine.LoadScene("game");
        Engine.Frame();
    }

    public static TankController Spawn(string name = "Ann")
    {
        Do("type " + name, "click OK");
        return Player;
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Host.Command(command);
        }
    }

    public static string Screen => Host.Screen();

    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    public static TankController Player => All<UserInput>().Single().GetComponent<TankController>();

    public static TankController[] Bots => All<AIManager>().Select(a => a.GetComponent<TankController>()).ToArray();

    /// <summary>Takes a shape from the pool to the given place, by itself.</summary>
    public static SimpleMob Shape(Vector3 at, MobType.Types type = MobType.Types.Rectangle)
    {
        var shape = (SimpleMob)UnityEngine.Object.FindObjectsOfType<MobFactory>().Single().CreateMob(type);
        shape.transform.position = at;
        return shape;
    }

    /// <summary>Takes every other tank, shape and bullet out of the arena, so a test sees only what it places.</summary>
    public static void Clear(params Component[] keep)
    {
        foreach (var body in All<Health>().Where(b => !keep.Any(k => k.gameObject == b.gameObject)))
        {
            body.gameObject.SetActive(false);
        }
    }

    public static void NoErrors() => Assert.Empty(Engine.Errors);
}
