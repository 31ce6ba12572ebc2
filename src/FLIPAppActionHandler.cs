/*
 * Turns action strings from FLIP pull messages into game effects. The handler subscribes in Start
 * and maps method names to handlers. MessageAction splits each string at its first colon into a
 * method and a parameter, reports success at once unless the method reports later, and runs the
 * matching handler. Handlers credit coins or a named consumable, start an in-app purchase, open
 * the SessionM portal, or wipe stored data and quit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FLIPAppActionHandler : MonoBehaviour 
{
    delegate void HandleActionDelegate(string val);

    Dictionary<string, HandleActionDelegate> handlers;

    /// <summary>
    /// Methods listed here are not reported in MessageAction; inapp reports through its purchase
    /// callback instead.
    /// </summary>
    static List<string> DelayedReportingActions = new List<string>() {
        "inapp"
    };
    public static List<string> ActionsThatBlockAds = new List<string>() {
        "inapp",
        "inapp_notrack",
        "sessionm"
    };

    static FLIPAppActionHandler s_Instance;
    void Awake()
    {
        if (s_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        s_Instance = this;
    }

    void Start()
    {
        FLIPCallbacks.MessageAction += MessageAction;

        handlers = new Dictionary<string, HandleActionDelegate>();
        handlers["coins"] = HandleCoins;
        handlers["consumable"] = HandleConsumable;
        handlers["inapp"] = HandleIAP;
        handlers["inapp_notrack"] = HandleIAPNoTrack;
        handlers["sessionm"] = HandleSessionM;
        handlers["clear"] = HandleClear;
    }

    void OnDestroy()
    {
        FLIPCallbacks.MessageAction -= MessageAction;
    }

    void MessageAction(string action)
    {
        UtilScript.Log("Pull message action: " + action);
        if (string.IsNullOrEmpty(action))
        {
            return;
        }

        string method = string.Empty;
        string param = string.Empty;

        // Example: "consumable:Coins,5" gives method "consumable" and param "Coins,5". "coins:"
        // leaves param empty, since nothing follows the colon. "clear" has no colon and is all
        // method.
        int seperatorIndex = action.IndexOf(':');
        if (seperatorIndex < 0)
        {
            method = action;
        }
        else
        {
            method = action.Substring(0, seperatorIndex);
            if (seperatorIndex < action.Length - 1)
            {
                param = action.Substring(seperatorIndex + 1);
            }
        }

        // Reporting comes before the handler lookup, so an unknown method is still reported as a
        // success.
        if (!DelayedReportingActions.Contains(method))
        {
            FLIPUnityBinding.ReportMessageActionOutcome(true);
        }

        UtilScript.Log("Pull message action, parsed out method " + method);
        HandleActionDelegate handleAction = null;
        if (handlers.TryGetValue(method, out handleAction))
        {
            UtilScript.LogError("Pull message action,  call method with param: " + param);
            handleAction(param);
        }
        else
        {
            Debug.LogError("Pull message action, parded out method " + method + ", found no handler for it");
        }
    }

    private void HandleCoins(string val)
    {
        int amount;
        // Non-numeric text credits nothing; a negative number goes to AddItemCount unchanged.
        if (int.TryParse(val, out amount))
        {
            InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins,
                amount, InventoryManager.TransactionType.Earned);
        }
    }

    private void HandleConsumable(string val)
    {
        // Needs exactly "Type,amount", such as "Coins,25". A different token count, an unknown
        // type or a non-numeric amount returns with no change.
        string[] tokens = val.Split(new[] { ',' });
        if (tokens.Length != 2)
        {
            return;
        }

        InventoryManager.ComsumableType type;
        if (!EnumUtil.TryParse<InventoryManager.ComsumableType>(tokens[0], out type))
        {
            return;
        }

        int amount;
        if (!int.TryParse(tokens[1], out amount))
        {
            return;
        }

        InventoryManager.instance.AddItemCount(type, amount, InventoryManager.TransactionType.Earned);
    }

    private void HandleIAP(string productId)
    {
        LoadingScript.GetInstance.continueLoading = true;
        UtilScript.Log("FLIPAppActionHandler:  handle IAP pull message for product id: " + productId);
        IAPPanel.instance.ShowAndStartPurchase(productId, (bool success) =>
        {
            FLIPUnityBinding.ReportMessageActionOutcome(success);
        });
    }

    private void HandleIAPNoTrack(string productId)
    {
        LoadingScript.GetInstance.continueLoading = true;
        // No callback is passed, so nothing more is reported; this method was already reported as
        // a success while parsing.
        IAPPanel.instance.ShowAndStartPurchase(productId, null);
    }

    private void HandleSessionM(string notUsed)
    {
        LoadingScript.GetInstance.continueLoading = true;
        StartCoroutine(HandleSessionMInternal());
    }

    private IEnumerator HandleSessionMInternal()
    {
        // Waits frame by frame until SessionMHandler.Instance exists, then opens the portal once.
        while (SessionMHandler.Instance == null)
        {
            yield return null;
        }

        SessionMHandler.Instance.ShowPortal();
    }

    private void HandleClear(string nothing)
    {
        // Analytics state and every stored pref are wiped before Quit, so the next launch starts
        // without saved values.
        FLIPAnalyticsBinding.ClearApp();
        KeychainPrefs.DeleteAll();
        Application.Quit();
    }
}
