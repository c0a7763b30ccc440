/// <summary>
/// The result of the mission round the server started (its game index): the score and the seconds
/// played and paused. The server answers R_INFO_GAMERESULT.
/// </summary>
public class S_INFO_GAMERESULT
{
    public string szID;
    public string szSID;
    public int nLANG;
    public int nGAMEIDX_H;
    public int nGAMEIDX_L;
    public int nGAMESCORE;
    public int nPLAYTIME;
    public int nPAUSETIME;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, nGAMEIDX_H);
        PKMAKER.make_Long(stream, nGAMEIDX_L);
        PKMAKER.make_Long(stream, nGAMESCORE);
        PKMAKER.make_Long(stream, nPLAYTIME);
        PKMAKER.make_Long(stream, nPAUSETIME);
        GameSocket.WritePacket((int)IK.INFO_GAMERESULT, stream.array(), stream._nAddPos);
    }
}
