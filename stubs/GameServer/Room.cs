// Stand-in for the game's server (not the real one): rooms and the table - seats, a shuffled deal, turns with
// hints from the project's own HelpManager, plays judged by its own CCardManager, rounds and scores, the match
// end, the dissolve vote, trusteeship, table chat, and the records and replays of the rounds really played.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static Program;

class Room
{
    static readonly MethodInfo CheckCardMode = typeof(CCardManager).GetMethod("CheckCardMode", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    const byte Seconds = 15;
    public int Id, Type, Hei3, Rounds, Round = -1, Turn, Last;
    public Player Owner;
    public Player[] Seats = new Player[3];
    public bool Playing, First;
    List<byte>[] Hands;
    byte[][] Dealt, Shown;
    int[] Bombs, Votes;
    CCardMode Desk;
    List<object[]> Ops;
    List<(int time, int[] score, int video, int win, int[] bombs)> Done = new List<(int, int[], int, int, int[])>();
    string Applicant;
    DateTime VoteEnd;

    public static void Handle(Player p, int id, Reader r)
    {
        var room = p.Room;
        int seat = room == null ? -1 : Array.IndexOf(room.Seats, p);
        switch (id)
        {
            case 20: Create(p, r.I(), r.I(), r.I()); break;
            case 22: Join(p, r.I()); break;
            case 24: Quit(p); break;
            case 26: room?.Dele(seat); break;
            case 28: room?.Vote(seat, r.I()); break;
            case 36: room?.Ready(seat); break;
            case 42: room?.Trust(seat); break;
            case 51: room?.Play(seat, r.B() == 1 ? null : r.Bytes(r.B())); break;
            case 57: room?.Send(58, seat, r.I(), r.I(), r.S(), r.S()); break;
            case 90:
                var m = Matches.Where(x => x.ids.Contains(p.Id)).Reverse().Take(10).ToList();
                p.Conn.Send(91, m.Count, m.Select(x => x.rec));
                break;
            case 92:
                byte[] v;
                if (Videos.TryGetValue(r.I(), out v)) p.Conn.Send(93, v);
                break;
        }
    }

    // flag 2 → 10 rounds for 1 diamond, 3 → 20 rounds for 2; state 0 → 16 cards, 1 → 15; hei3 0 → the first lead holds ♠3.
    static void Create(Player p, int flag, int state, int hei3)
    {
        if (p.Room != null || p.Diamonds < (flag == 3 ? 2 : 1))
        {
            p.Conn.Send(21, p.Room != null ? 2 : 1);
            return;
        }
        var room = new Room { Type = state, Hei3 = hei3, Rounds = flag == 3 ? 20 : 10, Owner = p };
        do room.Id = Rnd.Next(10000, 100000); while (Rooms.ContainsKey(room.Id) || Ended.Contains(room.Id));
        Rooms[room.Id] = room;
        room.Seats[0] = p;
        p.Room = room;
        p.Conn.Send(21, 0, room.Id);
        room.Enter(p);
    }

    // A player who has a seat comes back to it, whatever the number.
    static void Join(Player p, int id)
    {
        var room = p.Room;
        if (room == null && !Rooms.TryGetValue(id, out room))
        {
            p.Conn.Send(23, Ended.Contains(id) ? 3 : 2);
            return;
        }
        int seat = Array.IndexOf(room.Seats, p);
        bool back = seat >= 0;
        if (!back) seat = Array.IndexOf(room.Seats, null);
        if (seat < 0)
        {
            p.Conn.Send(23, 1);
            return;
        }
        room.Seats[seat] = p;
        p.Room = room;
        p.Conn.Send(23, 0, room.Id);
        room.Enter(p);
        if (!back) room.SendBut(p, 31, room.Info(seat));
        if (room.Round < 0 && room.Seats.All(q => q != null)) room.Deal();
        else if (back) room.Ready(seat);
    }

    // Before the first deal the seat is given up; between rounds the player goes to the lobby and keeps it.
    static void Quit(Player p)
    {
        var room = p.Room;
        if (room != null && room.Playing)
        {
            p.Conn.Send(25, 1);
            return;
        }
        if (room != null && room.Round < 0)
        {
            int seat = Array.IndexOf(room.Seats, p);
            room.Send(32, seat);
            room.Seats[seat] = null;
            p.Room = null;
            if (room.Seats.All(q => q == null)) room.End();
        }
        p.InTable = false;
        p.Conn.Send(25, 0);
    }

    void Send(int id, params object[] f)
    {
        SendBut(null, id, f);
    }

    void SendBut(Player x, int id, params object[] f)
    {
        foreach (var q in Seats)
            if (q != null && q != x && q.InTable) q.Conn?.Send(id, f);
    }

    int Score(int seat)
    {
        return Done.Sum(d => d.score[seat]);
    }

    object[] Info(int i)
    {
        var q = Seats[i];
        return new object[] { q.Id, q.Nick, "", (int)q.Sex, i, q.Ready ? 3 : 1, Score(i), "127.0.0.1", "" };
    }

    void Enter(Player p)
    {
        int s = Array.IndexOf(Seats, p);
        p.InTable = true;
        p.Conn.Send(30, Id, s, 1, Score(s), Type, Hei3);
        for (int i = 0; i < 3; i++)
            if (i != s && Seats[i] != null) p.Conn.Send(31, Info(i));
        if (Round >= 0) p.Conn.Send(41, Round, Rounds);
        if (Playing) Restore(p);
    }

    public void Online(Player p, int flag)
    {
        SendBut(p, 40, (byte)flag, (byte)Array.IndexOf(Seats, p));
        if (flag == 1 && p.InTable && Playing) Restore(p);
    }

    // 54: state 2, the hand, what each seat shows on the table, the clock; then whose turn it is. The client
    // leaves trusteeship on 54 and 53, and so does the server.
    void Restore(Player p)
    {
        int s = Array.IndexOf(Seats, p);
        p.Auto = false;
        p.Conn.Send(54, 2, (byte)Hands[s].Count, Hands[s], Shown.Select(c => new object[] { (byte)c.Length, c }), Seconds);
        p.Conn.Send(50, TurnMsg(s));
    }

    // 48 cards: no jokers, of the 2s only ♠2, no ♠A. 45 cards: no jokers, of the 2s and As only the spades, no ♠K.
    void Deal()
    {
        if (++Round == 0)
        {
            Owner.Diamonds -= Rounds == 20 ? 2 : 1;
            Owner.Conn?.Send(13, Owner.Diamonds, 0);
        }
        int n = Type == 0 ? 16 : 15;
        var deck = Enumerable.Range(0, 52).Where(c => c == 51 || (Type == 0 ? c < 48 && c != 47 : c < 44 && c != 43 || c == 47))
            .OrderBy(c => Rnd.Next()).Select(c => (byte)c).ToList();
        Hands = Enumerable.Range(0, 3).Select(i => deck.Skip(i * n).Take(n).OrderByDescending(c => c).ToList()).ToArray();
        Dealt = Hands.Select(h => h.ToArray()).ToArray();
        Shown = new[] { new byte[0], new byte[0], new byte[0] };
        Turn = Round == 0 ? Array.FindIndex(Hands, h => h.Contains(3)) : Done.Last().win;
        Last = -1;
        Desk = new CCardMode();
        Ops = new List<object[]>();
        Bombs = new int[3];
        Playing = First = true;
        foreach (var q in Seats) q.Ready = false;
        Send(41, Round, Rounds);
        for (int i = 0; i < 3; i++)
            if (Seats[i].InTable) Seats[i].Conn?.Send(44, (byte)i, Hands[i], (byte)Turn);
        SendTurn();
    }

    // 50: seconds, seat, 0 when the seat leads, then the hint groups for that seat only.
    object[] TurnMsg(int i)
    {
        var h = i != Turn || Last < 0 ? new List<HelpCard>() : HelpManager.Help(Hands[i].ToArray(), 0, Desk);
        return new object[] { Seconds, (byte)Turn, (byte)(Last < 0 ? 0 : 1), (byte)h.Count, h.Select(c => new object[] { c.arrCard.Count, c.arrCard }) };
    }

    void SendTurn()
    {
        for (int i = 0; i < 3; i++)
            if (Seats[i].InTable) Seats[i].Conn?.Send(50, TurnMsg(i));
        Schedule();
    }

    void Schedule()
    {
        var ops = Ops;
        int n = ops.Count;
        if (Seats[Turn].Auto) After(1000, () => { if (Ops == ops && ops.Count == n && Playing && Seats[Turn].Auto) AutoPlay(); });
    }

    // Trusteeship: lead the lowest single (♠3 first, the highest when the next seat holds one card), follow with
    // the first hint that is allowed, else pass.
    void AutoPlay()
    {
        var hand = Hands[Turn];
        CCardMode m;
        Play(Turn, Last < 0 ? new[] { Hands[(Turn + 1) % 3].Count == 1 ? hand.Max() : First && Round == 0 ? (byte)3 : hand.Min() }
            : HelpManager.Help(hand.ToArray(), 0, Desk).Select(h => h.arrCard.ToArray()).FirstOrDefault(c => Judge(Turn, c, out m) == 0));
    }

    // 52's codes: 1 not a style or not bigger, 2 the first lead lacks ♠3, 3 a single that is not your highest
    // while the next seat holds one card.
    int Judge(int seat, byte[] cards, out CCardMode mode)
    {
        var hand = Hands[seat];
        var modes = cards.Length > 0 && cards.Distinct().Count() == cards.Length && cards.All(hand.Contains)
            ? (List<CCardMode>)CheckCardMode.Invoke(null, new object[] { cards.ToArray(), (byte)0 }) : new List<CCardMode>();
        mode = modes.OrderByDescending(x => Last >= 0 && x.cCardStyle == Desk.cCardStyle && x.cCardCount == Desk.cCardCount && x.cCardNumber > Desk.cCardNumber)
            .ThenByDescending(x => x.cCardStyle).FirstOrDefault();
        if (mode == null || Last >= 0 && !CCardManager.CanBig(cards.ToArray(), 0, Desk)) return 1;
        if (First && Round == 0 && Hei3 == 0 && !cards.Contains((byte)3)) return 2;
        if (cards.Length == 1 && Hands[(seat + 1) % 3].Count == 1 && cards[0] / 4 != hand.Max() / 4) return 3;
        return 0;
    }

    // cards null: a pass.
    void Play(int seat, byte[] cards)
    {
        if (!Playing || seat != Turn) return;
        CCardMode mode = null;
        int code = cards == null ? (Last < 0 ? 1 : 0) : Judge(seat, cards, out mode);
        if (code != 0)
        {
            Seats[seat].Conn?.Send(52, (byte)code);
            return;
        }
        Shown[seat] = cards ?? new byte[0];
        Ops.Add(new object[] { mode?.cCardStyle ?? (byte)0, (byte)seat, (byte)Shown[seat].Length, Shown[seat] });
        if (cards == null) Send(52, (byte)0, (byte)1);
        else
        {
            foreach (var c in cards) Hands[seat].Remove(c);
            Desk = mode;
            Last = seat;
            First = false;
            if (mode.cCardStyle >= CCardManager.card_style_bomb3) Bombs[seat]++;
            Send(52, (byte)0, (byte)0, mode.cCardStyle, (byte)seat, (byte)cards.Length, cards);
            if (Hands[seat].Count == 1) Send(55, (byte)seat);
            if (Hands[seat].Count == 0)
            {
                EndRound(seat);
                return;
            }
        }
        Turn = (Turn + 1) % 3;
        if (Turn == Last)
        {
            Last = -1;
            Desk = new CCardMode();
            Shown = new[] { new byte[0], new byte[0], new byte[0] };
        }
        SendTurn();
    }

    // A loser pays a point a card (none with one card left, double with the whole hand); a bomb takes 10 from each other seat.
    void EndRound(int w)
    {
        Playing = false;
        var left = Hands.Select(h => h.Count).ToArray();
        var score = new int[3];
        for (int i = 0; i < 3; i++)
        {
            int pay = left[i] == 1 ? 0 : left[i] == Dealt[i].Length ? 2 * left[i] : left[i];
            score[i] += 30 * Bombs[i] - 10 * Bombs.Sum() - pay;
            score[w] += pay;
        }
        int video = Videos.Count + 1001;
        Videos[video] = Pack(Now(), Seats.Select(q => q.Id), score, Seats.Select(q => (int)q.Sex), Seats.Select(q => q.Nick), new[] { "", "", "" },
            Id, Rounds, Round, Dealt.Select(d => new object[] { (byte)d.Length, d }), (byte)Ops.Count, Ops);
        Done.Add((Now(), score, video, w, Bombs));
        foreach (var q in Seats)
        {
            q.Rounds++;
            if (q == Seats[w]) q.Wins++;
            q.Auto = false;
        }
        Send(53, w, left, Bombs, score, new[] { (w + 1) % 3, (w + 2) % 3 }.Select(i => new object[] { (byte)i, (byte)left[i], Hands[i] }));
        if (Round + 1 == Rounds) End();
    }

    // The match summary (80) when the client shows it (from the second round on), the record, and the seats freed.
    void End()
    {
        Func<Func<int, int>, int[]> all = f => Enumerable.Range(0, 3).Select(f).ToArray();
        if (Round >= 1)
            Send(80, all(Score), all(i => Done.Count(d => d.win == i)), all(i => Done.Count(d => d.win != i)), all(i => Done.Sum(d => d.bombs[i])),
                all(i => Done.Max(d => d.score[i])));
        if (Done.Count > 0)
            Matches.Add((Seats.Select(q => q.Id).ToArray(), Pack(Done[0].time, Id, Seats.Select(q => q.Id), all(Score), Seats.Select(q => q.Nick), Done.Count,
                Done.Select(d => new object[] { d.time, d.score, d.video }))));
        foreach (var q in Seats)
            if (q != null)
            {
                q.Room = null;
                q.InTable = q.Ready = q.Auto = false;
            }
        Rooms.Remove(Id);
        Ended.Add(Id);
        Playing = false;
        Votes = null;
    }

    void Ready(int seat)
    {
        if (Playing || Round < 0) return;
        Seats[seat].Ready = true;
        Send(37, (byte)seat);
        if (Seats.All(q => q.Ready)) Deal();
    }

    // Before the first deal the owner dissolves at once; later a vote, unanswered seats agreeing after five minutes.
    void Dele(int seat)
    {
        if (Round < 0)
        {
            if (seat == 0)
            {
                Send(27, 1, 0, "", "", 0, 0, 0);
                End();
            }
            return;
        }
        if (Votes != null) return;
        var v = Votes = new int[3];
        Votes[seat] = 1;
        Applicant = Seats[seat].Nick;
        VoteEnd = DateTime.Now.AddMinutes(5);
        After(300000, () => { if (Votes == v) Dissolve(3); });
        SendVote();
    }

    // flag 1 agrees, anything else refuses.
    void Vote(int seat, int flag)
    {
        if (Votes == null || Votes[seat] != 0) return;
        if (flag != 1)
        {
            Votes = null;
            Send(27, 4, 0, Applicant, Seats[seat].Nick, 1, 0, 0);
            return;
        }
        Votes[seat] = 1;
        if (Votes.All(x => x == 1)) Dissolve(2);
        else SendVote();
    }

    // 27: code, seconds, applicant, refuser, 0 while this seat may still vote, the names agreeing, the names waiting.
    void SendVote()
    {
        for (int i = 0; i < 3; i++)
            if (Seats[i].InTable) Seats[i].Conn?.Send(27, 0, (int)(VoteEnd - DateTime.Now).TotalSeconds, Applicant, "", Votes[i], Names(1), Names(0));
    }

    object[] Names(int vote)
    {
        var n = Seats.Where((q, i) => Votes[i] == vote).Select(q => q.Nick).ToList();
        return new object[] { n.Count, n };
    }

    void Dissolve(int code)
    {
        Send(27, code, 0, Applicant, "", 1, Names(1), Names(0));
        End();
    }

    // 43: seat, 1 on; off adds the state (3 playing), a byte, 0 when the seat leads, and whose turn it is.
    void Trust(int seat)
    {
        var p = Seats[seat];
        p.Auto = !p.Auto;
        if (p.Auto) Send(43, (byte)seat, (byte)1);
        else Send(43, (byte)seat, (byte)0, Playing ? 3 : 0, (byte)0, (byte)(Last < 0 ? 0 : 1), (byte)Turn);
        if (Playing && Turn == seat) Schedule();
    }
}
