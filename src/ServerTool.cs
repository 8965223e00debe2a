using System.Text;
using System;

public class ServerTool
{
    public delegate void DoConnectResult();


    public static void GetInfo1(out byte[] c3, out byte[] c5, out byte[] c4)
    {
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        string a = (long)(DateTime.UtcNow - startTime).TotalMilliseconds + string.Empty;

        string v = a;
        Int64 o = Int64.Parse(v);
        c3 = Util.toLH((int)o);  //时间戳
        AppConfig.key = Util.CreatMd5((int)o);  //key
        c5 = System.Text.Encoding.UTF8.GetBytes(AppConfig.key);
        c4 = Util.toLH(c5.Length);  //长度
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
