using System;
using UnityEngine;

/// <summary>
/// Tells observers each time a watched object becomes active or inactive in the hierarchy; it sits
/// on the watched object, added by the first AddObserver.
/// </summary>
public class PanelActiveUtil : MonoBehaviour
{
    event Action<bool> observers;

    public static void AddObserver(GameObject watched, Action<bool> observer)
    {
        PanelActiveUtil util = watched.GetComponent<PanelActiveUtil>();
        if (util == null)
        {
            util = watched.AddComponent<PanelActiveUtil>();
        }
        util.observers += observer;
    }

    public static void RemoveObserver(GameObject watched, Action<bool> observer)
    {
        PanelActiveUtil util = watched.GetComponent<PanelActiveUtil>();
        if (util != null)
        {
            util.observers -= observer;
        }
    }

    void OnEnable()
    {
        if (observers != null)
        {
            observers(true);
        }
    }

    void OnDisable()
    {
        if (observers != null)
        {
            observers(false);
        }
    }
}
