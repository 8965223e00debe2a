/*
 * Builds the timestamp and token pieces for a server request, and converts between strings and
 * UTF-8 bytes.
 */
using System.Text;
using System;

public class ServerTool
{
    public delegate void DoConnectResult();


    public static void GetToken(out byte[] seq, out byte[] token, out byte[] tokenLength)
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        Int64 time = (long)(DateTime.UtcNow - startTime).TotalMilliseconds;
        // Milliseconds since the Unix epoch exceed int range, so the cast keeps only the low 32
        // bits. The same value seeds AppConfig.key, which this call sets as a side effect.
        seq = Util.toLH((int)time);  //时间戳
        AppConfig.key = Util.CreatMd5((int)time);  //key
        token = System.Text.Encoding.UTF8.GetBytes(AppConfig.key);
        tokenLength = Util.toLH(token.Length);  //长度
    }

    public static byte[] GetUTF8(string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }

    public static String GetUTF8(byte[] by)
    {
        return Encoding.UTF8.GetString(by);
    }
}
