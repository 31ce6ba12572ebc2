// Stand-in for the analytics and messaging service SDK: its currency indexes.
public enum FLIPCurrencyType
{
    Common,
    Rare
}
