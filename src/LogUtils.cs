using UnityEngine;

/// <summary>
/// Debug log output, written only when AppConfig.isTest is set.
/// </summary>
public class LogUtils
{
    public LogUtils()
    {
    }

    public static void debug(string paramString)
    {
        if (AppConfig.isTest)
        {
            Debug.Log(paramString);
        }
    }

    /// <summary>
    /// Joins the two strings with two spaces between them.
    /// </summary>
    public static void debug(string paramString1, string paramString2)
    {
        if (AppConfig.isTest)
        {
            Debug.Log(paramString1 + "  " + paramString2);
        }
    }
}
