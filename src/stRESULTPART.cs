/// <summary>
/// One PlayerResult of the settlement packet (RESULTINFO 1528): state (0 winner, 1 loser, 2 dead,
/// 3 folded, 4 auto-folded), money, hand, card count, five cards and the accumulated game time.
/// </summary>
public class stRESULTPART
{
    public int nSTATE;
    public int nMONEY;
    public int nMAKEJOKBO;
    public int nCARDCNT;
    public int[] nCARD;
    public int nFTIME;

    public stRESULTPART()
    {
        nCARD = new int[5];
    }

    public void set(ByteBuffer[] bBuffer)
    {
        nSTATE      = PKMAKER.get_Byte(bBuffer);
        nMONEY      = PKMAKER.get_Long(bBuffer);
        nMAKEJOKBO  = PKMAKER.get_Long(bBuffer);
        nCARDCNT    = PKMAKER.get_Byte(bBuffer);
        for (int i = 0; i < nCARD.Length; i++)
        {
            nCARD[i] = PKMAKER.get_Byte(bBuffer);
        }
        nFTIME      = PKMAKER.get_Long(bBuffer);
    }

    public void clear()
    {
        nSTATE = 0;
        nMONEY = 0;
        nMAKEJOKBO = 0;
        nCARDCNT = 0;
        System.Array.Clear(nCARD, 0, nCARD.Length);
        nFTIME = 0;
    }
}
