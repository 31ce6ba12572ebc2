using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's remote settings: one JSON document fetched from SettingsURL when the object wakes,
/// and again on each Fetch. Until a fetch has finished every read gives its default.
/// </summary>
public class FetchSettings : MonoBehaviour
{
    /// <summary>
    /// Where the settings come from; by default the file that ships in Resources.
    /// </summary>
    public static string SettingsURL = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Settings.json")).AbsoluteUri;

    /// <summary>
    /// Raised each time a fetch has replaced the settings.
    /// </summary>
    public static event Action SettingsChangedEvent;

    static FetchSettings instance;

    JObject settings = new JObject();

    /// <summary>
    /// Creates the "FetchSettings" object on first use, and again if the old one was destroyed.
    /// </summary>
    public static FetchSettings GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("FetchSettings").AddComponent<FetchSettings>();
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Fetch();
    }

    /// <summary>
    /// Downloads the settings again; when they arrive they replace the current ones. A failed
    /// download or a document that does not parse keeps the current ones.
    /// </summary>
    public void Fetch()
    {
        StartCoroutine(FetchRoutine());
    }

    IEnumerator FetchRoutine()
    {
        WWW www = new WWW(SettingsURL);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            UtilScript.LogError("FetchSettings: could not fetch " + SettingsURL + ": " + www.error);
            yield break;
        }

        try
        {
            settings = JObject.Parse(www.text);
        }
        catch (JsonReaderException e)
        {
            UtilScript.LogError("FetchSettings: bad settings from " + SettingsURL + ": " + e.Message);
            yield break;
        }

        UtilScript.Log("FetchSettings: settings fetched from " + SettingsURL);
        if (SettingsChangedEvent != null)
        {
            SettingsChangedEvent();
        }
    }

    /// <summary>
    /// The value at the path of object keys, e.g. ("InterstitialSettings", "enabled"), nested objects
    /// and arrays as Plain gives them. A missing path, or a value that can't convert to T, gives the default.
    /// </summary>
    public T GetSetting<T>(T defaultValue, params string[] path)
    {
        JToken token = settings;
        foreach (string key in path)
        {
            JObject obj = token as JObject;
            token = obj == null ? null : obj[key];
        }

        if (token == null)
        {
            return defaultValue;
        }

        object plain = Plain(token);
        if (plain is T)
        {
            return (T)plain;
        }

        try
        {
            return token.ToObject<T>();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is JsonException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// A nested object as Dictionary&lt;string, object&gt;, a nested array as List&lt;object&gt; and a
    /// plain value as itself, as the game's callers expect of the settings parser.
    /// </summary>
    static object Plain(JToken token)
    {
        if (token is JObject)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (JProperty property in ((JObject)token).Properties())
            {
                dict[property.Name] = Plain(property.Value);
            }
            return dict;
        }
        if (token is JArray)
        {
            return ((JArray)token).Select(Plain).ToList();
        }
        return token is JValue ? ((JValue)token).Value : token;
    }

    /// <summary>
    /// The array at the path, as for GetSetting.
    /// </summary>
    public List<T> GetListSetting<T>(List<T> defaultValue, params string[] path)
    {
        return GetSetting<List<T>>(defaultValue, path);
    }
}
