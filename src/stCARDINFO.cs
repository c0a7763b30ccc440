/// <summary>
/// One FINDIANCARDINFO of the card-check packet (CARDINFO 1550): a card as one byte of bit data.
/// </summary>
public class stCARDINFO
{
    public int nBITDATA;

    public void set(ByteBuffer[] bBuffer)
    {
        nBITDATA = PKMAKER.get_Byte(bBuffer);
    }

    public void get(ByteBuffer stream)
    {
        PKMAKER.make_Byte(stream, nBITDATA);
    }

    public void clear()
    {
        nBITDATA = 0;
    }
}
