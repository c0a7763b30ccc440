/// <summary>
/// What a store page sells or what pays for it: nothing (real money), hearts, cash, coins.
/// </summary>
public enum SHOP_ITEM
{
    eNONE,
    eHEART,
    eCASH,
    eCOIN,
}
