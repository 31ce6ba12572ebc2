using UnityEngine;

/// <summary>
/// The Facebook connect screen that SocialManager holds a field for; nothing calls it.
/// </summary>
public class FBConnectScreen : MonoBehaviour
{
}
