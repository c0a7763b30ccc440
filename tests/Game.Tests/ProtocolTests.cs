/*
 * Round-trips card-room packets through GameSocket over loopback. Each S_ packet is sent, and
 * Capture reads its 8-byte header (id, then body length) and its body from the accepted socket.
 * The matching R_ class then parses that body. The settlement part parses a buffer built by hand
 * with PKMAKER and needs no socket.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void CardRoomPacketsAreReadBackAsWritten()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // connect.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Assert.True(GameSocket.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        // Connect has already completed, so the pending connection is queued and AcceptSocket
        // returns it without a separate thread.
        using (Socket peer = listener.AcceptSocket())
        {
            S_EMOTICONSEND emoticon = new S_EMOTICONSEND();
            emoticon.szID = "Alice";
            emoticon.nEINDEX = 7;
            emoticon.send();
            R_EMOTICONSEND emoticonRead = new R_EMOTICONSEND(Capture(peer, 1551));
            Assert.Equal("Alice", emoticonRead.szID);
            Assert.Equal(7, emoticonRead.nEINDEX);

            S_KICKOUT kick = new S_KICKOUT();
            foreach (string nick in new[] { "Bob", "Carol" })
            {
                stUSERIDLIST unit = new stUSERIDLIST();
                unit.szSZID = nick;
                kick.lUID.Add(unit);
            }
            kick.nITEMSEQ = 12;
            kick.nITEMCODE = 34;
            kick.send();
            // The kick-out body is a count, each name, then the item sequence and code. All
            // readers advance the same buffer, so these reads must stay in this order.
            ByteBuffer[] b = Capture(peer, 1547);
            Assert.Equal(2, PKMAKER.get_Long(b));
            // Each R_KICKOUT consumes exactly one name from the shared buffer. Building it twice
            // therefore yields the first name, then the second.
            Assert.Equal("Bob", new R_KICKOUT(b).szID);         // each name as the kicked-out notice carries it
            Assert.Equal("Carol", new R_KICKOUT(b).szID);
            Assert.Equal(12, PKMAKER.get_Long(b));
            Assert.Equal(34, PKMAKER.get_Long(b));

            S_CARDINFO card = new S_CARDINFO();
            card.szUSERID = "Bob";
            card.nSTEP = 2;
            foreach (int bits in new[] { 0x21, 0x35 })
            {
                stCARDINFO unit = new stCARDINFO();
                unit.nBITDATA = bits;
                card.lCARD.Add(unit);
            }
            card.send();
            R_CARDINFO cardRead = new R_CARDINFO(Capture(peer, 1550));
            Assert.Equal("Bob", cardRead.szUSERID);
            Assert.Equal(2, cardRead.nSTEP);
            Assert.Equal(new[] { 0x21, 0x35 }, cardRead.lCARD.ConvertAll(c => c.nBITDATA));
        }
        // The socket is closed and the listener stopped before the offline part, which touches no
        // network.
        GameSocket.End();
        listener.Stop();

        // The settlement as the server writes it: state, SUN id, the game mode as an int, one player.
        ByteBuffer[] result = { new ByteBuffer() };
        // R_RESULTINFO reads fields in exactly this order. A missing or extra field shifts
        // everything after it, yet only the mode, money and final value are asserted.
        PKMAKER.make_Long(result[0], 0);
        PKMAKER.make_String(result[0], "SUN1");
        PKMAKER.make_Long(result[0], 2);
        PKMAKER.make_Long(result[0], 1);
        PKMAKER.make_Byte(result[0], 0);
        PKMAKER.make_Long(result[0], 1500);
        PKMAKER.make_Long(result[0], 7);
        foreach (int bits in new[] { 5, 0x21, 0x35, 0x12, 0x44, 0x08 })
        {
            PKMAKER.make_Byte(result[0], bits);
        }
        PKMAKER.make_Long(result[0], 90);
        R_RESULTINFO resultRead = new R_RESULTINFO(result);
        Assert.Equal(2, resultRead.nSPECIALGAME);
        Assert.Equal(1500, Assert.Single(resultRead.lRESULT).nMONEY);
        Assert.Equal(90, resultRead.lRESULT[0].nFTIME);
    }

    /// <summary>The body of the next packet the game wrote to the peer, checked to have that id.</summary>
    private static ByteBuffer[] Capture(Socket peer, int id)
    {
        // The first 8 bytes hold two longs, the packet id and the body length. Both are read
        // through the same buffer.
        ByteBuffer[] b = { new ByteBuffer() };
        b[0].put(ReadExact(peer, 8), 0, 8);
        Assert.Equal(id, PKMAKER.get_Long(b));
        int len = PKMAKER.get_Long(b);
        // The buffer is cleared before the body goes in, so the caller's first read starts at the
        // body and not at the header.
        b[0].clear();
        b[0].put(ReadExact(peer, len), 0, len);
        return b;
    }

    private static byte[] ReadExact(Socket peer, int n)
    {
        byte[] data = new byte[n];
        // Receive may return fewer bytes than asked, so the loop keeps reading until n bytes have
        // arrived.
        for (int got = 0; got < n; )
        {
            int r = peer.Receive(data, got, n - got, SocketFlags.None);
            // A result of 0 means the peer closed. The assert fails the test instead of looping
            // forever.
            Assert.True(r > 0);
            got += r;
        }
        return data;
    }
}
