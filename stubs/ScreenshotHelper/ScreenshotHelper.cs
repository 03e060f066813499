// Stands in for SwanDEV's Screenshot Helper (not available here): a capture is a blank texture of the screen's size, handed to the callback.
using System;
using UnityEngine;

public static class ScreenshotHelper
{
    public enum RenderMode
    {
        OnRenderImage,
        OnUpdateRender
    }

    private static RenderMode renderMode = RenderMode.OnUpdateRender;
    private static Texture2D currentTexture;

    /// <summary>1 (off), 2, 4 or 8: kept, there is no picture to smooth.</summary>
    public static int AntiAliasingLevel { get; set; } = 4;

    public static void SetRenderMode(RenderMode mode)
    {
        renderMode = mode;
    }

    public static void iClear(bool clearCallback = true, bool clearTextures = true)
    {
        if (clearTextures)
        {
            currentTexture = null;
        }
    }

    public static void iCaptureScreen(Action<Texture2D> onCapturedCallback = null)
    {
        capture(Screen.width, Screen.height, onCapturedCallback);
    }

    public static void iCaptureWithCamera(Camera camera, Action<Texture2D> onCapturedCallback = null, int width = 0, int height = 0)
    {
        capture(width > 0 ? width : Screen.width, height > 0 ? height : Screen.height, onCapturedCallback);
    }

    private static void capture(int width, int height, Action<Texture2D> onCapturedCallback)
    {
        currentTexture = new Texture2D(width, height);
        onCapturedCallback?.Invoke(currentTexture);
    }
}
