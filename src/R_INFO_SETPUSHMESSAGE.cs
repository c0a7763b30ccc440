/// <summary>
/// SETPUSHMESSAGE (4080): nISSUCCESS 1 = done, nSETVALUE the value asked for, szRESULTMSG why it
/// was refused.
/// </summary>
public class R_INFO_SETPUSHMESSAGE
{
    public int nISSUCCESS;
    public int nSETVALUE;
    public string szRESULTMSG;

    public R_INFO_SETPUSHMESSAGE(ByteBuffer[] bBuffer)
    {
        nISSUCCESS = PKMAKER.get_Long(bBuffer);
        nSETVALUE = PKMAKER.get_Long(bBuffer);
        szRESULTMSG = PKMAKER.get_String(bBuffer);
    }
}
