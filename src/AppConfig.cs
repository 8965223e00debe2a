// The settings read from server_pdk.txt.
public class AppConfig
{
    public static bool isTest = false;
    public static int version = 1;
    public static string key;
    public static string host;
    public static int port;
    public static string url;
    public static string hide;
    public static string urlandroid;
    public static string urlios;
    /// <summary>
    /// The only field here with a non-null start value; the other strings stay null until assigned.
    /// </summary>
    public static string activityurl = string.Empty;
}
