// Stand-in for the native dialog plug-in (PlatformDialog): the dialog stays open until the host
// clicks its button, which runs the submit action.
using System;
using UnityEngine;

public static class PlatformDialog
{
    public enum Type
    {
        SubmitOnly
    }

    private static string submitLabel = "OK";
    private static Action onSubmit;

    /// <summary>The open dialog as the player sees it, or null.</summary>
    public static string Open { get; private set; }
    public static string ButtonLabel => Open == null ? null : submitLabel;

    public static void SetButtonLabel(string submit, string cancel) => submitLabel = submit;

    public static void Show(string title, string message, Type type, Action onSubmit)
    {
        PlatformDialog.onSubmit = onSubmit;
        Open = title + " " + message.Replace("\n", " ");
        Engine.Print("Dialog: " + Open + " [" + submitLabel + "]");
    }

    /// <summary>The host clicks the dialog's button.</summary>
    public static void Submit()
    {
        var action = onSubmit;
        Open = null;
        onSubmit = null;
        action?.Invoke();
    }
}
