/*
 * Holds the mutable static platform name, which starts at the Google value.
 */
using UnityEngine;

public class GamePlatform : MonoBehaviour {
    public static string app_platform = GameConstants.PLATFORM_GOOGLE;
    public const string playhaven_app = "";
    public const string playhaven_secret = "";


}
