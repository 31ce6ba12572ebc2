/*
 * Keeps the most recently awakened handler as the static Instance and passes portal requests on to
 * SessionM.ShowPortal.
 */
using UnityEngine;

/// <summary>
/// Opens SessionM's rewards portal.
/// </summary>
public class SessionMHandler : MonoBehaviour
{
    static SessionMHandler s_Instance;
    public static SessionMHandler Instance
    {
        get
        {
            // Null until some handler's Awake runs.
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }

    public void ShowPortal()
    {
        SessionM.ShowPortal();
    }
}
