// Stand-in for the MobileNative device plug-in (the phone's share sheet and loading spinner): it
// shows nothing and records what was asked.
using System.Collections.Generic;

public static class MobileNative
{
    /// <summary>The text of every ShareScreenshot call, in order (for tests).</summary>
    public static readonly List<string> SharedScreenshots = new List<string>();

    /// <summary>Whether the loading spinner would be on screen (for tests).</summary>
    public static bool LoadingShown { get; private set; }

    public static void ShareScreenshot(string text)
    {
        SharedScreenshots.Add(text);
    }

    public static void ShowLoading()
    {
        LoadingShown = true;
    }

    public static void HideLoading()
    {
        LoadingShown = false;
    }
}
