/*
 * Decodes game-room packets for a three-seat card game and turns them into UI, audio and
 * shared-state changes. RegistAllHandle binds opcode numbers to handler methods. Most handlers
 * take the packet bytes, read body fields from offset 8 onward with the Util helpers, and then
 * write to static members of UI_PlayGame, UI_DialogManage and MSystem or call their singletons.
 * SendCard and ReConnect set UI_PlayGame.GameSendCard, while EndOfGame and GameAllOver clear it.
 * While it is clear, GameState and PlayerSendCard start a reconnect sequence instead of updating
 * the table. HasBytes checks variable-length fields in several handlers before they are sliced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MyGameConnect;
/// <summary>
/// Handlers are instance methods bound through RegistHandle. The class declares no fields, so all
/// state the handlers change lives in static members or singletons of other classes.
/// </summary>
public class SCReceive_PlayCard : CHandleBase
{
    public SCReceive_PlayCard(CHandleMgr mgr)
        : base(mgr)
    {


    }

    /// <summary>
    /// Opcode to handler map. JionRoom, JoinGame, Talk, ChangeGame, NeedGold and AddGold are not
    /// registered here, so this table never routes packets to them.
    /// </summary>
    public override void RegistAllHandle()
    {
        // Opcodes are matched to handlers by number alone. A handler returns false on a failed
        // length check, on a duplicate seat or when it starts a reconnect, and returns true
        // otherwise, including for packets it ignores.
        RegistHandle(31, AddPlayers);
        RegistHandle(32, DelePlayers);
        RegistHandle(44, SendCard);
        RegistHandle(45, GetDIzhu);
        RegistHandle(47, GetQiangDizhu);
        RegistHandle(48, EndDizhu);
        RegistHandle(50, GameState);
        RegistHandle(52, PlayerSendCard);
        RegistHandle(53, EndOfGame);
        RegistHandle(55, SingleCard);
        RegistHandle(14, Message);
        RegistHandle(37, PlayerReady);
        RegistHandle(54, ReConnect);
        RegistHandle(16, Heart);
        RegistHandle(25, QuitGame);
        RegistHandle(27, DeleGame);  //封号
        RegistHandle(80, GameAllOver);  //结束
        RegistHandle(40, Online);//玩家在线状态
        RegistHandle(41, GameNum);  //局数
        RegistHandle(58, PlayerTalk);  //玩家聊天
        RegistHandle(43, Tuoguan);  //托管
    }

    /// <summary>
    /// Tests that the range starting at index and running for length bytes fits inside data.
    /// Comparing length with data.Length - index avoids computing index + length, which could
    /// overflow for a large length read from the wire. Example: with 20 bytes and index 12, length
    /// 8 passes and length 9 fails. A negative length fails, and so does an index past the end,
    /// because data.Length - index is then negative.
    /// </summary>
    private static bool HasBytes(byte[] data, int index, int length)
    {
        return data != null && index >= 0 && length >= 0 && length <= data.Length - index;
    }


    // 加入房间
    public bool JionRoom(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();

        // Reads a 4-byte code at offset 8, the room id byte at 12 and the room type byte at 13.
        // The code is only logged. UI_PlayGame.position, which the log branches below test, is
        // read but not set by this handler.
        int code = Util.lBytesToInt(Util.getPartOfBytes(result, 8, 4));

        LogUtils.debug("code", code + string.Empty);

        byte roomId = Util.getPartOfBytes(result, 12, LengthResult.Byte)[0];
        MSystem.roomId = roomId;
        LogUtils.debug(string.Empty, "--roomId-" + roomId);
        UI_PlayGame.rooType = Util.getPartOfBytes(result, 13, LengthResult.Byte)[0];
        // A room type of 1 is logged under one label and every other value under the other.
        if (UI_PlayGame.rooType == 1)
        {
            LogUtils.debug("code", "欢乐");
        }
        else
        {
            LogUtils.debug("code", "癞子");
        }
        if (UI_PlayGame.position == 0)
        {
            LogUtils.debug("code", "新手场");
        }
        else if (UI_PlayGame.position == 1)
        {
            LogUtils.debug("code", "初级场");
        }
        else if (UI_PlayGame.position == 2)
        {
            LogUtils.debug("code", "中级场");
        }
        else if (UI_PlayGame.position == 3)
        {
            LogUtils.debug("code", "高级场");
        }
        return true;
    }

    // 加入游戏
    public bool JoinGame(CReadPacket packet)
    {
        // payersArray is cleared and BeginPlay is called before any player record is checked, so a
        // false return from the nickname check leaves the list empty and play already begun.
        byte[] result = packet.GetPacketByte();
        // myPos is read from offset 0. The seat that is actually applied is the byte at offset 8
        // (selfPos).
        int myPos = Util.lBytesToInt(Util.getPartOfBytes(result, 0, LengthResult.Int));

        byte selfPos = Util.getPartOfBytes(result, 8, LengthResult.Byte)[0];
        byte playerCount = Util.getPartOfBytes(result, 9, LengthResult.Byte)[0];
        LogUtils.debug("--myPos-" + selfPos + "--playerCount-" + playerCount + "-----" + playerCount);
        UI_PlayGame.payersArray.Clear();
        UI_PlayGame.GetSingle().BeginPlay();
        // Player records start at offset 10, right after selfPos and playerCount. Each record is
        // seat (1), id (4), sex (1), nickname length (4), nickname (n), gold (4), level (2), exp
        // (4), total (4) and wins (4), so 28 + n bytes in all. Example: two players with 6-byte
        // and 9-byte names fill offsets 10–43 and 44–80, which leaves tempIndex at 81.
        int tempIndex = 10;
        for (int i = 0; i < playerCount; i++)
        {
            LogUtils.debug("--myPos--tempIndex-" + tempIndex + "----comeResult.length-" + result.Length);
            #region  用户信息
            byte playerPos = Util.getPartOfBytes(result, tempIndex, LengthResult.Byte)[0];
            LogUtils.debug("add51","pos="+playerPos);
            int playerId = Util.lBytesToInt(Util.getPartOfBytes(result, 1 + tempIndex, LengthResult.Int));
            LogUtils.debug("add51", "id=" + playerId);
            byte sex = Util.getPartOfBytes(result, 5 + tempIndex, LengthResult.Byte)[0];

            int nicknameLength = Util.lBytesToInt(Util.getPartOfBytes(result, 6 + tempIndex, LengthResult.Int));
            // The nickname length comes from the wire, so it is checked against the buffer before
            // the slice is taken.
            if (!HasBytes(result, 10 + tempIndex, nicknameLength))
                return false;
            string nikeName = string.Empty;
            // A decode failure is logged and leaves the nickname empty rather than abandoning the
            // record.
            try
            {
                nikeName = ServerTool.GetUTF8(Util.getPartOfBytes(result, 10 + tempIndex, nicknameLength));
            }
            catch (Exception e)
            {
                LogUtils.debug(e.ToString());
            }
            LogUtils.debug("add51","nikeName="+nikeName);
            LogUtils.debug("--myPos--nikeName-" + nikeName);
             int gold = Util.lBytesToInt(Util.getPartOfBytes(result, 10 + nicknameLength + tempIndex, LengthResult.Int));
             LogUtils.debug("add51","gold="+gold);
            short levelnum = Util.byteToShort(Util.getPartOfBytes(result, 14 + nicknameLength + tempIndex, LengthResult.Short));
            LogUtils.debug("add51", "level=" + levelnum);
            int exp = Util.lBytesToInt(Util.getPartOfBytes(result, 16 + nicknameLength + tempIndex, LengthResult.Int));
            LogUtils.debug("add51","exp="+exp);
            int totalCount = Util.lBytesToInt(Util.getPartOfBytes(result, 20 + nicknameLength + tempIndex, LengthResult.Int));
            int winCount = Util.lBytesToInt(Util.getPartOfBytes(result, 24 + nicknameLength + tempIndex, LengthResult.Int));
            LogUtils.debug("--myPos--exp-" + exp + "--sumTime-" + totalCount + "--winTime-" + winCount);
            LogUtils.debug("add51","sumTime="+totalCount);
            LogUtils.debug("add51","winTime="+winCount);
            // The cursor moves by the declared length, not by the decoded string's length, so it
            // stays aligned even when decoding failed.
            tempIndex += 28 + nicknameLength;
            #endregion
        }
        // addPlayers is called only when the packet lists more than one player. A lone player only
        // gets the seat and the resets below.
        if (playerCount > 1)
        {
            UI_PlayGame.GetSingle().addPlayers();
        }
        // The seat applied is selfPos. setReady(0, 2) is the same call that SendCard and
        // DelePlayers make when they reset ready state.
        UI_PlayGame.GetSingle().m_dataManage.setMypos(selfPos);
        UI_PlayGame.GetSingle().m_dataManage.setReady(0, 2);
        UI_DialogManage.IsTrusteeship = false;
        UI_DialogManage.GoldErrortType = 0;
        return true;
    }

    // 玩家列表添加玩家
    public bool AddPlayers(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        // Fields are read with a moving index from offset 8. The order is: id; the nickname as an
        // int length plus bytes; the picture URL as an int length plus bytes; ratet; seat; sex;
        // level; an int named exp; a string whose byte length is that exp value; and a
        // length-prefixed login time. Seat, sex and level are 4-byte ints here, unlike the
        // one-byte seat in JoinGame.
        int index = 8;
        //玩家id
        int playerId = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int nickNameLen = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, nickNameLen))
            return false;
        string nickName = string.Empty;
        // A decode failure is logged and leaves an empty string. The index still advances by the
        // declared length, so the later fields stay aligned.
        try
        {
            nickName = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, nickNameLen));
        }
        catch (Exception e)
        {
            LogUtils.debug(e.ToString());
        }
        index += nickNameLen;
        int picUrlLen = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, picUrlLen))
            return false;
        string picUrl = string.Empty;
        try
        {
            picUrl = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, picUrlLen));
        }
        catch (Exception e)
        {
            LogUtils.debug(e.ToString());
        }
        index += picUrlLen;
        int ratet = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int playerPos = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int sex = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int level = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int exp = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        // The int held in exp is used as the byte length of interestNike, so it is checked with
        // HasBytes like the other prefixes. This string and the login time are decoded without a
        // try block, so a decode exception leaves the handler.
        if (!HasBytes(result, index, exp))
            return false;
        string interestNike = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, exp));
        index += exp;
        int loginTimeLen = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, loginTimeLen))
            return false;
        string logintime = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, loginTimeLen));
        index += loginTimeLen;
        LogUtils.debug(UI_PlayGame.payersArray.Count + "  " + playerPos);

        // If the seat is already in payersArray, the handler returns false. No entry is replaced,
        // no ready state is set and no sound is played.
        if (UI_PlayGame.payersArray.ContainsKey(playerPos))
        {
            return false;
        }
        // Entries are keyed by seat. PlayerSendCard and the pass branch use this key to look up a
        // player's sex, and DelePlayers walks keys 0 to 2.
        UI_PlayGame.payersArray.Add(playerPos, new Players(playerId, nickName, picUrl, ratet, playerPos, sex, level, interestNike, logintime));

        UI_PlayGame.GetSingle().m_dataManage.setReady((byte)playerPos, sex);
        AudioManage.Getsinle().SetAudio(112, 5f);
        UI_PlayGame.GetSingle().addPlayers();

        return true;
    }

    // 玩家列表中删除玩家
    public bool DelePlayers(CReadPacket packet)
    {
        // 收到服务器返回的包与包的长度
        byte[] result = packet.GetPacketByte();
        // If the play view is absent or playGame_OnOver is set, the packet is dropped and the
        // handler returns true without reading the body.
        if (UI_PlayGame.GetSingle() == null)
            return true;
        if (UI_PlayGame.playGame_OnOver)
            return true;
        int pos = Util.lBytesToInt(Util.getPartOfBytes(result, 8, LengthResult.Int));
        int departingKey = -1;
        try
        {
            // Only keys 0 to 2 are searched, and a player is matched by its stored getPos() value
            // rather than by its key. Example: if key 1 holds a player whose getPos() is 2 and pos
            // is 2, key 1 is removed. If nothing matches, departingKey stays -1 and -1 is passed
            // to Remove.
            for (int i = 0; i < 3; i++)
            {
                if (!UI_PlayGame.payersArray.ContainsKey(i))
                    continue;
                if (UI_PlayGame.payersArray[i].getPos() == pos)
                {
                    departingKey = i;
                    break;
                }
                LogUtils.debug(UI_PlayGame.payersArray[i].getPos() + "   " + pos + "  " + i);
            }
            LogUtils.debug(departingKey.ToString());
            UI_PlayGame.payersArray.Remove(departingKey);
        }
        catch (Exception e)
        {
            LogUtils.debug(e.ToString());
        }
        LogUtils.debug("showReadyDialog", "---delpos---" + pos + "------myView.myPos-" + UI_PlayGame.GetSingle().m_dataManage.myPos);
        LogUtils.debug("剩余玩家", "------" + UI_PlayGame.payersArray.Count);
        UI_PlayGame.GetSingle().m_dataManage.setReady((byte)pos, 1);
        AudioManage.Getsinle().SetAudio(113, 5f);
        // When the departing seat is the local player's own, the whole roster is cleared and the
        // desk and play flags are reset. This runs after the single removal above.
        if (pos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            LogUtils.debug("showReadyDialog", "全被清除了");
            UI_PlayGame.payersArray.Clear();
            UI_PlayGame.GetSingle().m_dataManage.setReady(0, 2);
            MSystem.HaveDesk = false;
            UI_PlayGame.playGame = false;
            UI_PlayGame.playCard = false;
        }
        // addPlayers runs in both cases, so the seat display follows the updated payersArray.
        UI_PlayGame.GetSingle().addPlayers();
        return true;
    }

    // 发牌
    public bool SendCard(CReadPacket packet)
    {
        // A deal that arrives while playCard is set is ignored and reported as handled.
        if (UI_PlayGame.playCard)
        {
            return true;
        }
        // The reconnection flag, the complete position and the table (through initShow) are reset
        // before the body is read. A packet that then fails the length check has still cleared the
        // table.
        UI_PlayGame.GetSingle().SetReConnection(false);
        UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
        // 背景音乐
        AudioManage.Getsinle().SetBackGroundAudio(2);
        LogUtils.debug("showReadyDialog", "----" + 54);
        UI_PlayGame.GetSingle().initShow();
        byte[] result = packet.GetPacketByte();

        int index = 8;
        int playPos = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        // The hand is every byte from offset 9 up to the last byte of the packet length, and that
        // last byte is signCount. Example: a GetPacketLen() of 27 gives 17 card bytes at offsets
        // 9–25 and signCount at 26. The check rejects a packet with no byte after the seat, and a
        // length larger than the buffer.
        if (!HasBytes(result, index, (int)packet.GetPacketLen() - index) || (int)packet.GetPacketLen() - index < LengthResult.Byte)
            return false;
        byte[] yourCards = Util.getPartOfBytes(result, index, (int)packet.GetPacketLen() - index - LengthResult.Byte/*1*/);
        index += (int)packet.GetPacketLen() - index - LengthResult.Byte;
        byte signCount = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        // signCount is stored with SetCompletePos. EndDizhu fills the same slot with its seat
        // byte, and ReSetCompletePos clears it.
        UI_PlayGame.GetSingle().m_dataManage.SetCompletePos(signCount);
        Debug.Log(playPos);
        Debug.Log(packet.GetPacketLen());
        Debug.Log(yourCards.Length);
        for (int i = 0; i < yourCards.Length; i++)
        {
            Debug.Log(yourCards[i]);

        }
        // GameSendCard is set only after the hand is shown and the dialogs begin play. Until then,
        // GameState and PlayerSendCard start the reconnect sequence instead of applying turns.
        UI_PlayGame.GetSingle().m_dataManage.gameOver = false;
        UI_PlayGame.GetSingle().startGame(yourCards, true);
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
        UI_PlayGame.GetSingle().m_dataManage.setReady(0, 2);
        UI_DialogManage.BeginPlay();
        UI_PlayGame.GameSendCard = true;
        return true;
    }

    // 叫地主返回消息
    public bool GetDIzhu(CReadPacket packet)
    {
        // Clears the complete position. It then reads an int at offset 8, logged as looseTime and
        // stored in MSystem.Ratet, and three single bytes at offsets 12–14 that go to
        // refreshButton. Ratet is written only after refreshButton runs.
        UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
        // 收到服务器返回的包与包的长度
        byte[] result = packet.GetPacketByte();

        int looseTime = Util.lBytesToInt(Util.getPartOfBytes(result, 8, LengthResult.Int));
        byte[] tempCards = {Util.getPartOfBytes(result, 12, LengthResult.Byte)[0],
            Util.getPartOfBytes(result, 13, LengthResult.Byte)[0], 
            Util.getPartOfBytes(result, 14, LengthResult.Byte)[0]};

        LogUtils.debug("55-------------同步服务器消息:" + looseTime);
        UI_PlayGame.GetSingle().refreshButton(tempCards);

        MSystem.Ratet = looseTime;
        return true;
    }

    // 抢地主结果
    public bool GetQiangDizhu(CReadPacket packet)
    {
        // The action buttons are hidden with setButtonShow(0, 0) before the seat byte at offset 8
        // and the flag byte at offset 9 are passed to the view's GetQiangDizhu.
        UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
        byte[] result = packet.GetPacketByte();
        byte qiangdizhuSucessAUId = Util.getPartOfBytes(result, 8, LengthResult.Byte)[0];
        byte qiangdizhuSucessBoolean = Util.getPartOfBytes(result, 9, LengthResult.Byte)[0];
        LogUtils.debug("抢地主的返回-----56---retPos-:" + qiangdizhuSucessAUId + "抢地主的返回-----56----:" + qiangdizhuSucessBoolean);
        LogUtils.debug("setButtonShow", "56===" + 1);
        UI_DialogManage.setButtonShow(0, 0);
        UI_PlayGame.GetSingle().GetQiangDizhu(qiangdizhuSucessAUId, qiangdizhuSucessBoolean);
        return true;
    }

    // 抢地主结束，选定地主位置
    public bool EndDizhu(CReadPacket packet)
    {
        // Body: a seat byte at 8, a rate int at 9–12, three card bytes at 13–15, and an optional
        // byte at 16 used as laiziCard. The seat is stored with SetCompletePos first, because
        // every branch below compares GetCompletePos rather than retPos.
        byte[] result = packet.GetPacketByte();
        byte retPos = Util.getPartOfBytes(result, 8, LengthResult.Byte)[0];
        UI_PlayGame.GetSingle().m_dataManage.SetCompletePos(retPos);
        int completeRate = Util.lBytesToInt(Util.getPartOfBytes(result, 9, LengthResult.Int));
        byte card1 = Util.getPartOfBytes(result, 13, LengthResult.Byte)[0];
        byte card2 = Util.getPartOfBytes(result, 14, LengthResult.Byte)[0];
        byte card3 = Util.getPartOfBytes(result, 15, LengthResult.Byte)[0];
        LogUtils.debug("抢地主结束-----57---retPos-:" + UI_PlayGame.GetSingle().m_dataManage.GetCompletePos + "-----completeRate----:" + completeRate + "---" + card1 + "---" + card2 + "---" + card3);
        UI_PlayGame.GetSingle().updateUserIcon();
        // The three cards are added to the local hand only when the chosen seat is the local one.
        // For another seat, only that seat's remaining-card count is set to 20 and the counter
        // display refreshed. A seat matching none of the three positions gets no clock or card
        // update.
        if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            //给主角发牌
            UI_DialogManage.setShowClock(0);
            UI_PlayGame.GetSingle().m_dataManage.addCards(new int[] { card1, card2, card3 });
        }
        else if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            //2家
            UI_DialogManage.setShowClock(1);
            UI_PlayGame.GetSingle().m_dataManage.secondPosSize = 20;
            UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        }
        else if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            //3家
            UI_DialogManage.setShowClock(2);
            UI_PlayGame.GetSingle().m_dataManage.thirdPosSize = 20;
            UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        }
        UI_PlayGame.GetSingle().m_dataManage.laiziCard = 0;//睐子
        // laiziCard is set to 0 before the read, and again in the catch, so a read that throws
        // leaves 0 rather than the previous round's value.
        try
        {
            UI_PlayGame.GetSingle().m_dataManage.laiziCard = Util.getPartOfBytes(result, 16, 1)[0];//睐子
            LogUtils.debug("setOrder", UI_PlayGame.GetSingle().m_dataManage.laiziCard + "------赖子牌是-------");
        }
        catch (Exception)
        {
            UI_PlayGame.GetSingle().m_dataManage.laiziCard = 0;
        }
        // Only the chosen seat's owner gets buttons mode 2. Every other player sees the buttons
        // hidden.
        if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            LogUtils.debug("setButtonShow", "57===" + 1);
            UI_DialogManage.setButtonShow(2, 0);
        }
        else
        {
            LogUtils.debug("setButtonShow", "57===" + 2);
            UI_DialogManage.setButtonShow(0, 0);
        }
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
        UI_PlayGame.GetSingle().updateLandlordCards(card1, card2, card3, UI_PlayGame.GetSingle().m_dataManage.laiziCard);
        // Ratet is overwritten with this packet's rate, replacing the value GetDIzhu stored. Bomb
        // and rocket plays later double it in GetCardTypeInfo.
        MSystem.Ratet = completeRate;
        UI_PlayGame.GetSingle().setMask(true);
        return true;
    }

    // 同步游戏状态
    public bool GameState(CReadPacket packet)
    {
        // Without GameSendCard the turn is not applied. Instead the reconnect sequence runs: a
        // heartbeat is sent, the connection is reopened and the room rejoined, reseiveHeatTime is
        // set 25 seconds in the past, a second heartbeat is sent, and false is returned.
        // PlayerSendCard repeats the same sequence.
        if (!UI_PlayGame.GameSendCard)
        {
            UI_Message.GetSingle().SetConnectMsg("正在重连");
            MSystem.SetReconnect();
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10f);
            ClientNetMgr.GetSingle().reConnectServer();
            ClientSendDataMgr.GetSingle().GetMain().JionRoom();
            UI_PlayGame.reseiveHeatTime = DateTime.Now.AddSeconds(-25d);
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10f);
            return false;
        }
        UI_PlayGame.GetSingle().setMask(true);
        // Body: a time byte, the acting seat byte, a clean-table flag byte, a hint count byte,
        // then that many hints. Each hint is an int length followed by that many card bytes.
        // Example: a count of 2 with lengths 1 and 2 puts the hints at offsets 12–22 (4+1 bytes,
        // then 4+2 bytes).
        byte[] data = packet.GetPacketByte();
        int index = 8;
        byte looseTime = Util.getPartOfBytes(data, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        if (TimeClockManage.GetSingle())
            TimeClockManage.GetSingle().server_time = looseTime;
        //获得当前是哪家出牌
        byte resultsCardsPos = Util.getPartOfBytes(data, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        // play_pos is kept so that a later pass in PlayerSendCard, which carries no seat, can be
        // attributed to this seat.
        UI_PlayGame.GetSingle().play_pos = resultsCardsPos;
        #region 是否清空桌面
        byte isCleanTableBoolean = Util.getPartOfBytes(data, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        #endregion
        #region 提示牌
        byte helpCardCount = Util.getPartOfBytes(data, index, 1)[0];
        index += 1;
       List<HelpCard> helpCard = new List<HelpCard>();
        for (int i = 0; i < helpCardCount; i++)
        {
            int cardlength = Util.lBytesToInt(Util.getPartOfBytes(data, index, 4));
            index += 4;
            // If a hint length runs past the buffer, the handler returns false after the mask,
            // server_time and play_pos have already been updated. helpCard is published only once
            // every hint has parsed.
            if (!HasBytes(data, index, cardlength))
                return false;
            HelpCard cardlist = new HelpCard();
            for (int j = 0; j < cardlength; j++)
            {
                byte scard = Util.getPartOfBytes(data, index, 1)[0];
                index += 1;
                cardlist.Add(scard);
            }
            helpCard.Add(cardlist);
        }
        UI_PlayGame.GetSingle().helpCard = helpCard;
        for (int i = 0; i < helpCard.Count; i++)
        {
            Debug.Log("第" + i + "副提示牌");
            for (int j = 0; j < helpCard[i].arrCard.Count; j++)
            {
                    Debug.Log(helpCard[i].arrCard[j]);
            }
           
        }
        #endregion
        LogUtils.debug("同步游戏状态-----80---当前出牌的人-:" + resultsCardsPos + "-----是否清空桌面----:" + (isCleanTableBoolean == 0 ? "清空" : "保留"));

        // Prompt index is the seat's local position + 5: the acting seat's prompt is cleared.
        UI_DialogManage.setPrompt(Common.GetLocalPos(resultsCardsPos) + 5, PlayGamePrompt.Null, null);

        CardAni.GetSingle().ClearCard(resultsCardsPos);

        #region 清空桌面
        // A flag of 0 clears the table. compareCard is nulled, so the next PlayerSendCard passes
        // isCompareCard as true. The shared pile and all three effects are cleared, and the
        // tracked combination is reset to style 255, NUMBER_NULL and a count of zero.
        if (isCleanTableBoolean == 0)
        {
            UI_PlayGame.GetSingle().compareCard = null;
            CardAni.GetSingle().ClearCard(4);
            UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
            UI_PlayGame.GetSingle().cCardMode.cCardStyle = 255;
            UI_PlayGame.GetSingle().cCardMode.cCardNumber = CCard.NUMBER_NULL;
            UI_PlayGame.GetSingle().cCardMode.cCardCount = 0;
            CardAni.GetSingle().CloseEffect(0);
            CardAni.GetSingle().CloseEffect(1);
            CardAni.GetSingle().CloseEffect(2);
        }
        #endregion
        CardAni.GetSingle().CloseEffect(resultsCardsPos);
        bool buttonsShown = true;
        // The local seat gets buttons mode 2 with the clean flag as the second argument. Any other
        // seat has the buttons hidden.
        if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            buttonsShown = UI_DialogManage.setButtonShow(2, isCleanTableBoolean);
            LogUtils.debug("setButtonShow", "80===" + 1);
        }
        else
        {
            LogUtils.debug("setButtonShow", "80===" + 2);
            buttonsShown = UI_DialogManage.setButtonShow(0, 0);
        }
        // Clock index 0, 1 or 2 follows the local, second or third seat. A seat matching none
        // leaves the clock as it was.
        if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            UI_DialogManage.setShowClock(0);
        }
        else if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            UI_DialogManage.setShowClock(1);
        }
        else if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            UI_DialogManage.setShowClock(2);
        }

        return true;
    }

    // 报警提示
    public bool SingleCard(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        int index = 8;
        // Only the seat byte at offset 8 is read, and it is handed to Player_SingleCard2.
        byte pos = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        UI_PlayGame.GetSingle().Player_SingleCard2(pos);
        return true;
    }


    // 玩家出牌
    public bool PlayerSendCard(CReadPacket packet)
    {
        // Runs the same reconnect sequence as GameState when GameSendCard is clear.
        if (!UI_PlayGame.GameSendCard)
        {
            UI_Message.GetSingle().SetConnectMsg("正在重连");
            MSystem.SetReconnect();
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10f);
            ClientNetMgr.GetSingle().reConnectServer();
            ClientSendDataMgr.GetSingle().GetMain().JionRoom();
            UI_PlayGame.reseiveHeatTime = DateTime.Now.AddSeconds(-25d);
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10f);
            return false;
        }
        byte[] bs = packet.GetPacketByte();
        int index = 8;
        #region 包体
        // Body: a result byte and an action byte, then, for a play, style, seat, count and that
        // many card bytes. A nonzero result shows a message for codes 1 to 3, shows nothing for
        // other codes, and returns before any table state changes.
        byte resultsCardsRet = Util.getPartOfBytes(bs, index, 1)[0];
        index += 1;//这里存储出牌是否成功的信息

        if (resultsCardsRet > 0)
        {
            if (resultsCardsRet == 1)
            {
                UI_Message.GetSingle().Mees("请按规则出牌", 3);
            }
            else if (resultsCardsRet == 2)
            {
                UI_Message.GetSingle().Mees("首先必出黑桃三", 3);
            }
            else if (resultsCardsRet == 3)
            {
                UI_Message.GetSingle().Mees("报单必出最大牌", 3);
            }
            return true;
        }

        byte resultsCardsAction = Util.getPartOfBytes(bs, index, 1)[0];//出牌动作 不出1
        index += 1;
        // A pass carries no seat byte, so the seat is taken from play_pos set by the last
        // GameState. A seat with no payersArray entry is voiced as sex 1, as on a play.
        if (resultsCardsAction == 1)//不出
        {
            // Action 1 returns from this branch, so style, seat and cards below are parsed only
            // for other action values.
            int localPos = Common.GetLocalPos(UI_PlayGame.GetSingle().play_pos);
            UI_DialogManage.setPrompt(localPos, PlayGamePrompt.Buchu, null);
            #region 音效

            SetGameStateAudio(resultsCardsAction, (byte)(UI_PlayGame.payersArray.ContainsKey(UI_PlayGame.GetSingle().play_pos) ? UI_PlayGame.payersArray[UI_PlayGame.GetSingle().play_pos].getSex() : 1), CardType.c1, null, false);
            #endregion
            return true;
        }
        byte resultsCardsStyle = Util.getPartOfBytes(bs, index, 1)[0];
        index += 1;
        // cCardStyle is written before GetCardTypeInfo runs, because that method reads the style
        // only from this shared field.
        UI_PlayGame.GetSingle().cCardMode.cCardStyle = resultsCardsStyle;//牌类型
        byte resultsCardsPos = Util.getPartOfBytes(bs, index, 1)[0];//当前牌玩家
        index += 1;
        // When the local seat is the one playing, its buttons are hidden and the clock set to
        // index 4 before the cards are read.
        if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            UI_DialogManage.setButtonShow(0, 0);
            UI_DialogManage.setShowClock(4);
        }

        byte resultsCardsCount = Util.getPartOfBytes(bs, index, 1)[0];//牌的张数
        index += 1;
        LogUtils.debug("setOrder", resultsCardsRet + "------resultsCardsRet-------");
        LogUtils.debug("setOrder", resultsCardsAction + "------resultsCardsAction-------");
        LogUtils.debug("setOrder", resultsCardsStyle + "------出牌resultsCardStyle-------");
        LogUtils.debug("setOrder", resultsCardsPos + "------resultsCardsPos-------");
        LogUtils.debug("setOrder", resultsCardsCount + "------resultsCardsCount-------");
        List<LaiziCard> cards = new List<LaiziCard>();
        UI_PlayGame.GetSingle().cCardMode.cCardCount = resultsCardsCount;
        for (int i = 0; i < resultsCardsCount; i++)
        {
            byte tempCard = Util.getPartOfBytes(bs, index, 1)[0];
            index += 1;
            //当前玩家的牌
            LaiziCard checkCards = new LaiziCard(0, tempCard, tempCard);
            Debug.Log(tempCard);
            cards.Add(checkCards);
        }
        #endregion
        LogUtils.debug("出牌后的状态-----81---出牌成功了吗-:" +
            (resultsCardsRet == 0 ? "成功" : "失败") + "-----出牌人的位置----:" + resultsCardsPos + "-----出牌人状态----:" + (resultsCardsAction == 0 ? "出牌" : "不出")
            + " ,自己的位置" + UI_PlayGame.GetSingle().m_dataManage.myPos + "  " + MSystem.SelfPos);

        int[] playCards = new int[resultsCardsCount];
        for (int i = 0; i < resultsCardsCount; i++)
        {
            playCards[i] = cards[i].getSrcCard();
            LogUtils.debug("setOrder", "playCards[i]=" + playCards[i]);
        }
        if (resultsCardsRet != 0)
        {
            return true;
        }
        //0 出牌、1 不出牌
        bool isCompareCard = UI_PlayGame.GetSingle().compareCard == null ? true : false;
        // GetCardTypeInfo also doubles MSystem.Ratet for bomb and rocket styles, so it must run
        // once per play. Calling it again for the same packet would double the rate twice.
        CardType cardType = GetCardTypeInfo(resultsCardsAction);

        // An empty play leaves the previous compareCard in place.
        if (playCards.Length > 0)
        {
            UI_PlayGame.GetSingle().compareCard = playCards;
        }

        int tempSex = 1;
        // If the seat is missing from payersArray, the lookup throws and the catch keeps the
        // default sex of 1, so the audio still plays.
        try
        {
            tempSex = UI_PlayGame.payersArray[resultsCardsPos].getSex();
        }
        catch (Exception)
        {
            LogUtils.debug("getSex", "出错了");
        }
        SetGameStateAudio(resultsCardsAction, (byte)tempSex, cardType, playCards, isCompareCard);

        // Only action 0 animates cards onto the table. The per-seat helpers below still run for
        // other action values.
        if (resultsCardsAction == 0)
        {
            CardAni.GetSingle().SetCardAni(resultsCardsPos, cards, cardType);
        }
        // The seat is matched against the local, second and third positions. A seat matching none
        // updates no hand or counter.
        if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            //	myPos
            SendCard_MY(resultsCardsAction, playCards, (byte)tempSex);
            UI_DialogManage.SetAllCardDown();
        }
        else if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            //	secondPos 
            SendCard_Second(resultsCardsAction, playCards, (byte)tempSex);
        }
        else if (resultsCardsPos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            //	thirdPos 
            SendCard_Third(resultsCardsAction, playCards, (byte)tempSex);
        }

        return true;
    }

    /// <summary>
    /// Maps the shared cCardStyle to a CardType for audio and animation by comparing it with the
    /// CCardManager constants in turn. Three bomb styles map to c4 and the rocket style to cxx, and
    /// all four double MSystem.Ratet when the action is 0. Example: Ratet 3 with the rocket style
    /// leaves Ratet at 6 and returns cxx. An unmatched style returns c0 and leaves the rate
    /// unchanged.
    /// </summary>
    public static CardType GetCardTypeInfo(byte resultsCardsAction)
    {
        CardType cardType;
        if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_single)
        {
            cardType = CardType.c1;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_double)
        {
            cardType = CardType.c2;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three)
        {
            cardType = CardType.c3;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three_single)
        {
            cardType = CardType.c31;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three_double)
        {
            cardType = CardType.c32;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three_list)
        {
            cardType = CardType.c111222;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three_list_single)
        {
            cardType = CardType.c11122234;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_three_list_double)
        {
            cardType = CardType.c1112223344;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_bomb_and_single)
        {
            cardType = CardType.c411;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_bomb_and_double)
        {
            cardType = CardType.c422;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_single_list)
        {
            cardType = CardType.c123;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_double_list)
        {
            cardType = CardType.c1122;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_bomb3)
        {
            if (resultsCardsAction == 0)
            {//牌型判断，并倍率
                MSystem.Ratet *= 2;
            }
            cardType = CardType.c4;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_bomb2)
        {
            if (resultsCardsAction == 0)
            {//牌型判断，并倍率
                MSystem.Ratet *= 2;
            }
            cardType = CardType.c4;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_bomb1)
        {
            if (resultsCardsAction == 0)
            {//牌型判断，并倍率
                MSystem.Ratet *= 2;
            }
            cardType = CardType.c4;
        }
        else if (UI_PlayGame.GetSingle().cCardMode.cCardStyle == CCardManager.card_style_rocket)
        {
            if (resultsCardsAction == 0)
            {//牌型判断，并倍率
                MSystem.Ratet *= 2;
            }
            cardType = CardType.cxx;
        }
        else
        {
            cardType = CardType.c0;
        }
        return cardType;
    }

    /// <summary>
    /// Action 1 picks one of three clips at random. Random.Range(0, 3) with int bounds yields 0, 1
    /// or 2, which sArray maps to choices 1 to 3. Sex 1 selects the first clip set and any other
    /// value the second. Any other action plays the generic play sound, then playSound with the
    /// card type, the cards, the lead flag and the sex.
    /// </summary>
    public static void SetGameStateAudio(byte resultsCardsAction, byte tempSex, CardType cardType, int[] playCards, bool isCompareCard)
    {
        if (resultsCardsAction == 1)
        {
            int[] sArray = new int[3] { 1, 2, 3 };
            int tempI = UnityEngine.Random.Range(0, 3);
            LogUtils.debug(sArray[tempI] + string.Empty);
            if (sArray[tempI] == 1)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(100, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(43, 5f);
                }
            }
            else if (sArray[tempI] == 2)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(101, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(44, 5f);
                }
            }
            else if (sArray[tempI] == 3)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(102, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(45, 5f);
                }
            }
        }
        else
        {
            AudioManage.Getsinle().SetAudio((int)AudioStruct.出牌, 5f);
            AudioManage.Getsinle().playSound(cardType, playCards, isCompareCard,tempSex);
        }
    }

    /// <summary>
    /// Updates the local hand through upDateCards, passing laiziCard. For action 0 it then checks
    /// playerList.Count: exactly one card left plays the last-card voice for the given sex and
    /// calls Player_SingleCard(0).
    /// </summary>
    public static void SendCard_MY(byte resultsCardsAction, int[] playCards, byte tempSex)
    {//	myPos
        UI_DialogManage.setShowClock(4);
        if (resultsCardsAction == 1)
        {
            UI_DialogManage.setPrompt(0, PlayGamePrompt.Buchu, null);
        }
        UI_PlayGame.GetSingle().m_dataManage.upDateCards(playCards, 3, UI_PlayGame.GetSingle().m_dataManage.laiziCard);
        if (resultsCardsAction == 0)
        {
            LogUtils.debug("cardSize", "playerList=" + UI_PlayGame.GetSingle().m_dataManage.playerList.Count);
            if (UI_PlayGame.GetSingle().m_dataManage.playerList.Count == 1)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(103, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(50, 5f);
                }
                UI_PlayGame.GetSingle().Player_SingleCard(0);
            }
        }
    }

    /// <summary>
    /// The seat's count drops by the number of cards played and is shown again alongside the third
    /// seat's count. Example: secondPosSize 20 and a play of 4 leaves 16. Reaching exactly 1 on a
    /// play fires the last-card voice and Player_SingleCard(1).
    /// </summary>
    public static void SendCard_Second(byte resultsCardsAction, int[] playCards, byte tempSex)
    {
        //	secondPos 

        UI_DialogManage.setShowClock(4);
        if (resultsCardsAction == 1)
        {
            UI_DialogManage.setPrompt(1, PlayGamePrompt.Buchu, null);
        }
        UI_PlayGame.GetSingle().m_dataManage.secondPosSize -= playCards.Length;
        UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        if (resultsCardsAction == 0)
        {
            LogUtils.debug("cardSize", "secondPosSize=" + UI_PlayGame.GetSingle().m_dataManage.secondPosSize);
            if (UI_PlayGame.GetSingle().m_dataManage.secondPosSize == 1)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(103, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(50, 5f);
                }
                UI_PlayGame.GetSingle().Player_SingleCard(1);
            }
        }
    }

    /// <summary>
    /// Works like SendCard_Second for the third seat, using thirdPosSize, prompt index 2 and
    /// Player_SingleCard(2).
    /// </summary>
    public static void SendCard_Third(byte resultsCardsAction, int[] playCards, byte tempSex)
    {
        //	thirdPos 

        UI_DialogManage.setShowClock(4);
        if (resultsCardsAction == 1)
        {
            UI_DialogManage.setPrompt(2, PlayGamePrompt.Buchu, null);
        }
        UI_PlayGame.GetSingle().m_dataManage.thirdPosSize -= playCards.Length;
        UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        if (resultsCardsAction == 0)
        {
            LogUtils.debug("cardSize", "thirdPosSize=" + UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
            if (UI_PlayGame.GetSingle().m_dataManage.thirdPosSize == 1)
            {
                if (tempSex == 1)
                {
                    AudioManage.Getsinle().SetAudio(103, 5f);
                }
                else
                {
                    AudioManage.Getsinle().SetAudio(50, 5f);
                }
                UI_PlayGame.GetSingle().Player_SingleCard(2);
            }
        }
    }

    // 游戏结束
    public bool EndOfGame(CReadPacket packet)
    {
        // gameOver, trusteeship and the landlord-card display are reset before the body is read.
        // Body: ten ints from offset 8 (a result value, three rates, three card types and three
        // gold changes), then two blocks of seat byte, count byte and cards starting at offset 48.
        UI_PlayGame.GetSingle().m_dataManage.gameOver = true;
        UI_DialogManage.ResetTrusteeship();
        UI_PlayGame.GetSingle().updateLandlordCards(1000, 0, 0, 0);
        byte[] result = packet.GetPacketByte();
        int index = 8;
        int isLandlordBoolean = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        // The first int is logged as a landlord-or-farmer result with 0 taking the landlord label.
        // The same value is compared with myPos below to choose the win or lose sounds and
        // SetGameOver's first argument.
        LogUtils.debug("showRecharge", "谁赢了:" + (isLandlordBoolean == 0 ? "地主赢" : "农民赢"));
        int lordRatet = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int lord1Rate = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int lord2Rate = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int lorCardType = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int lord1CardType = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int lord2CardType = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int get_gold0 = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int get_gold1 = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        int get_gold2 = Util.lBytesToInt(Util.getPartOfBytes(result, index, 4));
        index += 4;
        LogUtils.debug("showRecharge", "欢乐豆get_gold0：" + get_gold0);
        LogUtils.debug("showRecharge", "欢乐豆get_gold1：" + get_gold1);
        LogUtils.debug("showRecharge", "欢乐豆get_gold2：" + get_gold2);
        // The per-round result dialog is skipped when GameCurNum equals GameMaxNum. Every other
        // step below still runs.
        if( UI_DialogManage.GameCurNum != UI_DialogManage.GameMaxNum)
            UI_PlayGame.GetSingle().SetGameOver(isLandlordBoolean == UI_PlayGame.GetSingle().m_dataManage.myPos, new int[] { lordRatet, lord1Rate, lord2Rate }, new int[] { lorCardType, lord1CardType, lord2CardType }, new int[] { get_gold0, get_gold1, get_gold2 });

        UI_DialogManage.IsTrusteeship = false;

        LogUtils.debug("limit1", MSystem.limit1 + "------gold-" + MSystem.gold + "---MSystem.limit2--" + MSystem.limit2);
        if (isLandlordBoolean == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            AudioManage.Getsinle().SetAudio(46, 5);
            AudioManage.Getsinle().SetAudio(118, 5);
        }
        else
        {
            AudioManage.Getsinle().SetAudio(47, 5);
            AudioManage.Getsinle().SetAudio(117, 5);
        }
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
        UI_DialogManage.setShowClock(4);
        LogUtils.debug("setButtonShow", "82===" + 1);
        UI_DialogManage.setButtonShow(0, 0);
        LogUtils.debug("showRecharge", "MSystem.gold=" + MSystem.gold + ";MSystem.limit1=" + MSystem.limit1 + ";MSystem.limit2=" + MSystem.limit2);

        LogUtils.debug("setOrder", "------------------游戏结束------------------------");
        // Exactly two blocks are read. Each block's cards are animated at that block's seat, and
        // empty blocks are skipped.
        for (int i = 0; i < 2; i++)
        {
            byte lastPos = Util.getPartOfBytes(result, index, 1)[0];
            index += 1;
            byte lastPosCardCount = Util.getPartOfBytes(result, index, 1)[0];
            index += 1;
            LogUtils.debug("setOrder", "-----------------------结果------------------lastPos-------------" + lastPos + "  " + lastPosCardCount);
            List<LaiziCard> cards = new List<LaiziCard>();
            for (int j = 0; j < lastPosCardCount; j++)
            {
                byte tempCard = Util.getPartOfBytes(result, index, 1)[0];
                index += 1;
                //当前玩家的牌
                LaiziCard checkCards = new LaiziCard(0, tempCard, tempCard);
                cards.Add(checkCards);
                Debug.Log(tempCard);

            }
            if (cards.Count > 0)
                CardAni.GetSingle().SetCardAni(lastPos, cards, CardType.c0);
        }
        // Final reset: the mask is turned off, the complete position cleared and Ratet zeroed.
        // playGame_OnOver is set, which makes DelePlayers drop leave notices. playCard and
        // GameSendCard are cleared, so the next SendCard is accepted and turn packets start a
        // reconnect until it arrives.
        UI_PlayGame.GetSingle().setMask(false);
        UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
        UI_PlayGame.GetSingle().ResetAllCardPos();
        MSystem.Ratet = 0;
        UI_PlayGame.playGame_OnOver = true;
        UI_PlayGame.playCard = false;
        UI_PlayGame.GameSendCard = false;
        return true;
    }

    // 用户聊天消息
    public bool Talk(CReadPacket packet)
    {


        // Not bound in RegistAllHandle, and returns true without reading the packet.
        return true;
    }

    // 通知消息
    public bool Message(CReadPacket packet)
    {

        // Bound to opcode 14, so such packets are consumed and acknowledged with no effect.
        return true;
    }

    // 玩家准备
    public bool PlayerReady(CReadPacket packet)
    {
        LogUtils.debug("showReadyDialog", "----" + 90);
        byte[] result = packet.GetPacketByte();
        // Marks the seat at offset 8 with ready code 3. DelePlayers passes code 1 and the reset
        // calls pass code 2.
        byte readyPos = Util.getPartOfBytes(result, 8, LengthResult.Byte)[0];
        LogUtils.debug("showReadyDialog", "--准备--" + readyPos);
        UI_PlayGame.GetSingle().m_dataManage.setReady(readyPos, 3);
        return true;
    }


    public bool ChangeGame(CReadPacket packet)
    {
        // Not bound in RegistAllHandle, and returns true.
        return true;
    }

    public bool NeedGold(CReadPacket packet)
    {
        // Not bound in RegistAllHandle, and returns true.
        return true;
    }

    // 托管消息
    public bool Tuoguan(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        LogUtils.debug("tag93", "-------------" + result);
        // Only packets naming the local seat change any state. Action 1 hides the buttons and sets
        // IsTrusteeship. Any other action clears IsTrusteeship and reads a state int at 10–13, the
        // clean flag at 15 and a seat at 16; the byte at 14 is not read.
        byte pos = Util.getPartOfBytes(result, 8, LengthResult.Byte)[0];
        byte trusteeShipAction = Util.getPartOfBytes(result, 9, 1)[0];
        LogUtils.debug("tag93", "-------------trusteeShipAction=" + trusteeShipAction
            + "---trusteeShipAction=" + trusteeShipAction + "--myView.myPos=" + UI_PlayGame.GetSingle().m_dataManage.myPos);
        if (UI_PlayGame.GetSingle().m_dataManage.myPos == pos)
        {
            if (trusteeShipAction == 1)
            {
                LogUtils.debug("setButtonShow", "93===" + 1);
                UI_DialogManage.setButtonShow(0, 0);
                UI_DialogManage.IsTrusteeship = true;
            }
            else
            {
                UI_DialogManage.IsTrusteeship = false;
                int state = Util.lBytesToInt(Util.getPartOfBytes(result, 10, 4));
                byte isCleanTableBoolean = Util.getPartOfBytes(result, 15, 1)[0];
                byte resultsCardsPos = Util.getPartOfBytes(result, 16, 1)[0];
                LogUtils.debug("tag93", "------------reconnectionCheck-" + isCleanTableBoolean + "  reconnectionPos:" + resultsCardsPos + "  trusteeShipState:" + state);
                // When auto-play is cancelled during the local player's turn, the matching buttons
                // come back: state 2 for bidding, state 3 for playing with isCleanTableBoolean as
                // the flag.
                if (UI_PlayGame.GetSingle().m_dataManage.myPos == resultsCardsPos)
                {
                    if (state == 2)
                    {
                        //是否叫地主1
                        LogUtils.debug("setButtonShow", "93===" + 2);
                        UI_DialogManage.setButtonShow(1, 0);
                    }
                    else if (state == 3)
                    {
                        //是否打牌2
                        LogUtils.debug("setButtonShow", "93===" + 3);
                        UI_DialogManage.setButtonShow(2, isCleanTableBoolean);
                    }
                }
            }

        }

        return true;
    }

    // 断线重连
    public bool ReConnect(CReadPacket packet)
    {
        UI_PlayGame.GetSingle().m_dataManage.gameOver = false;
        UI_PlayGame.GetSingle().SetReConnection(true);
        UI_DialogManage.CloseLoadingGame();
        byte[] result = packet.GetPacketByte();
        // Body: a state int at 8, a count byte and that many hand cards. Only when the state is 2
        // do three blocks of count byte plus cards follow, and a time byte comes last. Because the
        // blocks are conditional, the time byte's offset depends on the state. Example: state 1
        // with 5 cards puts it at offset 18. State 2 with the same hand and blocks of 0, 2 and 0
        // cards puts it at 23.
        int index = 8;
        LogUtils.debug("reconnectionResults", "------rooType------" + UI_PlayGame.rooType);

        #region 游戏状态
        int gameState = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        LogUtils.debug("reconnectionResults", "------当前状态------" + gameState);
        #endregion
        #region 当前玩家剩余几张牌
        byte currentRateCount = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        byte[] currentRateCards = Util.getPartOfBytes(result, index, currentRateCount);
        index += currentRateCount;
        // A hand of exactly one card triggers the single-card indicator for seat 0 before the hand
        // is shown.
        if (currentRateCount == 1)
        {
            UI_PlayGame.GetSingle().Player_SingleCard(0);
        }
        UI_PlayGame.GetSingle().startGame(currentRateCards, false);
        LogUtils.debug("reconnectionResults", currentRateCount + "------还剩多少张牌------" + currentRateCards.Length);
        for (int i = 0; i < currentRateCards.Length; i++)
        {
            LogUtils.debug("reconnectionResults", currentRateCards[i] + string.Empty);
        }
        #endregion

        // 背景音乐
        AudioManage.Getsinle().SetBackGroundAudio(2);
        // The opponents' counts are shown from values m_dataManage already holds, since this
        // packet does not carry them.
        UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        // 当前为准备状态
        if (gameState == 1)
        {
            UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
            UI_PlayGame.GetSingle().setMask(false);
        }
            // 当前为开始游戏状态
        else if (gameState == 2)
        {
                UI_PlayGame.GetSingle().setMask(true);
                UI_PlayGame.GetSingle().updateUserIcon();
                #region 各家桌面的牌
                LogUtils.debug("setOrder", "-----------------------重连结果-------------------------------");
                int totalCardCount = 0;
                // Blocks are read in order 0, 1, 2 and animated with the loop index as the seat,
                // using CardType.c1 for every block.
                for (int i = 0; i < 3; i++)
                {
                    List<LaiziCard> cards = new List<LaiziCard>();
                    byte typeCount = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
                    index += 1;
                    totalCardCount += typeCount;
                    LogUtils.debug("setOrder", typeCount + "----------------------typeCount-------------------------------");
                    for (int j = 0; j < typeCount; j++)
                    {
                        byte tempCard = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
                        index += 1;
                        LaiziCard checkCards = new LaiziCard(0, tempCard, tempCard);
                        cards.Add(checkCards);
                    }
                    if (cards.Count > 0)
                        CardAni.GetSingle().SetCardAni(i, cards, CardType.c1);
                }
                #endregion
        }

        #region 出牌状态
        byte looseTime = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        TimeClockManage.GetSingle().server_time = looseTime;//时间
        #endregion
        // Play resumes after this point: trusteeship is cleared, BeginPlay is called and
        // GameSendCard is set, so later GameState and PlayerSendCard packets are applied.
        UI_DialogManage.IsTrusteeship = false;
        UI_DialogManage.BeginPlay();
        UI_PlayGame.GameSendCard = true;
        return true;
    }

    // 充值成功
    public bool AddGold(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();

        // Not bound in RegistAllHandle. It adds the int at offset 8 to MSystem.gold and shows the
        // new total, so a negative value lowers it.
        int buyGold = Util.lBytesToInt(Util.getPartOfBytes(result, 8, LengthResult.Int));
        MSystem.gold += buyGold;
        LogUtils.debug("RechargeResults", "!!!!!!!!!!!!!!!!!!!!!!!!rechargeGold=" + buyGold);
        LogUtils.debug("RechargeResults", "!!!!!!!!!!!!!!!!!!!!!!!!rechargeGold=" + buyGold);
        LogUtils.debug("RechargeResults", "!!!!!!!!!!!!!!!!!!!!!!!!rechargeGold=" + buyGold);
        LogUtils.debug("RechargeResults", "!!!!!!!!!!!!!!!!!!!!!!!!rechargeGold=" + buyGold);
        UI_DialogManage.SetPlayerGoldNum(MSystem.gold);

        return true;
    }

    // 心跳
    public bool Heart(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        // Unlike the other handlers, this one reads from offset 0, taking GetPacketLen() bytes.
        byte[] time = Util.getPartOfBytes(result, 0, (int)packet.GetPacketLen());
        LogUtils.debug("接受到心跳包！！" + packet.GetPacketLen() + "  " + time);
        // The receive time is stamped on every heartbeat, replacing the 25-second backdate that
        // the reconnect sequence sets. If MSystem.Reconnecting is set, it is cleared and
        // SetEndConnectMsg is called.
        UI_PlayGame.reseiveHeatTime = System.DateTime.Now;
        //断线重连
        if (MSystem.Reconnecting)
        {
            MSystem.Reconnecting = false;
            UI_Message.GetSingle().SetEndConnectMsg();			
        }
        return true;
    }

    // 退出游戏
    public bool QuitGame(CReadPacket packet)
    {
        // 收到服务器返回的包与包的长度
        byte[] result = packet.GetPacketByte();
        // State 0 clears the play flags and loads the scene named Main through Unity's
        // Application.LoadLevel. State 1 shows a failure message, and any other value does
        // nothing.
        int state = Util.lBytesToInt(Util.getPartOfBytes(result, 8, LengthResult.Int));

        if (state == 0)
        {
            Debug.Log("请求退出成功");
            UI_PlayGame.playGame = false;
            UI_PlayGame.playCard = false;
            Application.LoadLevel("Main");
        }
        else if (state == 1)
        {
            // 退出失败
            UI_Message.GetSingle().Mees("返回大厅失败", 3);
        }
        return true;
    }


    // 封号
    public bool DeleGame(CReadPacket packet)
    {

        byte[] result = packet.GetPacketByte();
        // Body layout: the result code, the seconds left, a length-prefixed applicant name, a
        // length-prefixed refuser name, the vote state, then two counted lists of length-prefixed
        // names (those agreeing, then those waiting).
        int index = 8;
        // The result code (0 while the vote runs)
        int errorCode = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        Debug.Log(errorCode);
        // The seconds left to vote
        int time = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        //昵称
        int applicantLength = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, applicantLength))
            return false;
        string applicant = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, applicantLength));
        index += applicantLength;
        // The name of the player who refused
        int refuserLength = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, refuserLength))
            return false;
        string refuser = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, refuserLength));
        index += refuserLength;
        // The vote state (0 while this seat may still vote)
        int voteState = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        // The number of players agreeing
        int agreeCount = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        List<string> nicknamelist = new List<string>();
        // Each listed name needs at least its 4-byte length prefix, so a count above the remaining
        // bytes divided by 4 cannot fit and is rejected before the loop. Example: 18 bytes left
        // allows at most 4 names.
        if (agreeCount < 0 || agreeCount > (result.Length - index) / LengthResult.Int)
            return false;
        for (int i = 0; i < agreeCount; i++)
        {
            int nicknames = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
            index += LengthResult.Int;
            if (!HasBytes(result, index, nicknames))
                return false;
            string nickname = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, nicknames));
            index += nicknames;
            nicknamelist.Add(nickname);
        }
        int waitCount = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        List<string> listUserName = new List<string>();
        // The same bound applies to the waiting list and is computed after the agreeing names have
        // been consumed.
        if (waitCount < 0 || waitCount > (result.Length - index) / LengthResult.Int)
            return false;
        for (int i = 0; i < waitCount; i++)
        {
            int nicknames = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
            index += LengthResult.Int;
            if (!HasBytes(result, index, nicknames))
                return false;
            string nickname = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, nicknames));
            index += nicknames;
            listUserName.Add(nickname);
        }
        // Nothing is shown until every field has parsed, so any false return above leaves the
        // dialog untouched.
        UI_DialogManage.DeleGame_Gaming(errorCode, time, applicant, refuser, voteState, nicknamelist, listUserName);
        return true;
    }

    // 游戏结束
    public bool GameAllOver(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        int index = 8;
        // Reads five groups of three ints into three-element arrays, 60 bytes at offsets 8–67, and
        // passes all five arrays to GameAllOver_Open.
        int[] WinMun = new int[3];
        int[] sumWinMun = new int[3];
        int[] sumMun = new int[3];
        int[] gold = new int[3];
        int[] sur = new int[3];
        WinMun[0] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        WinMun[1] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        WinMun[2] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        UnityEngine.Debug.Log(WinMun[0] + "  " + WinMun[1] + "  " + WinMun[2]);
        sumWinMun[0] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sumWinMun[1] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sumWinMun[2] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        UnityEngine.Debug.Log(sumWinMun[0] + "  " + sumWinMun[1] + "  " + sumWinMun[2]);
        sumMun[0] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sumMun[1] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sumMun[2] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        UnityEngine.Debug.Log(sumMun[0] + "  " + sumMun[1] + "  " + sumMun[2]);
        gold[0] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        gold[1] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        gold[2] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        UnityEngine.Debug.Log(gold[0] + "  " + gold[1] + "  " + gold[2]);
        sur[0] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sur[1] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        sur[2] = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        UnityEngine.Debug.Log(gold[0] + "  " + gold[1] + "  " + gold[2]);
        UI_DialogManage.GameAllOver_Open(WinMun, sumWinMun, sumMun, gold, sur);
        // HaveDesk and GameSendCard are cleared after the dialog opens. With GameSendCard clear,
        // any later turn packet starts the reconnect sequence.
        MSystem.HaveDesk = false;
        UI_PlayGame.GameSendCard = false;
        return true;
    }
    //玩家在线状态
    public bool Online(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        int index = 8;
        // Two bytes, a seat at offset 8 and a state at offset 9, are passed unchanged to
        // SetPlayerOnlineState.
        byte posby = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index +=  LengthResult.Byte;
        byte onlineStatesby = Util.getPartOfBytes(result, index, LengthResult.Byte)[0];
        index += LengthResult.Byte;
        UnityEngine.Debug.Log(posby + "  " + onlineStatesby);
        UI_DialogManage.SetPlayerOnlineState(posby, onlineStatesby);
        return true;
    }
    //局数
    public bool GameNum(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        int index = 8;
        int curnum = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int maxnum = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index +=  LengthResult.Int;
        // The current count is shown one higher than received: 2 of 8 on the wire displays as 3 of
        // 8.
        curnum=curnum+1;
        UI_DialogManage.SetCurrentGameNumState(curnum, maxnum);
        return true;
    }

    public bool PlayerTalk(CReadPacket packet)
    {
        byte[] result = packet.GetPacketByte();
        // Body: player id, talk type, talk index, a length-prefixed URL and a length-prefixed
        // text, with both lengths checked by HasBytes. Type 1 shows a preset phrase when the index
        // is below 13 and a face otherwise. Type 2 shows the text, type 3 downloads audio from the
        // URL, and other types are parsed and then ignored.
        int index = 8;
        int playerid = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int talkType = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int talkIndex = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        int urlLength = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));//语音url大小
        index += LengthResult.Int;
        if (!HasBytes(result, index, urlLength))
            return false;
        string talkUrl = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, urlLength));
        index += urlLength;
        int nameLen = Util.lBytesToInt(Util.getPartOfBytes(result, index, LengthResult.Int));
        index += LengthResult.Int;
        if (!HasBytes(result, index, nameLen))
            return false;
        string talkStr = ServerTool.GetUTF8(Util.getPartOfBytes(result, index, nameLen));
        index += nameLen;

        if (talkType == 1)
        {
            if (talkIndex < 13)
            {
                UI_PlayGame.GetSingle().TalkTo_CommonStr(Common.GetTalkCommonStr(talkIndex), talkIndex, playerid);
            }
            else
            {
                UI_PlayGame.GetSingle().TalkTo_Face(talkIndex, playerid);
            }
        }
        else if (talkType == 2)
        {
            UI_PlayGame.GetSingle().TalkTo_NomalStr(talkStr, playerid);
        }
        else if (talkType == 3)
        {
            Button_plus.GetSingle().DownloadAudio(talkUrl, playerid);
        }
        return true;
    }
}
