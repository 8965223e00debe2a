/*
 * Keeps the login id, token and sound settings in option.txt as six lines in a fixed order, and
 * appends timestamped lines to debug.txt. ReadFileOption fills these fields and AudioManage's
 * settings from the file, and every save rewrites all six lines from the current values.
 */
using System;
using System.IO;
using UnityEngine;

// The saved login and sound settings, one value a line in option.txt, and a debug log, under
// Application.persistentDataPath.
public class FileIO
{
    /// <summary>
    /// The text "null", not a null reference, until a login or the file sets them.
    /// </summary>
    public static string usID = "null";
    public static string Token = "null";

    static string OptionPath { get { return Path.Combine(Application.persistentDataPath, "option.txt"); } }

    public static void ReadFileOption()
    {
        // With no file the defaults stay; a file with fewer than six lines throws at the first
        // missing index.
        if (!File.Exists(OptionPath)) return;
        string[] lines = File.ReadAllLines(OptionPath);
        usID = lines[0];
        Token = lines[1];
        // Parsed with the current culture, the same culture SaveVolume writes with.
        AudioManage.audioVolume1 = float.Parse(lines[2]);
        AudioManage.audioVolume2 = float.Parse(lines[3]);
        AudioManage.isShortcut1 = bool.Parse(lines[4]);
        AudioManage.isShortcut2 = bool.Parse(lines[5]);
    }

    public static void SaveLogin(string id, string token)
    {
        usID = id;
        Token = token;
        // The whole file is rewritten, so saving the login also writes the current sound settings.
        SaveVolume();
    }

    public static void SaveVolume()
    {
        File.WriteAllLines(OptionPath, new string[] { usID, Token, AudioManage.audioVolume1.ToString(), AudioManage.audioVolume2.ToString(), AudioManage.isShortcut1.ToString(), AudioManage.isShortcut2.ToString() });
    }

    public static void Debug_Write(string str)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "debug.txt"), DateTime.Now + " " + str + Environment.NewLine);
    }
}
