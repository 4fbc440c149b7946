/// <summary>
/// Plain mutable holder of seven public amounts, all starting at zero; only ItemGoldValue is a
/// long, the rest are ints.
/// </summary>
public class RsNetZoneOpenPayInfo
{
    public int GoldValue = 0;
    public int CashValue = 0;
    public int HeartValue = 0;
    public long ItemGoldValue = 0;
    public int ItemCashValue = 0;
    public int ItemHeartValue = 0;
    public int PassCashValue = 0;
}
