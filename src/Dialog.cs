using System;
using UnityEngine;

/// <summary>
/// The game's message box: a title, a message and either an Ok button or Yes and No buttons. Taps
/// arrive as the messages OkClicked, YesClicked and NoClicked. Each button has a close-first flag:
/// when set, the dialog closes before the button's callback runs; when not set, the callback runs
/// and the dialog then closes, unless the callback showed a new dialog.
/// </summary>
public class Dialog : MonoBehaviour
{
    public static Dialog Instance;

    public UILabel titleLabel;
    public UILabel messageLabel;
    public UILabel okLabel;
    public UILabel yesLabel;
    public UILabel noLabel;

    Action onOk;
    Action onYes;
    Action onNo;
    bool okClosesFirst;
    bool yesClosesFirst;
    bool noClosesFirst;

    /// <summary>
    /// Counts the dialogs shown, so a tap can tell whether its callback showed a new one.
    /// </summary>
    int shownCount;

    public bool IsShowing { get; private set; }

    void Awake()
    {
        Instance = this;
        ObjectBroker.Register<Dialog>(this);
        Dismiss();
    }

    public void ShowOk(string title, string message, string button, Action onOk, bool closeFirst = false)
    {
        this.onOk = onOk;
        okClosesFirst = closeFirst;
        Show(title, message);
        okLabel.text = button;
        NGUITools.SetActive(yesLabel.gameObject, false);
        NGUITools.SetActive(noLabel.gameObject, false);
    }

    public void ShowYesNo(string title, string message, string yes, string no, Action onYes, Action onNo = null,
        bool yesClosesFirst = false, bool noClosesFirst = false)
    {
        this.onYes = onYes;
        this.onNo = onNo;
        this.yesClosesFirst = yesClosesFirst;
        this.noClosesFirst = noClosesFirst;
        Show(title, message);
        yesLabel.text = yes;
        noLabel.text = no;
        NGUITools.SetActive(okLabel.gameObject, false);
    }

    /// <summary>
    /// Closes the dialog without running a callback.
    /// </summary>
    public void Dismiss()
    {
        NGUITools.SetActiveChildren(gameObject, false, false);
        IsShowing = false;
    }

    void Show(string title, string message)
    {
        ++shownCount;
        IsShowing = true;
        NGUITools.SetActiveChildren(gameObject, true, false);
        titleLabel.text = title;
        messageLabel.text = message;
    }

    void OkClicked()
    {
        Press(onOk, okClosesFirst);
    }

    void YesClicked()
    {
        Press(onYes, yesClosesFirst);
    }

    void NoClicked()
    {
        Press(onNo, noClosesFirst);
    }

    void Press(Action callback, bool closeFirst)
    {
        int shownBefore = shownCount;
        if (closeFirst)
        {
            Dismiss();
        }
        if (callback != null)
        {
            callback();
        }
        if (!closeFirst && shownCount == shownBefore)
        {
            Dismiss();
        }
    }
}
