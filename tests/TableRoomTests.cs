/*
 * Uses a Table of three Clients to check what happens around a room: leaving and coming back, the
 * owner dissolving before and during a game, chat, settings stored in option.txt, the invite text,
 * and reconnecting after a key press or a silent server. AskToDissolve opens a vote that three
 * tests then settle by agreeing, refusing or letting it time out. Hand trims the SelfCard dump so
 * that it can be compared before and after a reconnect. Lobby checks read which roomN children of
 * middleground are on or off.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>Table jobs around the room: leaving and coming back, dissolving, chat, settings, invite, reconnect.</summary>
public class TableRoomTests
{
    [Fact]
    public void LeavingBetweenRoundsKeepsTheSeatAndTheLobbyLeadsBackToIt()
    {
        using (var t = new Table())
        {
            Client c = t.Players[1];
            c.Send("call UI_PlayGame.Button_Top_Back");
            // The back dialog is opened and cancelled, then confirmed during the round, and the
            // client refuses with a message instead of leaving.
            c.Until("UI_PlayGame", "\n  QuitGame\n");
            c.Send("call UI_PlayGame.Button_Top_Back_Esc");
            c.Until("UI_PlayGame", "\n  QuitGame (off)\n");
            c.Send("call UI_PlayGame.Button_Top_Back", "call UI_PlayGame.Button_Over_Quit");
            c.Until("UI_Message", "返回大厅失败");
            // All seats are put under Button_Top_Tuoguan so the round ends; the first two then
            // quit to the lobby from the result panel, which is allowed between rounds.
            foreach (Client p in t.Players) p.Send("call UI_PlayGame.Button_Top_Tuoguan");
            foreach (Client p in t.Players.Take(2))
            {
                p.Until("UI_PlayGame", "\n  GameOver\n", 60);
                int from = p.Output.Length;
                p.Send("call UI_PlayGame.Button_Over_Quit");
                p.Expect("[scene] Main", 20, from);
            }
            // In the lobby the owner sees room3 on and room1 off, and c, which is Players[1], sees
            // room4 on and room2 off.
            Assert.Contains("room3\n", t.Players[0].Until("UI_GameMain/Main_Game/middleground", "room1 (off)"));
            Assert.Contains("room4\n", c.Until("UI_GameMain/Main_Game/middleground", "room2 (off)"));
            int back = c.Output.Length;
            // Button_BackToGame returns c to its own desk, confirmed by a DeskID equal to t.Room.
            c.Send("call UI_GameMain.Button_BackToGame");
            c.Expect("[scene] PlayGame", 20, back);
            c.Until("UI_PlayGame/titilebar", "DeskID \"" + t.Room + "\"");
        }
    }

    [Fact]
    public void LeavingBeforeTheGameGivesUpTheSeat()
    {
        using (var t = new Table(seated: 2))
        {
            Client c = t.Players[1];
            // Players[0] first sees Players[1] on its right; once that player leaves, the name
            // there turns off, so the seat is free again.
            t.Players[0].Until("UI_PlayGame/Players/right", "\n  name \"游客100002\"");
            int from = c.Output.Length;
            c.Send("call UI_PlayGame.Button_Top_Back", "call UI_PlayGame.Button_Over_Quit");
            c.Expect("[scene] Main", 20, from);
            // room4 is off in this player's lobby.
            c.Until("UI_GameMain/Main_Game/middleground", "room4 (off)");
            t.Players[0].Until("UI_PlayGame/Players/right", "\n  name (off)");
        }
    }

    [Fact]
    public void TheOwnerDissolvesBeforeTheGameAndEveryoneGoesBackToTheLobby()
    {
        using (var t = new Table(seated: 2))
        {
            Client owner = t.Players[0], other = t.Players[1];
            owner.Send("call UI_PlayGame.Button_DeleGame_Creater");
            // The dialog's text is awaited and the dialog cancelled once before the real dissolve.
            owner.Until("UI_PlayGame/DeleGame_Creater", "游戏未开始解散房间不会扣除房卡");
            owner.Send("call UI_PlayGame.Button_DeleGame_Creater_ESc");
            owner.Until("UI_PlayGame", "DeleGame_Creater (off)");
            int from = owner.Output.Length;
            owner.Send("call UI_PlayGame.Button_DeleGame_Creater", "call UI_PlayGame.Button_DeleGame_Creater_OK");
            owner.Expect("[scene] Main", 20, from);
            // The other seat is shown DeleGame_NoCreate and must press it to reach the lobby.
            other.Until("UI_PlayGame", "\n  DeleGame_NoCreate\n");
            from = other.Output.Length;
            other.Send("call UI_PlayGame.Button_DeleGame_NoCreate");
            other.Expect("[scene] Main", 20, from);
            // Both lobbies end with room3 and room4 off.
            foreach (Client c in t.Players) Assert.Contains("room3 (off)", c.Until("UI_GameMain/Main_Game/middleground", "room4 (off)"));
        }
    }

    /// <summary>The owner asks to dissolve during the game; the others are shown the vote with its countdown.</summary>
    static void AskToDissolve(Table t)
    {
        t.Players[0].Send("call UI_PlayGame.Button_DeleGame_Gaming");
        t.Players[0].Until("UI_PlayGame/DeleGame_Creater", "确定要申请解散房间吗？");
        t.Players[0].Send("call UI_PlayGame.Button_DeleGame_Creater_OK");
        foreach (Client c in t.Players.Skip(1))
        {
            string vote = c.Until("UI_PlayGame/DeleGame_Gaming", "申请解散游戏");
            Assert.Contains("玩家【游客100001】", vote);
            // The countdown must read between 10 and 30; the owner is already shown as agreeing
            // while the others wait, and each has an Agree button.
            Assert.Matches("Time\n +Text \"([12][0-9]|30)\"", vote);
            Assert.Contains("state1 \"同意\"", vote);
            Assert.Contains("state2 \"等待\"", vote);
            Assert.Contains("\n  Agree\n", vote);
        }
    }

    [Fact]
    public void ADissolveAgreedByAllSendsEveryoneBackToTheLobby()
    {
        using (var t = new Table())
        {
            AskToDissolve(t);
            t.Agree(t.Players);
        }
    }

    [Fact]
    public void ARefusedDissolveKeepsTheGame()
    {
        using (var t = new Table())
        {
            AskToDissolve(t);
            // The argument 0 refuses. Every table then shows the failure naming Players[1] with no
            // success button, and t.Turn() shows that play goes on.
            t.Players[1].Send("call UI_PlayGame.Button_SendAgreeDeleGame 0");
            foreach (Client c in t.Players)
            {
                Assert.Contains("SucButton (off)", c.Until("UI_PlayGame/DeleGame_Gaming_result", "由于 游客100002 拒绝解散游戏，解散失败"));
                c.Send("call UI_PlayGame.Button_DeleGame_Gaming_Result_Fail");
                c.Until("UI_PlayGame", "DeleGame_Gaming_result (off)");
            }
            t.Turn();
        }
    }

    [Fact]
    public void AnUnansweredDissolveTimesOutAndDissolves()
    {
        using (var t = new Table())
        {
            AskToDissolve(t);
            // Nobody answers: the countdown reaches a value starting with 1 within 25 seconds, and
            // the timeout result shows within 30.
            t.Players[1].Until("UI_PlayGame/DeleGame_Gaming/Time", "Text \"1", 25);
            foreach (Client c in t.Players) c.Until("UI_PlayGame/DeleGame_Gaming_result", "由于时间到了，解散成功", 30);
        }
    }

    [Fact]
    public void ChatShowsAPhraseAFaceAndATextOnTheSpeakersSeatEverywhere()
    {
        using (var t = new Table())
        {
            Client speaker = t.Players[0];
            // seat[i] is the PlayerTalk child in which Players[i] shows the speaker: 0 on its own
            // table, 2 for Players[1] and 1 for Players[2].
            int[] seat = { 0, 2, 1 };
            // Talk_Index 1 switches to the face list with the talk list off; index 0 with Talk_Str
            // 2 then sends a fixed phrase together with its voice fix_msg_3_m.
            speaker.Send("call UI_PlayGame.Button_Top_Talk", "call UI_PlayGame.Talk_Index 1");
            string chat = speaker.Until("UI_PlayGame/ChatInterface", "\n  face\n");
            Assert.Contains("talk (off)", chat);
            speaker.Send("call UI_PlayGame.Talk_Index 0", "call UI_PlayGame.Talk_Str 2");
            for (int i = 0; i < 3; i++) t.Players[i].Until("UI_PlayGame/PlayerTalk/PlayerTalk_" + seat[i], "str\n    text \"不要走决战到天亮。\"");
            foreach (Client c in t.Players) c.Expect("[audio] play fix_msg_3_m");
            speaker.Send("call UI_PlayGame.Button_Top_Talk", "call UI_PlayGame.Talk_Index 1", "call UI_PlayGame.Talk_Str 13");
            for (int i = 0; i < 3; i++) t.Players[i].Until("UI_PlayGame/PlayerTalk/PlayerTalk_" + seat[i], "face {13}");
            // The typed text is passed from InputField through @, and the field is empty again
            // once the chat closes.
            speaker.Send("call UI_PlayGame.Button_Top_Talk", "set UI_PlayGame/ChatInterface/InputField 大家好", "call UI_PlayGame.Talk_SendText @UI_PlayGame/ChatInterface/InputField");
            for (int i = 0; i < 3; i++) t.Players[i].Until("UI_PlayGame/PlayerTalk/PlayerTalk_" + seat[i], "str\n    text \"大家好\"");
            speaker.Send("call UI_PlayGame.Button_Top_Talk", "call UI_PlayGame.Talk_Close");
            Assert.Contains("InputField []", speaker.Until("UI_PlayGame", "ChatInterface (off)"));
        }
    }

    [Fact]
    public void SettingsStopTheMusicAndAreReadBackAtTheNextStart()
    {
        string data;
        using (var t = new Table())
        {
            Client c = t.Players[0];
            data = c.DataPath;
            c.Send("call UI_PlayGame.Button_Top_Setting");
            c.Until("UI_PlayGame", "\n  Setting\n");
            int from = c.Output.Length;
            // Both volumes are set and both audio toggles turned off, each applied by its setter
            // reading the control through @; the music must stop after the saved output point.
            c.Send("set UI_PlayGame/Setting/Volume1 0.3", "call UI_PlayGame.Setting_SetVolume1 @UI_PlayGame/Setting/Volume1",
                "set UI_PlayGame/Setting/Volume2 0.6", "call UI_PlayGame.Setting_SetVolume2 @UI_PlayGame/Setting/Volume2",
                "set UI_PlayGame/Setting/Audio1 false", "call UI_PlayGame.Setting_audio1 @UI_PlayGame/Setting/Audio1",
                "set UI_PlayGame/Setting/Audio2 false", "call UI_PlayGame.Setting_audio2 @UI_PlayGame/Setting/Audio2");
            c.Expect("[audio] stop lord_play_bg1", 20, from);
            c.Send("call UI_PlayGame.Setting_Close");
            c.Until("UI_PlayGame", "Setting (off)");
            // From its third line on, option.txt holds the two volumes and the two toggles, in
            // that order.
            Assert.Equal(new[] { "0.3", "0.6", "False", "False" }, File.ReadAllLines(Path.Combine(data, "option.txt")).Skip(2));
        }
        // A new server and a client using the same DataPath check that the stored settings keep
        // the lobby music off and stay unchanged.
        using (var server = new Server())
        using (var again = server.Client(null, data))
        {
            again.Until("UI_Login/Login", "\n  start\n");
            again.Send("call UI_Login.Button_Login p1");
            again.Expect("[scene] Main");
            Assert.DoesNotContain("[audio] play BackAudio1", again.Output);
            Assert.Equal(new[] { "0.3", "0.6", "False", "False" }, File.ReadAllLines(Path.Combine(data, "option.txt")).Skip(2));
        }
    }

    [Fact]
    public void TheInviteFromTheTableHoldsTheRoomTheRulesAndTheRounds()
    {
        // The shared text must carry the room number, 15张 and 20局 for these Table options.
        using (var t = new Table(flag: 3, state: 1, hei3: false, seated: 1))
        {
            t.Players[0].Send("call UI_PlayGame.Button_Invitefriend");
            t.Players[0].Expect("[share] WeChat");
            Assert.Contains("[15张] 房号[" + t.Room + "]速来一起[20局]跑得快啊!", t.Players[0].Output);
            t.Players[0].Until("UI_Message", "分享成功");
        }
    }

    /// <summary>The hand as shown, without what the client printed meanwhile.</summary>
    static string Hand(Client c)
    {
        string shown = c.Show("UI_PlayGame/SelfCard");
        // The text before the SelfCard header, which is client output printed meanwhile, is
        // dropped; Substring throws if the header is missing.
        return shown.Substring(shown.IndexOf("\nSelfCard\n"));
    }

    [Fact]
    public void KeyYReconnectsAtTheTableRestoresTheHandAndPlayGoesOn()
    {
        using (var t = new Table(hei3: false))
        {
            Client c = t.Turn();
            string hand = Hand(c);
            int from = c.Output.Length;
            // After key Y the reconnect message shows, the background music plays again after the
            // saved point, and the message box turns off.
            c.Send("key Y");
            c.Until("UI_Message", "正在重连");
            c.Expect("[audio] play lord_play_bg1", 20, from);
            c.Until("UI_Message", "Connect (off)");
            // The hand is the same and it is still c's turn, so c plays child 15 and every table
            // sees the card.
            Assert.Equal(hand, Hand(c));
            Assert.Same(c, t.Turn());
            c.Send("touch UI_PlayGame/SelfCard/15", "call UI_PlayGame.Button_Chupai");
            foreach (Client p in t.Players) p.Until("UI_PlayGame/CardAni", "{b_");
        }
    }

    [Fact]
    public void AServerSilentForOver30SecondsIsReconnectedAtTheTableAndTheHandRestored()
    {
        using (var t = new Table(hei3: false))
        {
            Client c = t.Players[1];
            string hand = Hand(c);
            // The server is signalled STOP and the client shows the reconnect message within 45
            // seconds; CONT is sent later.
            t.Server.Signal("STOP");
            c.Until("UI_Message", "正在重连", 45);
            // Still silent: the client gives the link up and dials again (a pending heartbeat would otherwise revive it).
            Thread.Sleep(6000);
            int from = c.Output.Length;
            t.Server.Signal("CONT");
            c.Expect("[audio] play lord_play_bg1", 30, from);
            Assert.Equal(hand, Hand(c));
            // After the restore, whoever has the turn plays its child 15 and c sees the card.
            Client lead = t.Turn();
            lead.Send("touch UI_PlayGame/SelfCard/15", "call UI_PlayGame.Button_Chupai");
            c.Until("UI_PlayGame/CardAni", "{b_");
        }
    }
}
