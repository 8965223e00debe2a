/*
 * Sends messages to Unity's Debug.Log only when AppConfig.isTest is true; the tagged form puts two
 * spaces between tag and message.
 */
using UnityEngine;

public class LogUtils
{
    public LogUtils()
    {
    }

    public static void debug(string msg)
    {
        if (AppConfig.isTest)
        {
            Debug.Log(msg);
        }
    }

    public static void debug(string tag, string msg)
    {
        if (AppConfig.isTest)
        {
            Debug.Log(tag + "  " + msg);
        }
    }
}
