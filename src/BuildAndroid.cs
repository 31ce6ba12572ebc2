/*
 * Reads the device manufacturer and model from android.os.Build once, on first use of the class;
 * on other platforms nothing is read and both start null.
 */
using System;
using UnityEngine;

public class BuildAndroid
{
    public static string MODEL { get; set; }
    public static string MANUFACTURER { get; set; }

    static BuildAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        AndroidJavaClass localBuildClass = new AndroidJavaClass("android.os.Build");
        MANUFACTURER = localBuildClass.GetStatic<String>("MANUFACTURER");
        MODEL = localBuildClass.GetStatic<String>("MODEL");
    }
}
