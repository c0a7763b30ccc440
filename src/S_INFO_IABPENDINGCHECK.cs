using System.Collections.Generic;

/// <summary>
/// Hands the server the Google order ids bought but not yet consumed, sent under
/// INFO_IABPENDINGCHECK: ID, password (szSID), language, game code and the order ids (count, ids).
/// </summary>
public class S_INFO_IABPENDINGCHECK
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szGAMECODE;
    public List<string> lORDERID;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_Long(stream, lORDERID.Count);
        for (int i = 0; i < lORDERID.Count; i++)
        {
            PKMAKER.make_String(stream, lORDERID[i]);
        }
        GameSocket.WritePacket((int)IK.INFO_IABPENDINGCHECK, stream.array(), stream._nAddPos);
    }
}
