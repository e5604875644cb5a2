/*
 * Builds the opening scene when the engine loads it by name: a camera, a canvas holding the
 * connection panel with its status text and retry button, two standalone objects for startup
 * services, and a logo whose sprite depends on the language. Host registers Load under
 * "connecting" and loads it first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first scene: the connection check, the update notice, ads and session tracking.
/// </summary>
public static class ConnectingScene
{
    public static void Load()
    {
        Build.Camera();
        var canvas = Build.Ui("Canvas");
        var connecting = Build.Ui("Connecting", canvas.transform);
        var logic = connecting.AddComponent<ConnectingLogic>();
        connecting.AddComponent<UpdateManager>();
        logic.Status = Build.Text("Status", connecting.transform);
        // Build.Button adds a child label only when the label text isn't null, so "Retry" gets
        // one.
        logic.RetryButton = Build.Button("RetryButton", connecting.transform, "Retry", logic.OnRetryClick).gameObject;

        Build.Object("Appodeal").AddComponent<AppodealInitialization>();
        Build.Object("Tune").AddComponent<TuneScript>();

        var logo = Build.Object("Logo");
        logo.AddComponent<SpriteRenderer>();
        // One entry per language code.
        logo.AddComponent<LocalizeSprite>().sprites = new List<LocalizeSprite.SpriteData>
        {
            new LocalizeSprite.SpriteData { lang = "en", sprite = new Sprite("logo_en") },
            new LocalizeSprite.SpriteData { lang = "ru", sprite = new Sprite("logo_ru") },
            new LocalizeSprite.SpriteData { lang = "de", sprite = new Sprite("logo_de") },
        };
    }
}
