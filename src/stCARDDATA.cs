/// <summary>
/// One player's FCARDDATA of the reconnect packet (GAMESTATEDATA 1585): card count and the five
/// card slots, each one byte, as in the result's PlayerResult.
/// </summary>
public class stCARDDATA
{
    public int nCARDCNT;
    public int[] nCARD;

    public stCARDDATA()
    {
        nCARD = new int[5];
    }

    public void set(ByteBuffer[] bBuffer)
    {
        nCARDCNT = PKMAKER.get_Byte(bBuffer);
        for (int i = 0; i < nCARD.Length; i++)
        {
            nCARD[i] = PKMAKER.get_Byte(bBuffer);
        }
    }

    public void clear()
    {
        nCARDCNT = 0;
        System.Array.Clear(nCARD, 0, nCARD.Length);
    }
}
