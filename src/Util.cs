/*
 * Byte and text helpers for the wire format. Ints become 4 bytes in BitConverter's order, low byte
 * first on little-endian machines, and are read back low byte first. Buffers are joined by
 * copying, MD5 gives lowercase hex, and the display helpers format gold and levels.
 */
using System;
using System.Text;

// Byte helpers (little-endian) and texts.
public class Util
{
    public static byte[] toLH(int n)
    {
        return BitConverter.GetBytes(n);
    }

    public static byte[] collectTwoBytes(byte[] a, byte[] b)
    {
        // Always a new array, a then b; nested calls copy everything built so far at each step.
        byte[] c = new byte[a.Length + b.Length];
        Array.Copy(a, c, a.Length);
        Array.Copy(b, 0, c, a.Length, b.Length);
        return c;
    }

    public static byte[] getPartOfBytes(byte[] data, int start, int length)
    {
        byte[] part = new byte[length];
        Array.Copy(data, start, part, 0, length);
        return part;
    }

    /// <summary>Low byte first; LoginToMain reads its 2-byte port through this too.</summary>
    public static int lBytesToInt(byte[] b)
    {
        int n = 0;
        // Starts at the last byte, so b[0] ends up lowest: {0x90, 0x1F} gives 0x1F90 = 8080. One
        // to four bytes fit an int.
        for (int i = b.Length - 1; i >= 0; i--) n = (n << 8) | b[i];
        return n;
    }

    public static short lBytesToShort(byte[] b)
    {
        // Reads only the first two bytes, in machine order.
        return BitConverter.ToInt16(b, 0);
    }

    public static short byteToShort(byte[] b)
    {
        return lBytesToShort(b);
    }

    public static string byteToString(byte[] b)
    {
        return BitConverter.ToString(b);
    }

    public static string CreatMd5(long n)
    {
        return MD5(n.ToString());
    }

    public static string CreatMd5(string str)
    {
        return MD5(str);
    }

    public static string MD5(string str)
    {
        byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
        // 32 lowercase hex characters, with BitConverter's dashes removed.
        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
    }

    public static string GetGoldStr(string gold)
    {
        long n = long.Parse(gold);
        // Whole units only, truncated: 123456 gives "12万" and 250000000 gives "2亿". Below 10000
        // the text is returned as given, and text that is not a number throws.
        return n >= 100000000 ? n / 100000000 + "亿" : n >= 10000 ? n / 10000 + "万" : gold;
    }

    public static string getLevelString(int exp)
    {
        // 100 experience points per level, starting at Lv1: 0 to 99 is Lv1, and 250 is Lv3.
        return "Lv" + (exp / 100 + 1);
    }

    public static byte[] FloatToByte(float[] samples)
    {
        byte[] b = new byte[samples.Length * 4];
        Buffer.BlockCopy(samples, 0, b, 0, b.Length);
        return b;
    }

    public static float[] byteToFloat(byte[] b)
    {
        // Four bytes per float, in machine order; a trailing part of fewer than 4 bytes is
        // dropped.
        float[] samples = new float[b.Length / 4];
        Buffer.BlockCopy(b, 0, samples, 0, samples.Length * 4);
        return samples;
    }
}
