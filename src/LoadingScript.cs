using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen: shows the next tip and runs the pull message before it closes. Setting
/// continueLoading lets it close without waiting for the message.
/// </summary>
public class LoadingScript : MonoBehaviour
{
    static LoadingScript s_Instance;
    public static LoadingScript GetInstance
    {
        get
        {
            return s_Instance;
        }
    }

    public bool continueLoading;
    public UILabel tipLabel;

    void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        tipLabel.text = TipsManager.GetNextTip();
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        if (FLIPHandler.Instance.CanRunPullMessaging())
        {
            bool pullFinished = false;
            StartCoroutine(RunPullMessaging(() => pullFinished = true));
            while (!pullFinished && !continueLoading)
            {
                yield return null;
            }
        }
        gameObject.SetActive(false);
    }

    IEnumerator RunPullMessaging(System.Action finished)
    {
        yield return StartCoroutine(FLIPHandler.Instance.RunPullMessaging());
        finished();
    }
}
