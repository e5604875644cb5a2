using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the editor does for a scene: makes objects and prefabs and fills the inspector's fields.
/// </summary>
public static class Build
{
    public static GameObject Object(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A prefab asset with its own tag, for PoolsManager.</summary>
    public static GameObject Prefab(string name, string tag = "Untagged", bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        Engine.MakeAsset(go);
        go.tag = tag;
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Slider Slider(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Slider>();
    }

    /// <summary>A button whose click is a persistent call, as the inspector keeps it.</summary>
    public static Button Button(string name, Transform parent, string label, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        if (label != null)
        {
            Text(name + "Label", button.transform, label);
        }
        if (onClick != null)
        {
            UnityEventTools.AddPersistentListener(button.onClick, onClick);
        }
        return button;
    }

    /// <summary>Sets a private [SerializeField] field.</summary>
    public static void Field(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static GameObject Camera()
    {
        var camera = Object("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }
}
