using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Logging that verbose debugging can silence, and parsing of Facebook's values.
/// </summary>
public static class UtilScript
{
    /// <summary>
    /// Logged only while GameConstants.VERBOSE_DEBUGGING is on.
    /// </summary>
    public static void Log(string message)
    {
        if (GameConstants.VERBOSE_DEBUGGING)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    /// <summary>
    /// Facebook gives birthdays as MM/dd/yyyy, or MM/dd when the user hides the year; that and any
    /// text that can't be read give null.
    /// </summary>
    public static DateTime? ParseFBDate(string date)
    {
        DateTime parsed;
        if (DateTime.TryParseExact(date, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
        {
            return parsed;
        }
        return null;
    }
}
