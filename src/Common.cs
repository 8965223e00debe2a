/*
 * Static helpers for the card client. They keep card lists and int arrays in descending order,
 * turn a card count into a type number, map server seats to screen seats and format second-based
 * timestamps. They also return fixed chat phrases by id and pull fields out of flat JSON-like
 * replies by hand. The methods share no state with each other; only GetLocalPos reads outside
 * state, MSystem.SelfPos, which must be set before seats are mapped. The two parsers return
 * through ref parameters and leave a parameter untouched when its key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Common
{
    public Common()
    {
    }
    /// <summary>
    /// Moves each of the last appendedCount cards left past any neighbour with a lower count, so a
    /// sorted-descending list stays sorted after appendedCount cards were appended. It returns
    /// untouched when the list is null, appendedCount is below 1, or the list does not hold more
    /// than appendedCount cards.
    /// </summary>
    public static void setOrder(ref List<Card> list, int appendedCount)
    {
        if (list == null || appendedCount < 1 || list.Count < 2 || list.Count <= appendedCount)
        {
            return;
        }
        // Appended cards are handled left to right, so each one is inserted into a prefix that
        // already holds the earlier ones, as in one pass of insertion sort; the test is strict, so
        // a card equal to its left neighbour stays behind it.
        for (int i = 0; i < appendedCount; i++)
        {
            // Item i starts at index Count-(appendedCount-i). With Count 5 and appendedCount 2 that
            // is index 3, then index 4.
            for (int j = list.Count - (appendedCount - i); j > 0 && list[j].count > list[j - 1].count; j--)
            {
                // Worked example: counts [9,5,3,7,4] with appendedCount 2 move the 7 up to index
                // 1, then the 4 up to index 3, giving [9,7,5,4,3].
                Card card = list[j];
                list[j] = list[j - 1];
                list[j - 1] = card;
            }
        }
    }
    /// <summary>
    /// Counts 0 to 51 fall into groups of four that share one result, starting at 3; counts above
    /// 51 give count minus 36, so 52 gives 16 and 53 gives 17.
    /// </summary>
    public static int GetTypeOfCard(int count)
    {
        if (count > 51)
        {
            return count - 36;
        }
        // The cast truncates, so 0 to 3 give 3, 4 to 7 give 4 and 51 gives 3 + (int)12.76 = 15;
        // the added 0.01 only nudges the float before truncation.
        return 3 + (int)((count / 4f) + 0.01f);
    }
    /// <summary>
    /// Sorts in place into descending order: for each slot, any later larger value is swapped into
    /// it, so after pass i slot i holds the largest remaining value; [2,5,3] becomes [5,2,3] then
    /// [5,3,2]. Equal values are never swapped, and arrays of length 0 or 1 skip the loops.
    /// </summary>
    public static void sortIntArray(ref int[] playCards)
    {
        int exchange = 0;
        for (int i = 0; i < playCards.Length - 1; i++)
        {
            for (int k = i + 1; k < playCards.Length; k++)
            {
                if (playCards[k] > playCards[i])
                {
                    exchange = playCards[k];
                    playCards[k] = playCards[i];
                    playCards[i] = exchange;
                }
            }
        }
    }

    /// <summary>
    /// Returns the seat relative to the local player, equal to (serverPos - SelfPos + 3) mod 3: 0
    /// is the own seat, 1 the next server seat and 2 the one after; with SelfPos 1, server seat 2
    /// maps to 1. Any SelfPos other than 0 or 1 takes the last branch, and outside SelfPos 0 any
    /// serverPos other than 0 or 1 is treated as 2.
    /// </summary>
    public static int GetLocalPos(int serverPos)
    {
        if (MSystem.SelfPos == 0)
        {
            return serverPos;
        }
        else if (MSystem.SelfPos == 1)
        {
            if (serverPos == 0)
            {
                return 2;
            }
            else if (serverPos == 1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (serverPos == 0)
            {
                return 1;
            }
            else if (serverPos == 1)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Same seat mapping for byte seats, so callers holding a byte get a byte back without a cast.
    /// </summary>
    public static byte GetLocalPos(byte serverPos)
    {
        if (MSystem.SelfPos == 0)
        {
            return serverPos;
        }
        else if (MSystem.SelfPos == 1)
        {
            if (serverPos == 0)
            {
                return 2;
            }
            else if (serverPos == 1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (serverPos == 0)
            {
                return 1;
            }
            else if (serverPos == 1)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 从时间戳语句中获取日期
    /// </summary>
    public static string GetTime(int talkTime)
    {
        // The epoch is converted to local time before the offset is added, so the result reads as
        // local wall-clock time.
        DateTime date = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, the number of 100-nanosecond
        // ticks per second: 90 becomes 900000000 ticks, which is 90 seconds. A negative input
        // becomes a negative span.
        long ticks = long.Parse(talkTime + "0000000");
        TimeSpan span = new TimeSpan(ticks);
        date = date.Add(span);

        // Builds yyyy-MM-dd HH:mm:ss by hand; each part below 10 gets a leading "0", so 7 becomes
        // "07", while the year is written as is.
        string time = date.Year + "-";
        time += date.Month > 9 ? date.Month.ToString() : "0" + date.Month.ToString();
        time += "-";
        time += date.Day > 9 ? date.Day.ToString() : "0" + date.Day.ToString();
        time += " ";
        time += date.Hour > 9 ? date.Hour.ToString() : "0" + date.Hour.ToString();
        time += ":";
        time += date.Minute > 9 ? date.Minute.ToString() : "0" + date.Minute.ToString();
        time += ":";
        time += date.Second > 9 ? date.Second.ToString() : "0" + date.Second.ToString();
        return time;
    }

    /// <summary>
    /// 从时间戳语句中获取日期
    /// </summary>
    public static string GetShortTime(int talkTime)
    {
        // Same tick conversion as GetTime, but the text is MM-dd HH:mm, without year or seconds.
        DateTime date = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long ticks = long.Parse(talkTime + "0000000");
        TimeSpan span = new TimeSpan(ticks);
        date = date.Add(span);

        string time = date.Month > 9 ? date.Month.ToString() : "0" + date.Month.ToString();
        time += "-";
        time += date.Day > 9 ? date.Day.ToString() : "0" + date.Day.ToString();
        time += " ";
        time += date.Hour > 9 ? date.Hour.ToString() : "0" + date.Hour.ToString();
        time += ":";
        time += date.Minute > 9 ? date.Minute.ToString() : "0" + date.Minute.ToString();
        return time;
    }

    public static string GetTalkCommonStr(int id)
    {
        // Ids 0 to 12 each select one fixed chat phrase; any other id, negative ones included,
        // falls through to string.Empty.
        switch (id)
        {
            case 0:
                return "快点啦，时间很宝贵的！";
            case 1:
                return "又断线了，网络怎么这么差。";
            case 2:
                return "不要走决战到天亮。";
            case 3:
                return "你的牌打的太好了。";
            case 4:
                return "你是妹妹还是哥哥。";
            case 5:
                return "和你合作真实太愉快了！";
            case 6:
                return "大家好很高兴见到各位！";
            case 7:
                return "各位真不好意思我要离开一会。";
            case 8:
                return "不要吵了，有什么好吵的，专心玩游戏吧。";
            case 9:
                return "我到底跟你有什么仇有什么怨气！";
            case 10:
                return "我说你丫的能快点吗！";
            case 11:
                return "要快要快不要像个老太太！";
            case 12:
                return "你要是不装逼我们还是好朋友！";
        }
        return string.Empty;
    }
    /// <summary>
    ///  获取userid及token
    /// </summary>
    public static void Get_ID_token(string str, ref string userid, ref string token)
    {
        // Reads userID into userid and token into token from a flat object such as
        // {"userID":"42","token":"ab"}; removing the first and last characters drops the braces.
        str = str.Remove((str.Length - 1), 1).Remove(0, 1).Trim();
        // Entries are split on every comma, so no key or value may contain one.
        string[] splitstr = str.Split(',');

        for (int j = 0; j < splitstr.Length; j++)
        {
            splitstr[j] = splitstr[j].Trim();
            // Drops the key's opening quote, leaving text such as userID":"42" whose key ends at
            // the quote at index 6.
            splitstr[j] = splitstr[j].Remove(0, 1);
            string key = string.Empty;
            string value = string.Empty;
            //获取内容
            int pos = 0;
            char ch = splitstr[j][pos];
            while (ch != '\"')
            {
                key += ch;
                pos++;
                ch = splitstr[j][pos];
                if (pos >= splitstr[j].Length)
                {
                    break;
                }
            }
            if (key.Equals("userID"))
            {
                // Skipping 3 characters passes the closing quote, colon and opening quote and
                // lands on index 9, the first value character, so values must be quoted with no
                // spaces around the colon.
                pos += 3;
                if (pos >= splitstr[j].Length)
                {
                    // This break leaves the whole for loop, so entries after this one are not
                    // read.
                    break;
                }
                ch = splitstr[j][pos];
                while (ch != '\"')
                {
                    value += ch;
                    pos++;
                    ch = splitstr[j][pos];
                    if (pos >= splitstr[j].Length)
                    {
                        break;
                    }
                }
                // userid is written only when the key matches; if no entry matches, the caller's
                // value stays, and with a repeated key the last one wins.
                userid = value;
            }
            else if (key.Equals("token"))
            {
                pos += 3;
                if (pos >= splitstr[j].Length)
                {
                    break;
                }
                ch = splitstr[j][pos];
                while (ch != '\"')
                {
                    value += ch;
                    pos++;
                    ch = splitstr[j][pos];
                    if (pos >= splitstr[j].Length)
                    {
                        break;
                    }
                }
                token = value;
            }
            else
            {
                continue;
            }
        }
    }

    public static void Get_AudioUrl(string str, ref string err, ref string mess)
    {
        // Same hand parsing as Get_ID_token, filling err from errorCode and mess from errorMsg;
        // entries with other keys are skipped, and running past the end of an entry again stops
        // the whole parse.
        str = str.Remove((str.Length - 1), 1).Remove(0, 1).Trim();
        string[] splitstr = str.Split(',');
        for (int j = 0; j < splitstr.Length; j++)
        {
            splitstr[j] = splitstr[j].Trim();
            splitstr[j] = splitstr[j].Remove(0, 1);
            string key = string.Empty;
            string value = string.Empty;
            //获取内容
            int pos = 0;
            char ch = splitstr[j][pos];

            while (ch != '\"')
            {
                key += ch;
                pos++;
                ch = splitstr[j][pos];
                if (pos >= splitstr[j].Length)
                {
                    break;
                }
            }

            if (key.Equals("errorCode"))
            {
                pos += 3;
                if (pos >= splitstr[j].Length)
                {
                    break;
                }
                ch = splitstr[j][pos];

                while (ch != '\"')
                {
                    value += ch;
                    pos++;
                    ch = splitstr[j][pos];
                    if (pos >= splitstr[j].Length)
                    {
                        break;
                    }
                }
                err = value;
            }
            if (key.Equals("errorMsg"))
            {
                pos += 3;
                if (pos >= splitstr[j].Length)
                {
                    break;
                }
                ch = splitstr[j][pos];
                while (ch != '\"')
                {
                    value += ch;
                    pos++;
                    ch = splitstr[j][pos];
                    if (pos >= splitstr[j].Length)
                    {
                        break;
                    }
                }

                mess = value;
            }
            else
            {
                continue;
            }
        }
    }

}
