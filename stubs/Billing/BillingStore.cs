// Stand-in for the platform's in-app billing plug-in (the app store's side of real-money purchases):
// only the members the game calls.
using System;
using System.Collections.Generic;

/// <summary>
/// Prices come from Prices (product id to price text); a product missing there gets no answer. While
/// HoldPrices is set, price answers wait for ReleasePrices. A purchase is paid only when its product
/// is in PaidProducts.
/// </summary>
public static class BillingStore
{
    public static Dictionary<string, string> Prices = new Dictionary<string, string>();
    public static bool HoldPrices;
    public static List<string> PaidProducts = new List<string>();

    static List<Action> heldAnswers = new List<Action>();

    public static void RequestPrice(string productId, Action<string> answer)
    {
        Action reply = () =>
        {
            string price;
            if (Prices.TryGetValue(productId, out price))
            {
                answer(price);
            }
        };
        if (HoldPrices)
        {
            heldAnswers.Add(reply);
        }
        else
        {
            reply();
        }
    }

    public static void ReleasePrices()
    {
        List<Action> held = heldAnswers;
        heldAnswers = new List<Action>();
        held.ForEach(reply => reply());
    }

    public static void Purchase(string productId, Action<bool> done)
    {
        done(PaidProducts.Contains(productId));
    }

    public static void Reset()
    {
        Prices.Clear();
        PaidProducts.Clear();
        HoldPrices = false;
        heldAnswers.Clear();
    }
}
