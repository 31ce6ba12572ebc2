// Stand-in for the analytics and messaging service SDK: its analytics calls, recorded for tests.
using System.Collections.Generic;
public static class FLIPAnalytics
{
    public static int Commits;
    /// <summary>Each SpentCurrency call: amounts spent, totals left, item name.</summary>
    public static List<(FLIPCurrencyValues spent, FLIPCurrencyValues total, string item)> Spent =
        new List<(FLIPCurrencyValues spent, FLIPCurrencyValues total, string item)>();

    public static void Reset()
    {
        Commits = 0;
        Spent.Clear();
    }

    public static void Commit()
    {
        Commits++;
    }

    public static void SpentCurrency(FLIPCurrencyValues spent, FLIPCurrencyValues total, string item)
    {
        Spent.Add((spent, total, item));
    }
}
