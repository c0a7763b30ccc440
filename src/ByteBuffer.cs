/// <summary>
/// A growing byte buffer with a write position (_nAddPos, the bytes written) and a read position
/// (_nGetPos). PKMAKER writes and reads packet bodies through it. No UnityEngine: the stand-in server
/// links this file.
/// </summary>
public class ByteBuffer
{
    private byte[] m_data;
    public int _nAddPos;
    public int _nGetPos;

    public ByteBuffer()
    {
        m_data = new byte[256];
        _nAddPos = 0;
        _nGetPos = 0;
    }

    /// <summary>
    /// The backing array; only its first _nAddPos bytes are written.
    /// </summary>
    public byte[] array()
    {
        return m_data;
    }

    /// <summary>
    /// Empties the buffer for reuse (both positions back to 0).
    /// </summary>
    public void clear()
    {
        _nAddPos = 0;
        _nGetPos = 0;
    }

    public void put(byte[] src, int offset, int len)
    {
        if (_nAddPos + len > m_data.Length)
        {
            byte[] bigger = new byte[System.Math.Max(m_data.Length * 2, _nAddPos + len)];
            System.Array.Copy(m_data, bigger, _nAddPos);
            m_data = bigger;
        }
        System.Array.Copy(src, offset, m_data, _nAddPos, len);
        _nAddPos += len;
    }

    /// <summary>
    /// Takes the next len bytes.
    /// </summary>
    public byte[] get(int len)
    {
        byte[] dst = new byte[len];
        System.Array.Copy(m_data, _nGetPos, dst, 0, len);
        _nGetPos += len;
        return dst;
    }
}
