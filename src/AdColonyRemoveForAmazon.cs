/*
 * Destroys its own GameObject as soon as it wakes on the Amazon platform.
 */
using UnityEngine;

public class AdColonyRemoveForAmazon : MonoBehaviour
{
    void Awake()
    {
        if (GamePlatform.app_platform == GameConstants.PLATFORM_AMAZON)
        {
            Destroy(gameObject);
            return;
        }
    }
}
