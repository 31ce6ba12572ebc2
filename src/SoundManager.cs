using UnityEngine;

/// <summary>
/// Owns the game's sounds. ExplicitUnload is called before a native screen (offerwall, video,
/// Facebook, Twitter) opens, to free their memory; the scripts here load no sounds, so it only logs.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    void Awake()
    {
        instance = this;
    }

    public void ExplicitUnload()
    {
        UtilScript.Log("[SoundManager] Unloading sounds");
    }
}
