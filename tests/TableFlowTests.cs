/*
 * Drives rounds at a three-player Table through Client commands and checks turns and the clock,
 * Button_Top_Tuoguan play, the one-card rule, round and match results, and the deal. The helpers
 * poll the shown UI: Buttons tells whether a seat's chupai child is on, and Within retries a check
 * every 100 ms until a deadline. PassTo makes the other seats press Button_Buchu until the wanted
 * seat has the buttons, and PlayOut hands stalled seats to the server until an end panel shows at
 * every table. Seat order is fixed: the next seat is (seat + 1) % 3 and the one before is (seat +
 * 2) % 3.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>The table's flow: turns and the clock, trusteeship, the last card, round and match end, the deal.</summary>
public class TableFlowTests
{
    /// <summary>
    /// Only "  chupai" followed straight by a newline counts, so a child listed as "chupai (off)"
    /// means the seat has no play buttons.
    /// </summary>
    static bool Buttons(Client c) { return c.Show("UI_PlayGame/PlayButton").Contains("  chupai\n"); }

    /// <summary>
    /// The deadline is checked only after a failed poll, so a check that passes at once never times
    /// out; at 100 ms a sleep, 60 seconds allows about 600 polls.
    /// </summary>
    static void Within(int seconds, Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            Thread.Sleep(100);
        }
    }

    [Fact]
    public void TheSeatToPlayIsShownWithItsClockAndWhoCannotBeatPassesByItself()
    {
        using (var t = new Table(hei3: false))
        {
            Client lead = t.Turn();
            int seat = Array.IndexOf(t.Players, lead);
            // For example, lead at seat 2 gives next = seat 0 and prev = seat 1.
            Client next = t.Players[(seat + 1) % 3], prev = t.Players[(seat + 2) % 3];
            // time reads the lead's own clock, TimeClock_0; the next seat sees it as TimeClock_2
            // and the seat before as TimeClock_1, which the two asserts below check.
            Func<int> time = () => int.Parse(Regex.Match(lead.Show("UI_PlayGame/TimeClock"), "  TimeClock_0\n    Time \"(\\d+)\"").Groups[1].Value);
            int before = time();
            Assert.Contains("  TimeClock_2\n    Time \"", next.Show("UI_PlayGame/TimeClock"));
            Assert.Contains("  TimeClock_1\n    Time \"", prev.Show("UI_PlayGame/TimeClock"));
            Assert.False(Buttons(next) || Buttons(prev));
            // After 1.5 seconds the number must have dropped, so the clock counts down.
            Thread.Sleep(1500);
            Assert.True(time() < before);
            lead.Send("touch UI_PlayGame/SelfCard/0", "call UI_PlayGame.Button_Chupai");
            // Child 15 turning off means the hand went from 16 cards to 15.
            lead.Until("UI_PlayGame/SelfCard", "  15 (off)");
            Client passer = null;
            // Seats that can play press Button_Tishi then Button_Chupai. The loop ends at the
            // first seat shown yaobuqi, which must then turn off by itself while every table shows
            // the pass prompt.
            Within(60, () =>
            {
                foreach (Client c in t.Players)
                {
                    string buttons = c.Show("UI_PlayGame/PlayButton");
                    if (buttons.Contains("  yaobuqi\n")) passer = c;
                    else if (buttons.Contains("  chupai\n"))
                    {
                        c.Send("call UI_PlayGame.Button_Tishi", "call UI_PlayGame.Button_Chupai");
                        Thread.Sleep(500);
                    }
                }
                return passer != null;
            });
            passer.Until("UI_PlayGame/PlayButton", "yaobuqi (off)");
            foreach (Client c in t.Players) c.Until("UI_PlayGame/Prompt", "{lord_speak_pass}");
        }
    }

    /// <summary>Until it is who's turn, the others pass (by the button, or by themselves).</summary>
    static void PassTo(Client who, params Client[] others)
    {
        Within(60, () =>
        {
            foreach (Client c in others)
                if (Buttons(c))
                {
                    c.Send("call UI_PlayGame.Button_Buchu");
                    // The pause after each Button_Buchu lets the turn move on before the next seat
                    // is read.
                    Thread.Sleep(300);
                }
            return Buttons(who);
        });
    }

    [Fact]
    public void InTrusteeshipTheServerPlaysForMeUntilITakeOver()
    {
        using (var t = new Table())
        {
            Client me = t.Turn();
            // Ids start at 100001 in seat order, so me at seat 1 is matched by "gate 42 from
            // 100002" in the server's output.
            string id = "gate 42 from " + (100001 + Array.IndexOf(t.Players, me));
            me.Send("call UI_PlayGame.Button_Top_Tuoguan");
            // Right after the button the server plays for me: my hand drops to 15 and every table
            // shows the card {b_3_3}.
            me.Until("UI_PlayGame/SelfCard", "  15 (off)");
            foreach (Client c in t.Players) c.Until("UI_PlayGame/CardAni", "{b_3_3}");
            Assert.False(Buttons(me));
            me.Send("call UI_PlayGame.Button_Top_Tuoguan");
            // Taking over sends a second such line from my id, so two matches mean both switches
            // reached the server.
            Within(20, () => Regex.Matches(t.Server.Output, id).Count == 2);
            PassTo(me, t.Players.Where(c => c != me).ToArray());
            string hand = me.Show("UI_PlayGame/SelfCard");
            Assert.Contains("  14 {a_", hand);
            Assert.Contains("  15 (off)", hand);
        }
    }

    /// <summary>Plays the card at that place in the hand and waits until the hand holds `left` cards.</summary>
    static void Play(Client c, int card, int left)
    {
        // Button_Chongxuan first clears any earlier selection, so only the touched card is played.
        c.Send("call UI_PlayGame.Button_Chongxuan", "touch UI_PlayGame/SelfCard/" + card, "call UI_PlayGame.Button_Chupai");
        c.Until("UI_PlayGame/SelfCard", "  " + left + " (off)");
    }

    [Fact]
    public void OneCardLeftShowsTheBadgeWithItsVoiceAndTheSeatBeforeMustLeadItsHighest()
    {
        using (var t = new Table(hei3: false))
        {
            Client lead = t.Turn();
            int seat = Array.IndexOf(t.Players, lead);
            Client next = t.Players[(seat + 1) % 3], prev = t.Players[(seat + 2) % 3];
            // The lead plays its first card each turn, from 15 left down to 2, and the others pass
            // back; the next Play leaves it with one card.
            for (int left = 15; left > 1; left--)
            {
                Play(lead, 0, left);
                PassTo(lead, next, prev);
            }
            Play(lead, 1, 1);
            // Each table shows dizhu on the lead from its own side: self for the lead, left for
            // next, right for prev.
            lead.Until("UI_PlayGame/Players/self/head", "dizhu\n");
            next.Until("UI_PlayGame/Players/left/head", "dizhu\n");
            prev.Until("UI_PlayGame/Players/right/head", "dizhu\n");
            foreach (Client c in t.Players) c.Expect("play lord_v_remain1");
            // Once next passes, prev leads one card down to 15 and the others pass back. Its last
            // card, child 14, is then refused with a message, because the seat before a one-card
            // player must lead its highest card.
            PassTo(prev, next);
            Play(prev, 0, 15);
            PassTo(prev, lead, next);
            prev.Send("call UI_PlayGame.Button_Chongxuan", "touch UI_PlayGame/SelfCard/14", "call UI_PlayGame.Button_Chupai");
            prev.Until("UI_Message", "报单必出最大牌");
        }
    }

    [Fact]
    public void ARoundEndShowsTheResultAtEveryTableAndTheNextRoundIsDealtWhenAllAreReady()
    {
        using (var t = new Table())
        {
            foreach (Client c in t.Players) c.Send("call UI_PlayGame.Button_Top_Tuoguan");
            // With every seat under Button_Top_Tuoguan the round finishes unattended, within 120
            // seconds.
            foreach (Client c in t.Players) c.Until("UI_PlayGame/GameOver", "\nGameOver\n", 120);
            string result = t.Players[0].Show("UI_PlayGame/GameOver/Bottom");
            foreach (Client c in t.Players) Assert.Equal(result, c.Show("UI_PlayGame/GameOver/Bottom"));
            // Names are matched as 游客1000 followed by two literal dots; each seat's _b field is a
            // number followed by 个.
            Assert.Equal(3, Regex.Matches(result, "_n \"游客1000\\.\\.\"").Count);
            Assert.Equal(3, Regex.Matches(result, "_b \"\\d+个\"").Count);
            // The _g scores of the three seats add up to zero.
            Assert.Equal(0, Regex.Matches(result, "_g \"(-?\\d+)\"").Cast<Match>().Sum(m => int.Parse(m.Groups[1].Value)));
            var left = Regex.Matches(result, "_c \"(\\d+)张\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The winner is the seat with 0 cards left; the test takes the _c entries to be in
            // seat order, so index 0 is Players[0].
            int winner = left.IndexOf("0");
            for (int i = 0; i < 3; i++) Assert.Contains(i == winner ? "play lord_gamewin" : "play lord_gamelose", t.Players[i].Output);
            // Players[2] goes back to the lobby while the other two restart; Players[0] then sees
            // both its own and its right seat's ready marks.
            int from = t.Players[2].Output.Length;
            t.Players[2].Send("call UI_PlayGame.Button_Over_Quit");
            t.Players[2].Expect("[scene] Main", 20, from);
            t.Players[0].Send("call UI_PlayGame.Button_Over_Restart");
            t.Players[1].Send("call UI_PlayGame.Button_Over_Restart");
            t.Players[0].Until("UI_PlayGame/PlayerReady", "  right\n");
            t.Players[0].Until("UI_PlayGame/PlayerReady", "  self\n");
            // Output lengths are saved before Players[2] returns, so each shuffle sound must come
            // after that point; the second round (第2/10局) starts only when all three are back.
            int[] dealt = t.Players.Select(c => c.Output.Length).ToArray();
            t.Players[2].Send("call UI_GameMain.Button_BackToGame");
            for (int i = 0; i < 3; i++)
            {
                t.Players[i].Until("UI_PlayGame/titilebar", "第2/10局", 30);
                t.Players[i].Expect("play lord_s_shuff_card", 20, dealt[i]);
            }
        }
    }

    /// <summary>Until every table shows the panel, whoever is left with the play buttons for a second is put in trusteeship.</summary>
    static void PlayOut(Table t, string panel)
    {
        // last keeps each seat's buttons plus hand from the previous poll; a seat that still shows
        // chupai with the same text a second later has stalled and gets Button_Top_Tuoguan.
        // Setting shown to null after that send stops the next poll from matching it and pressing
        // again at once.
        var last = new string[3];
        Within(180, () =>
        {
            for (int i = 0; i < 3; i++)
            {
                string shown = t.Players[i].Show("UI_PlayGame/PlayButton") + t.Players[i].Show("UI_PlayGame/SelfCard");
                if (shown.Contains("  chupai\n") && shown == last[i])
                {
                    t.Players[i].Send("call UI_PlayGame.Button_Top_Tuoguan");
                    shown = null;
                }
                last[i] = shown;
            }
            Thread.Sleep(1000);
            return t.Players.All(c => c.Show("UI_PlayGame/" + panel).Contains("\n" + panel + "\n"));
        });
    }

    [Fact]
    public void AfterTheLastRoundTheMatchSummaryIsShownSharedAndLeft()
    {
        using (var t = new Table())
        {
            foreach (Client c in t.Players) c.Send("call UI_PlayGame.Button_Top_Tuoguan");
            // Nine rounds are played out and restarted, each confirmed by the title 第n/10局; the
            // tenth ends at GameAllOver instead of GameOver.
            for (int round = 1; round < 10; round++)
            {
                PlayOut(t, "GameOver");
                foreach (Client c in t.Players) c.Send("call UI_PlayGame.Button_Over_Restart");
                foreach (Client c in t.Players) c.Until("UI_PlayGame/titilebar", "第" + (round + 1) + "/10局", 30);
            }
            PlayOut(t, "GameAllOver");
            string summary = t.Players[0].Show("UI_PlayGame/GameAllOver/Info");
            foreach (Client c in t.Players) Assert.Equal(summary, c.Show("UI_PlayGame/GameAllOver/Info"));
            // Names and IDs run from 100001 to 100003 by seat.
            for (int i = 0; i < 3; i++) Assert.Contains("name \"游客10000" + (i + 1) + "\"\n    ID \"ID:10000" + (i + 1) + "\"", summary);
            // Over the three seats the first numbers of the win "a/b" fields add up to 10, one
            // winner per round, and a + b is 10 for each seat.
            var wins = Regex.Matches(summary, "win \"(\\d+)/(\\d+)\"").Cast<Match>().ToList();
            Assert.Equal(10, wins.Sum(m => int.Parse(m.Groups[1].Value)));
            Assert.All(wins, m => Assert.Equal(10, int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value)));
            Assert.Equal(0, Regex.Matches(summary, "scores \"(-?\\d+)\"").Cast<Match>().Sum(m => int.Parse(m.Groups[1].Value)));
            // Exactly one bare win child is on in the summary.
            Assert.Single(Regex.Matches(summary, "\n    win\n"));
            Client p1 = t.Players[0];
            p1.Send("call UI_PlayGame.Button_GameAllOver_Share");
            p1.Expect("[share] WeChat");
            p1.Until("UI_Message", "分享成功");
            // Sharing leaves Screenshot.png in the client's DataPath.
            Assert.True(File.Exists(Path.Combine(p1.DataPath, "Screenshot.png")));
            int from = p1.Output.Length;
            p1.Send("call UI_PlayGame.Button_GameAllOver_Quit");
            p1.Expect("[scene] Main", 20, from);
        }
    }

    [Fact]
    public void TheHandIsDealtCardByCardHighestFirst()
    {
        // Table seats only two players; the third joins here, so the deal is watched from its
        // start.
        using (var t = new Table(seated: 2))
        using (Client third = Table.Join(t.Server.Guest("p3"), t.Room))
        {
            Client first = t.Players[0];
            // When child 0 first shows, child 15 is still off, so cards appear one at a time.
            Assert.Contains("  15 (off)", first.Until("UI_PlayGame/SelfCard", "  0 {a_", 30));
            string hand = first.Until("UI_PlayGame/SelfCard", "  15 {a_");
            // The 16 numbers after {a_ must be in descending order, so 14, 12, 12, 3 passes while
            // 3, 14 fails.
            var cards = Regex.Matches(hand, "\\{a_(\\d+)_").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(16, cards.Count);
            Assert.Equal(cards.OrderByDescending(c => c), cards);
            Assert.Contains("第1/10局", first.Show("UI_PlayGame/titilebar"));
        }
    }
}
