using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the example's host on fresh PlayerPrefs kept in a file of the test's own.</summary>
public static class Play
{
    public static string NewPrefsFile() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    public static string Start(string prefsPath = null)
    {
        prefsPath = prefsPath ?? NewPrefsFile();
        // A new start of the application: the game's statics start over too (SavingData keeps its snapshot in one,
        // IOTime the play time read from the prefs).
        typeof(SavingData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(IOTime).GetField("totalTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0d);
        Host.Start(prefsPath);
        return prefsPath;
    }

    public static string Scene => SceneManager.GetActiveScene().name;
}
