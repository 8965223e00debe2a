// Stand-in for the game's server (not the real one): the login port - MSystem's short commands, one request,
// one reply in one write, close. The reply's errorCode sits at @8, where MResult.data begins.
using System;
using System.Linq;
using System.Net.Sockets;
using static Program;

static class Login
{
    public static void Serve(TcpClient c)
    {
        var s = c.GetStream();
        var f = ReadFrame(s);
        if (f == null) return;
        int cmd = BitConverter.ToInt32(f, 4);
        byte[] reply;
        lock (L) reply = Frame(cmd, Answer(cmd, new Reader(f)));
        Console.WriteLine("login cmd " + cmd + " -> " + BitConverter.ToInt32(reply, 8));
        s.Write(reply, 0, reply.Length);
    }

    static byte[] Answer(int cmd, Reader r)
    {
        Player p = null;
        if (cmd == 1)
        {
            string openId = r.S(), plate = r.S(), token = r.S(), refresh = r.S();
            if (!Md5Is(r.S(), openId + token)) return Pack(2);
            if (openId == "") return Pack(1);
            p = Account(plate, openId);
            p.Seed = Rnd.Next();
            p.InTable = false;
            return Pack(0, p.Seed, p.Id, "127.0.0.1", (short)GatePort);
        }
        if (cmd == 11)
        {
            r.I();
            int seed = r.I();
            r.I();
            int id = r.I();
            if (!Md5Is(r.S(), seed + "" + id)) return Pack(2);
            return Players.TryGetValue(id, out p) && p.Seed == seed ? Pack(0, p.Seed, p.Id, "127.0.0.1", (short)GatePort) : Pack(1);
        }
        if (cmd == 92) return Pack(0);
        // The prefix (int time, str key): the key is the md5 of the time.
        int time = r.I();
        if (!Md5Is(r.S(), time + "")) return Pack(2);
        if (cmd == 20)
        {
            string acc = r.S();
            r.S(); r.S(); r.I(); r.S(); r.S();
            string nick = r.S();
            if (acc == "" || Accounts.ContainsKey("local/" + acc)) return Pack(1);
            Account("local", acc).Nick = nick;
            return Pack(0);
        }
        if (cmd == 23) return Pack(Players.ContainsKey(r.I()) ? 0 : 1);
        if (!Players.TryGetValue(r.I(), out p)) return Pack(1);
        switch (cmd)
        {
            case 2: p.Sex = r.B(); return Pack(0, p.Sex);
            case 3: p.Nick = r.S(); return Pack(0, p.Nick);
            case 5: return Pack(p.Diamonds);
            case 12:
                return Pack(3, Task(1, 0, p.Rounds, 3, 1, "完成3局牌局"), Task(2, 1, p.Rounds, 1, 1, "完成第一局牌局"), Task(3, 2, p.Wins, 10, 5, "累计胜利10局"));
            case 24: return Pack(p.Orders.Count, p.Orders);
            case 25: p.Talk.Add(new object[] { Now(), r.S(), 0 }); return Pack(0);
            case 26:
                var talk = p.Talk.Skip(Math.Max(0, p.Talk.Count - 30)).ToList();
                return Pack(talk.Count, talk);
        }
        return Pack(0);
    }

    // id, tab (0 daily, 1 beginner, 2 achievement), state (1 done), then as UI_Task feeds the Task constructor:
    // reward, progress, target, text
    static object[] Task(int id, byte tab, int done, int need, int gold, string info)
    {
        return new object[] { id, tab, (byte)(done >= need ? 1 : 0), gold, Math.Min(done, need), need, info };
    }
}
