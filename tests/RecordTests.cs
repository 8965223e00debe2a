/*
 * Plays a real round at a three-player Table with every seat under Button_Top_Tuoguan, dissolves
 * the room, then works through the lobby's record list, a round's detail and the replay scene by
 * sending commands to Client. PlayOneRound returns the owner to the lobby and hands it back, so
 * each record test starts there. AskReplay only types and sends an id, while Replay also waits for
 * the PlayGame scene. The replay id is read from the detail panel's luxiang field and reused by
 * more than one client.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Records and replays of the rounds really played.</summary>
public class RecordTests
{
    /// <summary>One round played by trusteeship, then the room dissolved by everyone: the owner and the first joiner are back in the lobby.</summary>
    static Client PlayOneRound(Table t)
    {
        // Every seat is put under the button first, so the round finishes with no test input; the
        // 120-second wait on GameOver covers the whole hand being played.
        foreach (var c in t.Players) c.Send("call UI_PlayGame.Button_Top_Tuoguan");
        foreach (var c in t.Players) c.Until("UI_PlayGame", "  GameOver\n", 120);
        Client owner = t.Players[0];
        // The owner's dissolve request and its confirmation go in one batch; the second player
        // must see the vote panel before Table.Agree is called for both.
        owner.Send("call UI_PlayGame.Button_DeleGame_Gaming", "call UI_PlayGame.Button_DeleGame_Creater_OK");
        t.Players[1].Until("UI_PlayGame", "  DeleGame_Gaming\n");
        t.Agree(owner, t.Players[1]);
        return owner;
    }

    /// <summary>A replay id typed into the lobby's video box and sent.</summary>
    static void AskReplay(Client client, string id)
    {
        client.Send("call UI_GameMain.Button_Quit_CheckVideo_Show", "set UI_GameMain/checkvideo/accountPass " + id, "call UI_GameMain.Button_Quit_CheckVideo");
    }

    /// <summary>A replay id sent, and the replay's table loaded.</summary>
    static void Replay(Client client, string id)
    {
        // The output length is read before the id is sent and passed to Expect as its start,
        // because the client already printed a PlayGame scene line when it first sat at the table.
        int from = client.Output.Length;
        AskReplay(client, id);
        client.Expect("[scene] PlayGame", 20, from);
    }

    [Fact]
    public void APlayedMatchIsListedWithTheDetailOfItsRoundsAndReplayedToItsEnd()
    {
        using (var t = new Table(hei3: false))
        {
            Client owner = PlayOneRound(t);
            owner.Send("call UI_GameMain.Button_GameRecord");
            // The list is awaited until it names the room just played, t.Room followed by the room
            // suffix.
            string list = owner.Until("UI_GameMain/GameRecord", t.Room + "号房间");
            Assert.Contains("Name_2 \"游客100003\"", list);
            // The @ argument passes the index field of the first list row, which opens the detail
            // of that match.
            owner.Send("call UI_GameMain.Button_Record_OpenInfo @UI_GameMain/GameRecord/Scroll View/Viewport/Content/1/index");
            string detail = owner.Until("UI_GameMain/GameRecordInfo", "luxiang \"");
            // score1 may be negative, hence the optional minus sign in the pattern.
            Assert.Matches("score1 \"-?\\d+\"", detail);
            owner.Send("call UI_GameMain.Button_Record_CloseInfo");
            owner.Until("UI_GameMain", "GameRecordInfo (off)");
            owner.Send("call UI_GameMain.Button_GameRecord_Close");
            owner.Until("UI_GameMain", "GameRecord (off)");
            // The record panel was closed, so it is opened again and reached through the same
            // first row; from marks where the replay scene line must appear.
            int from = owner.Output.Length;
            owner.Send("call UI_GameMain.Button_GameRecord", "call UI_GameMain.Button_Record_OpenInfo @UI_GameMain/GameRecord/Scroll View/Viewport/Content/1/index",
                "call UI_GameMain.Button_LookVD @UI_GameMain/GameRecordInfo/backGround2/Scroll View/Viewport/Content/1/index");
            owner.Expect("[scene] PlayGame", 20, from);
            // The replay runs to its end with no input, up to 150 seconds; the client then returns
            // to Main and the detail panel is shown again.
            owner.Until("UI_Message", "播放完毕返回首页...", 150);
            from = owner.Output.Length;
            owner.Expect("[scene] Main", 20, from);
            owner.Until("UI_GameMain/GameRecordInfo", "luxiang \"");
        }
    }

    [Fact]
    public void ARoundIsReplayedFromItsIdWithEveryHandFaceUpAndStoppedWhileDealing()
    {
        using (var t = new Table(hei3: false))
        {
            Client owner = PlayOneRound(t);
            owner.Send("call UI_GameMain.Button_GameRecord");
            owner.Until("UI_GameMain/GameRecord", t.Room + "号房间");
            owner.Send("call UI_GameMain.Button_Record_OpenInfo @UI_GameMain/GameRecord/Scroll View/Viewport/Content/1/index");
            // Groups[1] holds the digits inside the quotes, so luxiang "123" gives the id "123".
            string id = Regex.Match(owner.Until("UI_GameMain/GameRecordInfo", "luxiang \""), "luxiang \"(\\d+)\"").Groups[1].Value;
            Replay(owner, id);
            // In the replay the left seat's ShowCard holds {b_ entries, so another player's hand
            // is shown face up, and CardAni shows a played card.
            owner.Until("UI_PlayGame/Players/left/ShowCard", "{b_");
            owner.Until("UI_PlayGame/CardAni", "_0_0 {b_", 20);
            // The quit dialog is opened and then cancelled, checking that cancelling keeps the
            // replay running; Button_Over_Quit then really leaves it.
            owner.Send("call UI_PlayGame.Button_StepGame_Quit");
            owner.Until("UI_PlayGame", "  QuitGame_StepPlay\n");
            owner.Send("call UI_PlayGame.Button_StepQuit_Esc");
            owner.Until("UI_PlayGame", "QuitGame_StepPlay (off)");
            int from = owner.Output.Length;
            owner.Send("call UI_PlayGame.Button_Over_Quit");
            owner.Expect("[scene] Main", 20, from);
            Replay(owner, id);
            // Stop is called right after the scene loads; two seconds later the left seat still
            // shows no card, so stopping during the deal halts it.
            owner.Send("call StepPlayGame.Stop");
            Thread.Sleep(2000);
            Assert.DoesNotContain("{b_", owner.Show("UI_PlayGame/Players/left/ShowCard"));
            // A second player replays the same id, so a replay is not tied to the owner.
            Client other = t.Players[1];
            Replay(other, id);
            from = other.Output.Length;
            other.Send("call UI_PlayGame.Button_Over_Quit");
            other.Expect("[scene] Main", 20, from);
            // After leaving the replay this player creates a new room; its left seat must show no
            // cards three seconds later, so no replayed card carries over into a live table.
            other.Send("call UI_GameMain.Button_CreateGame", "call UI_GameMain.Button_CreateGame_Ok");
            other.Until("UI_PlayGame/titilebar", "DeskID \"");
            Thread.Sleep(3000);
            Assert.DoesNotContain("{b_", other.Show("UI_PlayGame/Players/left/ShowCard"));
        }
    }

    [Fact]
    public void AReplayIdThatIsNotANumberIsRefused()
    {
        using (var server = new Server())
        using (var client = server.Guest("p1"))
        {
            // A non-number and zero both get the refusal message, and the server output then holds
            // no gate 92 line, so neither id was sent on.
            AskReplay(client, "abc");
            client.Until("UI_Message", "请输入正确的录像ID");
            AskReplay(client, "0");
            client.Until("UI_Message", "请输入正确的录像ID");
            Assert.DoesNotContain("gate 92", server.Output);
        }
    }
}
