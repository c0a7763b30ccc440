/// <summary>
/// The player's hearts (gPTBuffer.GameHeartInfo): one is spent on each mission round and one comes
/// back each iChargeResetTime seconds up to iMaxGameCount. iChargeTime is the seconds left until the
/// next one.
/// </summary>
public class HEART_INFO
{
    public int iCurGameCount;
    public int iMaxGameCount;
    public int iChargeTime;
    public int iChargeResetTime;
}
