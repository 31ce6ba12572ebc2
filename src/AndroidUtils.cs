using UnityEngine;

/// <summary>
/// Android device helpers.
/// </summary>
public static class AndroidUtils {
	/// <summary>
	/// The device's unique id, as the engine reports it.
	/// </summary>
	public static string GetUDID() {
		return SystemInfo.deviceUniqueIdentifier;
	}
}
