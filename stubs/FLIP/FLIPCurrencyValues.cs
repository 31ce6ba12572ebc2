// Stand-in for the analytics and messaging service SDK: an amount per currency index.
using System.Collections.Generic;
public class FLIPCurrencyValues
{
    Dictionary<int, int> amounts = new Dictionary<int, int>();

    public int AmountAtIndex(int index)
    {
        int amount;
        amounts.TryGetValue(index, out amount);
        return amount;
    }

    public void SetAmount(int index, int amount)
    {
        amounts[index] = amount;
    }
}
