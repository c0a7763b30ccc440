/// <summary>
/// Reports an app-store transaction for the server to check and credit, sent under
/// INFO_SAVETRANSACTION (no reply but CONNECTEDEND): ID, password (szSID), language, store kind
/// (StoreAppleIAP.TRANSACTION_APPLE) and the transaction id.
/// </summary>
public class S_INFO_SAVETRANSACTION
{
    public string szID;
    public string szSID;
    public int nLANG;
    public int nTYPE;
    public string szTRANSACTIONID;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, nTYPE);
        PKMAKER.make_String(stream, szTRANSACTIONID);
        GameSocket.WritePacket((int)IK.INFO_SAVETRANSACTION, stream.array(), stream._nAddPos);
    }
}
