using System;
using UnityEngine;

[Serializable]
public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Sound setting held in memory, shared by all code: loadSound overwrites it from PlayerPrefs,
    /// and saveSound writes it back.
    /// </summary>
    public static int isSound = 1;

    public static void loadSound()
    {
        isSound = PlayerPrefs.GetInt("sound", 1);
    }

    public static int loadFullScreen()
    {
        // Returns 1 when no fullscreen value has been stored yet.
        return PlayerPrefs.GetInt("fullscreen", 1);
    }

    public static void saveFullScreen(int screen)
    {
        PlayerPrefs.SetInt("fullscreen", screen);
    }

    public static void saveSound()
    {
        PlayerPrefs.SetInt("sound", isSound);
    }

    public static void saveResolution(
        int x,
        int y
    )
    {
        // Width and height are kept under separate keys; each loader returns 0 for a key never
        // stored.
        PlayerPrefs.SetInt("resolutionx", x);
        PlayerPrefs.SetInt("resolutiony", y);
    }

    public static int loadResolutionX()
    {
        return PlayerPrefs.GetInt("resolutionx", 0);
    }

    public static int loadResolutionY()
    {
        return PlayerPrefs.GetInt("resolutiony", 0);
    }

    public virtual void Main() { }
}
