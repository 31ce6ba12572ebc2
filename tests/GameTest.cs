using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's scene for a test: a fresh install (its own prefs folder) on the first start, the
/// same folder on a restart, and everything ended and reset afterwards.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string DefaultSettingsURL = FetchSettings.SettingsURL;
    // An explicit static constructor takes the default before any test can change the URL.
    static GameTest() { }
    string prefsFolder;

    protected void Start(string platform = "Google", int frames = 40)
    {
        if (prefsFolder == null)
        {
            prefsFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            EngineHost.PrefsFolder = prefsFolder;
        }
        Scene.Build(platform);
        EngineHost.Frames(frames);
    }

    /// <summary>A new process: the run ends and the stand-ins' events lose their handlers.</summary>
    protected void Restart(string platform = "Google", int frames = 40)
    {
        EngineHost.End();
        DropEventHandlers();
        Start(platform, frames);
    }

    static void DropEventHandlers()
    {
        foreach (Type type in typeof(GameCircle).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly) field.SetValue(null, null);
            }
        }
    }

    protected static T Find<T>(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    /// <summary>A tap or a plug-in callback, as the host sends it: the message, then one second of frames.</summary>
    protected static void Send(string objectName, string message, object argument = null)
    {
        GameObject.Find(objectName).SendMessage(message, argument);
        EngineHost.Seconds(1f);
    }

    /// <summary>Points the remote settings at a JSON document of the test's and fetches it.</summary>
    protected static void UseSettings(string json)
    {
        string file = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(file, json);
        FetchSettings.SettingsURL = new Uri(file).AbsoluteUri;
        FetchSettings.GetInstance.Fetch();
        EngineHost.Frames(2);
    }

    public virtual void Dispose()
    {
        EngineHost.End();
        EngineHost.Errors.Clear();
        FetchSettings.SettingsURL = DefaultSettingsURL;
        StatsTracking.Committed.Clear();
        DropEventHandlers();
        if (Directory.Exists(prefsFolder)) Directory.Delete(prefsFolder, true);
    }
}
