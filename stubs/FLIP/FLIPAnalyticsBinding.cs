// Stand-in for the analytics and messaging service SDK: the analytics binding calls, each
// recorded (the last value) for tests.
public static class FLIPAnalyticsBinding
{
    public static bool Cleared;
    public static FLIPCurrencyValues Purchased;
    public static FLIPCurrencyValues TotalCurrency;
    public static string Gender;
    public static int? Age;

    public static void Reset()
    {
        Cleared = false;
        Purchased = null;
        TotalCurrency = null;
        Gender = null;
        Age = null;
    }

    public static void ClearApp()
    {
        Cleared = true;
    }

    public static void CurrencyPurchased(FLIPCurrencyValues values)
    {
        Purchased = values;
    }

    public static void SetTotalCurrency(FLIPCurrencyValues values)
    {
        TotalCurrency = values;
    }

    public static void SetGender(string gender)
    {
        Gender = gender;
    }

    public static void SetAge(int age)
    {
        Age = age;
    }
}
