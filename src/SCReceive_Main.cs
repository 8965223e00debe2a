/*
 * Decodes server messages into the client's shared static state and scene changes. RegistAllHandle
 * maps message ids to the handlers. Each handler takes the packet's bytes and moves a running
 * offset from byte 8, reading 4-byte ints through Util.lBytesToInt and length-prefixed UTF-8
 * strings. The results go into static fields on MSystem, UI_PlayGame, UI_GameMain or
 * UI_Main_Record. Three login-stage messages share loginIndex, and whichever one brings it to
 * three loads the Main scene. Length prefixes are checked with InPacket before the bytes they
 * cover are read, and a failed check returns false at once.
 */
using System;
using MyGameConnect;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A handler returns true when it has read its message, and false when a length check fails or the
/// login result is an error.
/// </summary>
public class SCReceive_Main : CHandleBase
{
    public SCReceive_Main(CHandleMgr mgr) : base(mgr)
    {
    }
    public static bool isShow = false;
    /// <summary>
    /// Counts the login-stage messages handled since the last RegistAllHandle: JionRoom on success,
    /// RoomCard on its first call, and LightMess. The value 3 loads the Main scene, so the three
    /// messages can arrive in any order.
    /// </summary>
    private int loginIndex = 0;
    public static int count;
    /// <summary>
    /// True when the range starting at index with length len lies inside data. The test is written
    /// as len &lt;= Length - index, so index + len is never added and cannot overflow. Example:
    /// with Length 20 and index 12, len 8 passes, while len 9 and len -1 fail.
    /// </summary>
    private static bool InPacket(byte[] data, int index, int len)
    {
        return len >= 0 && index >= 0 && index <= data.Length && len <= data.Length - index;
    }
    /// <summary>
    /// Resets login progress before wiring the handlers. loginIndex goes back to 0, and card1Num
    /// goes to -1, which makes the next RoomCard message count as the login-time one rather than as
    /// a balance change.
    /// </summary>
    public override void RegistAllHandle()
    {
        loginIndex = 0;
        MSystem.card1Num = -1;
        // Handlers are chosen by message id alone, so each id here must match the id the server
        // sends for that message.
        this.RegistHandle(12, new CHandleMgrBase.Handle(this.JionRoom));
        this.RegistHandle(13, new CHandleMgrBase.Handle(this.RoomCard));
        this.RegistHandle(14, new CHandleMgrBase.Handle(this.LightMess));

        this.RegistHandle(16, new CHandleMgrBase.Handle(this.Heart));

        this.RegistHandle(21, new CHandleMgrBase.Handle(this.CreateRoom));
        this.RegistHandle(23, new CHandleMgrBase.Handle(this.JoinGame));
        this.RegistHandle(30, new CHandleMgrBase.Handle(this.ToJionGame));



        this.RegistHandle(91, new CHandleMgrBase.Handle(this.LookRecord));
        this.RegistHandle(93, new CHandleMgrBase.Handle(this.LookVd));
    }
    /// <summary>
    /// Parses the login reply: a result code, then the player's profile fields in a fixed order.
    /// Every field is read at the running offset, so adding or removing a field on either side
    /// shifts all later reads.
    /// </summary>
    private bool JionRoom(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        int iResult = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;

        // A non-zero code shows its text, closes the connect message and returns false before any
        // profile field is written.
        switch (iResult)
        {
            case 0:
                break;
            case 1:
                UI_Message.GetSingle().Mees("帐号未注册", 3.0f);
                UI_Message.GetSingle().SetEndConnectMsg();
                return false;
            case 2:
                UI_Message.GetSingle().Mees("帐号已登录", 3.0f);
                UI_Message.GetSingle().SetEndConnectMsg();
                return false;
            case 3:
                UI_Message.GetSingle().Mees("登录超时", 3.0f);
                UI_Message.GetSingle().SetEndConnectMsg();
                return false;
            case 4:
                UI_Message.GetSingle().Mees("md5错误", 3.0f);
                UI_Message.GetSingle().SetEndConnectMsg();
                return false;
            default:
                UI_Message.GetSingle().Mees("位置错误", 3.0f);
                UI_Message.GetSingle().SetEndConnectMsg();
                return false;
        }

        // From here each field goes straight into MSystem. If a later length check fails, the
        // fields already stored stay set.
        MSystem.playerId = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        int nameLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, nameLen))
        {
            return false;
        }
        MSystem.nikeName = System.Text.Encoding.UTF8.GetString(Util.getPartOfBytes(upData_bytes, packetDataIndex, nameLen));
        packetDataIndex += nameLen;
        // sex is sent as a 4-byte int and narrowed to a byte, which keeps only its low 8 bits.
        MSystem.sex = (byte)Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        int urlLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, urlLen))
        {
            return false;
        }
        MSystem.headImgURL =  System.Text.Encoding.UTF8.GetString(Util.getPartOfBytes(upData_bytes, packetDataIndex, urlLen));
        packetDataIndex += urlLen;
        MSystem.isNew = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;




        // If reading the IP throws, the exception is logged and parsing goes on from whatever
        // offset had been reached, so the fields after it are read from there.
        try
        {
            int ipLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            MSystem.SelfIP = ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, ipLen));
            packetDataIndex += ipLen;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
        

        MSystem.isNewCard1 = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        MSystem.isNewCard2 = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;

        MSystem.state = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;

        // buyInfo and selfPos are length-checked the same way as the name and the URL before they
        // are decoded.
        int strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        MSystem.buyInfo = System.Text.Encoding.UTF8.GetString(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen));
        packetDataIndex += strLen;

        MSystem.gm = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;


        int selfPosLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, selfPosLen))
        {
            return false;
        }
        MSystem.selfPos = ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, selfPosLen));
        packetDataIndex += selfPosLen;


        // iResult is 0 at this point because every other code returned above, so the scene load
        // depends only on loginIndex.
        loginIndex++;
        UI_Message.GetSingle().SetEndConnectMsg();
        if (loginIndex == 3 && iResult == 0)
        {
            Application.LoadLevel("Main");
        }
        return true;
    }
    /// <summary>
    /// Handles a balance message with two counts. The first call after RegistAllHandle, while
    /// card1Num is still -1, stores them as the login values and counts toward loginIndex. Later
    /// calls compare the new counts with the old ones to tell a top-up from a deduction.
    /// </summary>
    private bool RoomCard(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        if (MSystem.card1Num == -1)
        {
            // card2Num is the last field, so the offset is not advanced after it.
            MSystem.card1Num = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            MSystem.card2Num = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            loginIndex++;
            if (loginIndex == 3)
            {
                Application.LoadLevel("Main");
            }

        }
        else
        {
            int oldCard1 = MSystem.card1Num;
            int oldCard2 = MSystem.card2Num;

            MSystem.card1Num = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            MSystem.card2Num = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));

            // A rise in either count shows the top-up notice, but the notice text names only the
            // card1 gain: old 5 and new 8 gives 3. Equal or lower counts go to the log branch.
            if (MSystem.card1Num > oldCard1 || MSystem.card2Num > oldCard2)
            {
                if (UI_GameMain.GetSinlge() != null)
                {
                    UI_GameMain.GetSinlge().OpenMessAddCard("成功充值" + ((MSystem.card1Num > oldCard1) ? ("钻石" + (MSystem.card1Num - oldCard1) + "颗 "):""));
                }
            }
            else
            {
                Debug.Log("!!!!!!! 扣除了 " + oldCard1 + "  " + MSystem.card1Num + "  " + oldCard2 + "  " + MSystem.card2Num);
            }
        }


        // The displayed count is refreshed after both branches, and only when the main UI exists.
        if (UI_GameMain.GetSinlge() != null)
        {
            UI_GameMain.GetSinlge().ReSetCardNum();
        }



        return true;
    }
    /// <summary>
    /// Reads one length-prefixed UTF-8 string into MSystem.messa and counts as a login-stage
    /// message.
    /// </summary>
    private bool LightMess(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;

        int iLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, iLen))
        {
            return false;
        }
        MSystem.messa = System.Text.Encoding.UTF8.GetString(Util.getPartOfBytes(upData_bytes, packetDataIndex, iLen));

        loginIndex++;
        if (loginIndex == 3)
        {
            Application.LoadLevel("Main");
        }
        return true;
    }
    /// <summary>
    /// Stores the arrival time of the latest heartbeat in UI_PlayGame.reseiveHeatTime. A heartbeat
    /// that arrives while Reconnecting is set also clears the flag and closes the reconnect notice.
    /// </summary>
    private bool Heart(CReadPacket packet)
    {
        Debug.Log("接受到服务器的心跳包！！！！！！！！！");
        UI_PlayGame.reseiveHeatTime = DateTime.Now;
        if (MSystem.Reconnecting == true)
        {//如果是故宫恢复了。就关掉重连提示
            MSystem.Reconnecting = false;
            UI_Message.GetSingle().SetEndConnectMsg();
        }





        return true;
    }
    /// <summary>
    /// Handles the create-room reply. State 0 stores the desk id; states 1, 2 and any other value
    /// show a message and leave deskID unchanged. The connect message is closed in every case, and
    /// the handler always returns true.
    /// </summary>
    private bool CreateRoom(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        int iRoomState = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (iRoomState == 0)
        {
            UI_PlayGame.deskID = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));


        }
        else if (iRoomState == 1)
        {
            UI_Message.GetSingle().Mees("钻石不够", 3.0f);
        }
        else if (iRoomState == 2)
        {
            UI_Message.GetSingle().Mees("未知错误", 3.0f);
        }
        else
        {
            UI_Message.GetSingle().Mees("未知错误", 3.0f);
        }
        UI_Message.GetSingle().SetEndConnectMsg();
        return true;
    }
    /// <summary>
    /// Uses the same layout as CreateRoom. Code 0 stores the desk id, codes 1 to 3 report an error
    /// through the main UI, and any other code shows nothing.
    /// </summary>
    private bool JoinGame(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        int iResult = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        Debug.Log(iResult);
        if (iResult == 0)
        {
            UI_PlayGame.deskID = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));

        }
        else if (iResult == 1)
        {
            UI_GameMain.GetSinlge().JionGameError("人已满");
        }
        else if (iResult == 2)
        {
            UI_GameMain.GetSinlge().JionGameError("房间不存在");
        }
        else if (iResult == 3)
        {
            UI_GameMain.GetSinlge().JionGameError("房间已解散");
        }

        UI_Message.GetSingle().SetEndConnectMsg();
        return true;
    }
    /// <summary>
    /// Enters a desk. It reads the desk id, seat, ready flag, score, room type and currentStateHei3
    /// in that order, then sets HaveDesk and loads the PlayGame scene.
    /// </summary>
    private bool ToJionGame(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        UI_PlayGame.deskID = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        // The seat is sent as a 4-byte int and narrowed to a byte.
        MSystem.SelfPos = (byte)Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        MSystem.ready = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;

        MSystem.score = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        UI_PlayGame.rooType = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        UI_GameMain.currentStateHei3 = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        LogUtils.debug("currentStateHei3--5=" + UI_GameMain.currentStateHei3);
        packetDataIndex += 4;

        MSystem.HaveDesk = true;


        // Clearing first leaves only the local player's entry, keyed by seat and built from the
        // profile fields JionRoom stored earlier. This message carries no data about the other
        // players.
        UI_PlayGame.payersArray.Clear();
        UI_PlayGame.payersArray.Add(MSystem.SelfPos, new Players(MSystem.playerId, MSystem.nikeName, MSystem.headImgURL, MSystem.sex, MSystem.SelfPos, MSystem.ready, MSystem.score, MSystem.SelfIP, MSystem.locationPath));
        UI_PlayGame.playGame_OnOver = false;
        Application.LoadLevel("PlayGame");
        return true;
    }
    /// <summary>
    /// Match history. Each match holds a time, a desk id, three ids, three scores, three
    /// length-prefixed names, and a list of rounds. Each round is a time, three scores and a video id.
    /// </summary>
    public bool LookRecord(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        int matchCount = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        // Rejects counts that cannot fit, because each match takes at least 4 bytes: with 40 bytes
        // left, at most 10 are allowed. The list is cleared only after this check, so a bad count
        // keeps the previous list, while a failure inside the loop leaves only the matches added
        // so far.
        if (matchCount < 0 || matchCount > (upData_bytes.Length - packetDataIndex) / 4)
        {
            return false;
        }
        UI_Main_Record.matchList.Clear();
        for (int i = 0; i < matchCount; i++)
        {
            int time = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            int deskID = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            int[] ids = new int[3];
            for (int z = 0; z < 3; z++)
            {
                ids[z] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                packetDataIndex += 4;
            }
            int[] scores = new int[3];
            for (int z = 0; z < 3; z++)
            {
                scores[z] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                packetDataIndex += 4;
            }
            // Each of the three names is length-prefixed and checked with InPacket before it is
            // decoded.
            string[] nickNames = new string[3];
            for (int z = 0; z < 3; z++)
            {
                int strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                packetDataIndex += 4;
                if (!InPacket(upData_bytes, packetDataIndex, strLen))
                {
                    return false;
                }
                nickNames[z] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
                packetDataIndex += strLen;
            }


            int batchCount = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
            packetDataIndex += 4;
            // The same coarse bound is applied to this match's rounds, each of which takes 20
            // bytes: a time, three scores and a video id.
            if (batchCount < 0 || batchCount > (upData_bytes.Length - packetDataIndex) / 4)
            {
                return false;
            }
            List<Batch> batchs = new List<Batch>();
            for (int j = 0; j < batchCount; j++)
            {
                int batchTime = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                packetDataIndex += 4;
                int[] batchScore = new int[3];
                for (int z = 0; z < 3; z++)
                {
                    batchScore[z] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                    packetDataIndex += 4;
                }
                int videoId = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
                packetDataIndex += 4;
                batchs.Add(new Batch(batchTime, batchScore, videoId));
            }
            UI_Main_Record.matchList.Add(new MatchInfo(time, deskID, ids, scores, nickNames, batchs));
        }

        // matchList is filled either way, and the UI is told to rebuild only if the main UI
        // exists.
        if (UI_GameMain.GetSinlge() != null)
        {
            UI_GameMain.GetSinlge().SetMatchList();
        }
        return true;
    }
    /// <summary>
    /// Replay of one round. It reads the time, then three players' ids, scores, sex, names and face
    /// strings. Then it reads the desk id, the number of rounds and the round index, then three
    /// single-byte hand lengths with their cards, then the list of operations.
    /// </summary>
    public bool LookVd(CReadPacket packet)
    {
        byte[] upData_bytes = packet.GetPacketByte();
        int packetDataIndex = 8;
        // The fixed part comes first: a time, then three ids, three scores and three sex values,
        // each a 4-byte int read in index order 0 to 2.
        int time = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        int[] ids = new int[3];
        ids[0] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        ids[1] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        ids[2] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        Debug.Log("用户ID：" + ids[0] + "  " + ids[1] + "  " + ids[2]);

        int[] scores = new int[3];
        scores[0] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        scores[1] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        scores[2] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        Debug.Log("用户分数：" + scores[0] + "  " + scores[1] + "  " + scores[2]);

        int[] sex = new int[3];
        sex[0] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        sex[1] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        sex[2] = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        Debug.Log("用户性别：" + sex[0] + "  " + sex[1] + "  " + sex[2]);

        string[] names = new String[3];
        // Names and faces are each three length-prefixed strings. A failed check returns false
        // before anything is handed to StepPlayGame.
        int strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        names[0] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        names[1] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        names[2] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        Debug.Log("用户昵称：" + names[0] + "  " + names[1] + "  " + names[2]);

        string[] faces = new String[3];
        strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        faces[0] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        faces[1] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        strLen = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        if (!InPacket(upData_bytes, packetDataIndex, strLen))
        {
            return false;
        }
        faces[2] = (ServerTool.GetUTF8(Util.getPartOfBytes(upData_bytes, packetDataIndex, strLen)));
        packetDataIndex += strLen;
        Debug.Log("用户头像：" + faces[0] + "  " + faces[1] + "  " + faces[2]);


        // deskTmes and jus are read in that order, but SetDeskInfo takes them as jus + 1 and then
        // deskTmes, so a round value of 0 on the wire is passed as 1.
        int deskId = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        int deskTmes = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        int jus = Util.lBytesToInt(Util.getPartOfBytes(upData_bytes, packetDataIndex, 4));
        packetDataIndex += 4;
        Debug.Log("局数：" + jus + "  " + deskTmes + "  桌子ID" + deskId);


        // Each hand is a one-byte count followed by that many one-byte cards. A hand therefore
        // holds at most 255 cards, and a count of 0 gives an empty array.
        byte[] handCard0;
        byte len0 = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
        packetDataIndex += 1;
        handCard0 = new byte[len0];
        for (int i = 0; i < len0; i++)
        {
            handCard0[i] = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
        }

        byte[] handCard1;
        byte len1 = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
        packetDataIndex += 1;
        handCard1 = new byte[len1];
        for (int i = 0; i < len1; i++)
        {
            handCard1[i] = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
        }

        byte[] handCard2;
        byte len2 = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
        packetDataIndex += 1;
        handCard2 = new byte[len2];
        for (int i = 0; i < len2; i++)
        {
            handCard2[i] = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
        }

        // Operations also use a one-byte count. Each operation is a one-byte st, a one-byte pos, a
        // one-byte card count and then the cards. Example: the bytes 2,1,2,5,9 give st 2, pos 1
        // and cards {5,9}.
        byte opCount = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
        packetDataIndex += 1;
        List<Oper> opers = new List<Oper>();
        for (int i = 0; i < opCount; i++)
        {
            byte st = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
            byte pos = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
            byte cardLen = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
            packetDataIndex += 1;
            byte[] card = new byte[cardLen];
            for (int z = 0; z < cardLen; z++)
            {
                card[z] = Util.getPartOfBytes(upData_bytes, packetDataIndex, 1)[0];
                packetDataIndex += 1;
            }
            Debug.Log(st + "  " + pos + "  " + cardLen);
            Oper op = new Oper(st, pos, card);
            opers.Add(op);
        }

        // SetStepPlay is called first, then SetDeskInfo and SetStepList. Nothing reaches
        // StepPlayGame unless every earlier name and face check passed.
        StepPlayGame.SetStepPlay(time, ids, scores, sex, names, faces);

        StepPlayGame.SetDeskInfo(deskId, jus + 1, deskTmes, handCard0, handCard1, handCard2);
        StepPlayGame.SetStepList(opers);
        return true;
    }



}
