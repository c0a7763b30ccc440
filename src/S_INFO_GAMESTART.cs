using System.Collections.Generic;

/// <summary>
/// Starts a mission round with the codes of the picked play items. The server spends a heart and
/// the items' price and answers R_INFO_GAMESTART, or REQERR when no heart or too few coins are left.
/// </summary>
public class S_INFO_GAMESTART
{
    public string szID;
    public string szSID;
    public int nLANG;
    public List<string> lITEMCODE = new List<string>();

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, lITEMCODE.Count);
        for (int i = 0; i < lITEMCODE.Count; i++)
        {
            PKMAKER.make_String(stream, lITEMCODE[i]);
        }
        GameSocket.WritePacket((int)IK.INFO_GAMESTART, stream.array(), stream._nAddPos);
    }
}
