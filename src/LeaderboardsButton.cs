/*
 * Hides its button whenever the manager cannot show leaderboards, checking every frame and when
 * its panel becomes active, and opens the leaderboards on click.
 */
using UnityEngine;

public class LeaderboardsButton : MonoBehaviour
{
    void Start()
    {
        PanelActiveUtil.AddObserver(gameObject, OnPanelActiveChanged);
    }

    void OnDestroy()
    {
        PanelActiveUtil.RemoveObserver(gameObject, OnPanelActiveChanged);
    }

    void OnClick()
    {
        GamingServicesManager.instance.ShowLeaderboards();
    }

    void OnPanelActiveChanged(bool isActive)
    {
        if (isActive)
        {
            HideIfNeeded();
        }
    }

    void HideIfNeeded()
    {
        if (!GamingServicesManager.instance.CanShowLeaderboards)
        {
            if (gameObject.active)
            {
                // Once hidden it stays hidden, since Update stops on an inactive object and
                // nothing here reactivates it.
                NGUITools.SetActive(gameObject, false);
            }
        }
    }


    void Update()
    {
        HideIfNeeded();
    }
}
