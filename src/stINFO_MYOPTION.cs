/// <summary>
/// The player's account options (login and my-page answers): whether the phone number is confirmed.
/// </summary>
public class stINFO_MYOPTION
{
    public int nISCONFIRMPHONENUM;

    public void set(ByteBuffer[] bBuffer)
    {
        nISCONFIRMPHONENUM = PKMAKER.get_Long(bBuffer);
    }
}
