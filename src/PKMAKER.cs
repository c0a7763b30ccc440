/// <summary>
/// Packet body reader/writer. Ints ("Long" as in the server's C headers) are 4 bytes little-endian,
/// bytes one byte, strings an int16 byte count and UTF-8 bytes. Readers take the packet's
/// ByteBuffer[] (the body is in [0]) and read it in order; writers append to one ByteBuffer.
/// No UnityEngine: the stand-in server links this file.
/// </summary>
public static class PKMAKER
{
    public static int get_Long(ByteBuffer[] bBuffer)
    {
        byte[] b = bBuffer[0].get(4);
        return b[0] | (b[1] << 8) | (b[2] << 16) | (b[3] << 24);
    }

    public static int get_Byte(ByteBuffer[] bBuffer)
    {
        return bBuffer[0].get(1)[0];
    }

    public static string get_String(ByteBuffer[] bBuffer)
    {
        byte[] b = bBuffer[0].get(2);
        int len = b[0] | (b[1] << 8);
        return System.Text.Encoding.UTF8.GetString(bBuffer[0].get(len));
    }

    public static void make_Long(ByteBuffer stream, int value)
    {
        byte[] b = { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        stream.put(b, 0, 4);
    }

    public static void make_Byte(ByteBuffer stream, int value)
    {
        byte[] b = { (byte)value };
        stream.put(b, 0, 1);
    }

    public static void make_String(ByteBuffer stream, string value)
    {
        byte[] s = System.Text.Encoding.UTF8.GetBytes(value == null ? string.Empty : value);
        byte[] b = { (byte)s.Length, (byte)(s.Length >> 8) };
        stream.put(b, 0, 2);
        stream.put(s, 0, s.Length);
    }
}
