/*
 * Singleton wrapper over PlayerPrefs for level progress, hints, language and sound settings. Every
 * setter writes its key and calls PlayerPrefs.Save right away, so each change is flushed
 * immediately. Getters fall back to defaults when a key was never written.
 */
using UnityEngine;

public sealed class PrefsUtils
{
    private const string DefaultLevel = "level11";

    private PrefsUtils() { }

    private static readonly PrefsUtils instance = new PrefsUtils();
    public static PrefsUtils Instance { get { return instance; } }

    public string CurrentLevel
    {
        get
        {
            return PlayerPrefs.GetString("currentLevel", DefaultLevel);
        }
        set
        {
            PlayerPrefs.SetString("currentLevel", value);
            PlayerPrefs.Save();
        }
    }

    public string LastUnlocked
    {
        get
        {
            return PlayerPrefs.GetString("lastUnlocked", DefaultLevel);
        }
        set
        {
            PlayerPrefs.SetString("lastUnlocked", value);
            PlayerPrefs.Save();
        }
    }

    public int HintsLeft
    {
        get
        {
            return PlayerPrefs.GetInt("hintsLeft", 1);
        }
        set
        {
            PlayerPrefs.SetInt("hintsLeft", value);
            PlayerPrefs.Save();
        }
    }

    public string Language
    {
        get
        {
            return PlayerPrefs.GetString("language", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("language", value);
            PlayerPrefs.Save();
        }
    }

    public bool Sound
    {
        get
        {
            // Stored as an int because PlayerPrefs has no bool type. A missing key reads as 1, so
            // sound is on by default, and any stored value other than 1 reads as off.
            return PlayerPrefs.GetInt("sound", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("sound", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
