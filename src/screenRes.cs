/*
 * Serializable record of a width, height, texture and two flags.
 */
using System;
using UnityEngine;

[Serializable]
public class screenRes
{
    public int width;
    public int height;
    public Texture2D tex;
    public bool supported;
    public bool fullscreen;

    public screenRes()
    {
        // Each new instance starts with fullscreen set to true.
        fullscreen = true;
    }
}
