/*
 * End-to-end table tests: each builds a Table of clients or a Server with guests, sends UI
 * commands (call, touch, press), then waits with Until or Expect for text in a printed node tree
 * or in a client's output. Card reads card codes from a printed hand so a test can pick cards by
 * value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>Table jobs: three client processes at one table against the server stand-in.</summary>
public class TableTests
{
    /// <summary>
    /// Captures the number after a_ on one index's line of a printed hand; index 15 over the line "
    /// 15 {a_40_2}" yields "40", and no such line yields an empty string.
    /// </summary>
    static string Card(string hand, int index) { return Regex.Match(hand, "\\n  " + index + " \\{a_(\\d+)_").Groups[1].Value; }

    [Fact]
    public void ARoomCreatedWithItsRulesShowsThemAndDealsItsHands()
    {
        using (var t = new Table(flag: 3, state: 1, hei3: false))
        {
            string title = t.Players[0].Show("UI_PlayGame");
            Assert.Contains("DeskID2 \"(15张)\"", title);
            Assert.Contains("第1/20局", title);
            Assert.Contains("shouju\n", title);
            Assert.Contains("15 (off)", t.Players[1].Show("UI_PlayGame/SelfCard"));
        }
    }

    [Fact]
    public void CreatingWithoutEnoughDiamondsIsRefused()
    {
        using (var server = new Server())
        using (var client = server.Guest("p1"))
        {
            // The balance is changed first and the client waits for its main screen to show
            // goldNumText 1, so the creation attempt meets the low balance.
            server.Send("diamonds 100001 -9");
            client.Until("UI_GameMain/Main_Game/upground", "goldNumText \"1\"");
            client.Send("call UI_GameMain.Button_CreateGame", "call UI_GameMain.Toggle_SetFlag 3", "call UI_GameMain.Button_CreateGame_Ok");
            client.Until("UI_Message", "钻石不够");
            Assert.DoesNotContain("[scene] PlayGame", client.Output);
        }
    }

    [Fact]
    public void JoiningAFullOrMissingRoomReopensTheKeypadWithTheError()
    {
        using (var t = new Table())
        using (var late = t.Server.Guest("p4"))
        {
            // The table already seats three, so a fourth guest is turned away from its room.
            Table.Join(late, t.Room);
            late.Until("UI_GameMain/JionGame", "人已满");
            late.Send("call UI_GameMain.Button_JionGameError_Close");
            // A number other than the table's own room is chosen, so this join meets a room the
            // test never created.
            Table.Join(late, t.Room == "99999" ? "99998" : "99999");
            late.Until("UI_GameMain/JionGame", "房间不存在");
            late.Send("call UI_GameMain.Button_JionGame_Dele", "call UI_GameMain.Button_JionGame_Button 7", "call UI_GameMain.Button_JionGame_Close");
            late.Until("UI_GameMain", "JionGame (off)");
        }
    }

    [Fact]
    public void JoiningADissolvedRoomShowsItsError()
    {
        using (var t = new Table(seated: 1))
        using (var late = t.Server.Guest("p2"))
        {
            // Expect is given this output offset, so only text printed after the dissolve is sent
            // can satisfy it.
            int from = t.Players[0].Output.Length;
            t.Players[0].Send("call UI_PlayGame.Button_DeleGame_Creater", "call UI_PlayGame.Button_DeleGame_Creater_OK");
            t.Players[0].Expect("[scene] Main", 20, from);
            Table.Join(late, t.Room);
            late.Until("UI_GameMain/JionGame", "房间已解散");
        }
    }

    [Fact]
    public void TheHeadOfASeatShowsItsPlayer()
    {
        using (var t = new Table())
        {
            t.Players[0].Send("call UI_PlayGame.Button_ClickHead 1");
            string head = t.Players[0].Until("UI_PlayGame/Players", "    Info\n      Image\n        name \"游客100002\"");
            Assert.Contains("ID:100002", head);
            t.Players[0].Send("call UI_PlayGame.Button_CloseHead");
            t.Players[0].Until("UI_PlayGame/Players", "HeadInfo (off)");
            Assert.Equal(3, Regex.Matches(t.Players[0].Show("UI_PlayGame/Players"), " Info \\(off\\)").Count);
        }
    }

    [Fact]
    public void TheFirstLeadMustHoldTheSpadeThree()
    {
        using (var t = new Table())
        {
            // The leader holds {a_3_3} yet plays card 0 alone, which must be refused under the
            // default rules that the other tests replace with hei3: false.
            Client lead = t.Turn();
            string hand = lead.Show("UI_PlayGame/SelfCard");
            Assert.Contains("{a_3_3}", hand);
            lead.Send("touch UI_PlayGame/SelfCard/0", "call UI_PlayGame.Button_Chupai");
            lead.Until("UI_Message", "首先必出黑桃三");
        }
    }

    [Fact]
    public void TouchingAndDraggingRaisesCardsAndReselectLowersThem()
    {
        using (var t = new Table(hei3: false))
        {
            Client c = t.Players[0];
            // Three cards are touched in one command; waiting for card 2's line makes sure the
            // hand is printed before the raised cards are counted.
            c.Send("touch UI_PlayGame/SelfCard/0 UI_PlayGame/SelfCard/1 UI_PlayGame/SelfCard/2");
            string hand = c.Until("UI_PlayGame/SelfCard", "  2 {");
            Assert.Equal(3, Regex.Matches(c.Until("UI_PlayGame/SelfCard", "} up"), "\\} up").Count);
            c.Send("call UI_PlayGame.Button_Chongxuan");
            // The pause gives the reselect time to lower the cards before the single Show
            // snapshot.
            Thread.Sleep(300);
            Assert.DoesNotContain("} up", c.Show("UI_PlayGame/SelfCard"));
        }
    }

    [Fact]
    public void APlayIsShownAtEveryTableAndTheNextPlayerIsHinted()
    {
        using (var t = new Table(hei3: false))
        {
            Client lead = t.Turn();
            string hand = lead.Show("UI_PlayGame/SelfCard");
            // Card 15's code is read before it is played, so each client's CardAni can be searched
            // for the same code under b_.
            string low = Card(hand, 15);
            lead.Send("touch UI_PlayGame/SelfCard/15", "call UI_PlayGame.Button_Chupai");
            foreach (Client c in t.Players) c.Until("UI_PlayGame/CardAni", "{b_" + low + "_");
            Client next = t.Turn();
            next.Send("call UI_PlayGame.Button_Tishi");
            next.Until("UI_PlayGame/SelfCard", "} up");
        }
    }

    [Fact]
    public void AnIllegalPlayIsRefused()
    {
        using (var t = new Table(hei3: false))
        {
            Client lead = t.Turn();
            string hand = lead.Show("UI_PlayGame/SelfCard");
            // Codes divided by 4 fall into groups, for example 12 and 17 give 3 and 4; the first
            // index from 1 to 15 whose group differs from card 0's is touched together with card
            // 0.
            int other = Enumerable.Range(1, 15).First(i => int.Parse(Card(hand, i)) / 4 != int.Parse(Card(hand, 0)) / 4);
            lead.Send("touch UI_PlayGame/SelfCard/0 UI_PlayGame/SelfCard/" + other, "call UI_PlayGame.Button_Chupai");
            lead.Until("UI_Message", "请按规则出牌");
        }
    }

    [Fact]
    public void PassingShowsNotPlayingAtEveryTable()
    {
        using (var t = new Table(hei3: false))
        {
            Client lead = t.Turn();
            lead.Send("touch UI_PlayGame/SelfCard/15", "call UI_PlayGame.Button_Chupai");
            // The pauses let the play and then the pass reach all three clients before each one is
            // read.
            Thread.Sleep(1000);
            Client next = t.Turn();
            next.Send("call UI_PlayGame.Button_Buchu");
            Thread.Sleep(2000);
            foreach (Client c in t.Players) Assert.Matches("_\\d \\{lord_speak_pass\\}", c.Until("UI_PlayGame/Prompt", "{lord_speak_pass}"));
        }
    }
}
