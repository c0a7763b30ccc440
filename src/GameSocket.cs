using System.Net.Sockets;

/// <summary>
/// The connection to the game server (all static). A packet on the wire: int32 id, int32 body length,
/// body (little-endian). One connection per request: Connect, the server pushes CONNECTED, the client
/// writes one request, the server answers, sends CONNECTEDEND and closes.
/// </summary>
public static class GameSocket
{
    const int HEADER_SIZE = 8;
    const int WAIT_MS = 1000;                   // GetPacket waits up to 1 s for the server

    /// <summary>
    /// True from Connect until End(), or until the server has closed and every packet was taken.
    /// </summary>
    public static bool isActive;
    public static float timer;                  // the socket processes' poll throttle
    public static int counter;                  // polls made
    public static bool m_bdisMessage;           // a "disconnected" notice is pending
    public static bool m_bfailMsg;             // a "connection failed" notice is pending

    private static Socket m_socket;
    private static bool m_bClosed;              // the server has closed its side
    private static ByteBuffer m_recv = new ByteBuffer();
    private static byte[] m_chunk = new byte[4096];

    public static bool Connect(string ip, int port)
    {
        End();
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            socket.NoDelay = true;
            socket.Connect(ip, port);
        }
        catch (System.Exception)
        {
            socket.Close();
            return false;
        }
        m_socket = socket;
        m_bClosed = false;
        m_recv.clear();
        isActive = true;
        return true;
    }

    public static void End()
    {
        if (m_socket != null)
        {
            m_socket.Close();
            m_socket = null;
        }
        m_recv.clear();
        isActive = false;
    }

    /// <summary>
    /// Takes the next whole packet: iData[0] = id, iData[1] = body length, the body into buf[0].
    /// False when none came within 1 s (or the connection is gone).
    /// </summary>
    public static bool GetPacket(int[] iData, ByteBuffer[] buf)
    {
        long deadline = System.Environment.TickCount64 + WAIT_MS;
        while (!HasWholePacket() && !m_bClosed)
        {
            int left = (int)(deadline - System.Environment.TickCount64);
            if (left <= 0 || !Receive(left))
            {
                break;
            }
        }
        if (!HasWholePacket())
        {
            if (m_bClosed)
            {
                End();
            }
            return false;
        }
        ByteBuffer[] recv = { m_recv };
        iData[0] = PKMAKER.get_Long(recv);
        iData[1] = PKMAKER.get_Long(recv);
        buf[0].clear();
        buf[0].put(m_recv.get(iData[1]), 0, iData[1]);
        CompactReceived();
        return true;
    }

    public static void WritePacket(int id, byte[] data, int len)
    {
        ByteBuffer packet = new ByteBuffer();
        PKMAKER.make_Long(packet, id);
        PKMAKER.make_Long(packet, len);
        packet.put(data, 0, len);
        try
        {
            m_socket.Send(packet.array(), 0, packet._nAddPos, SocketFlags.None);
        }
        catch (SocketException)
        {
            // The server has already closed this connection.
            m_bClosed = true;
        }
    }

    private static bool HasWholePacket()
    {
        int have = m_recv._nAddPos - m_recv._nGetPos;
        if (have < HEADER_SIZE)
        {
            return false;
        }
        byte[] a = m_recv.array();
        int p = m_recv._nGetPos + 4;
        int len = a[p] | (a[p + 1] << 8) | (a[p + 2] << 16) | (a[p + 3] << 24);
        return have >= HEADER_SIZE + len;
    }

    /// <summary>
    /// Waits up to the given time for bytes; false on time-out. A closed or broken connection sets m_bClosed.
    /// </summary>
    private static bool Receive(int ms)
    {
        try
        {
            if (!m_socket.Poll(ms * 1000, SelectMode.SelectRead))
            {
                return false;
            }
            int n = m_socket.Receive(m_chunk);
            if (n == 0)
            {
                m_bClosed = true;
                return false;
            }
            m_recv.put(m_chunk, 0, n);
            return true;
        }
        catch (SocketException)
        {
            m_bClosed = true;
            return false;
        }
    }

    /// <summary>
    /// Moves the bytes not yet taken to the front of the receive buffer.
    /// </summary>
    private static void CompactReceived()
    {
        int rest = m_recv._nAddPos - m_recv._nGetPos;
        byte[] tail = m_recv.get(rest);
        m_recv.clear();
        m_recv.put(tail, 0, rest);
    }
}
