// Stand-in for the game's server (not the real one): the gate port - ClientNetMgr's long connection. Each
// message goes out in one write and nothing is sent before the client's first message.
using System;
using System.Net.Sockets;
using static Program;

class Gate
{
    TcpClient c;
    int n;
    public Player P;

    public Gate(TcpClient c, int n) { this.c = c; this.n = n; }

    public void Run()
    {
        byte[] f;
        while ((f = ReadFrame(c.GetStream())) != null)
            lock (L) Handle(BitConverter.ToInt32(f, 4), new Reader(f));
        lock (L)
            if (P != null && P.Conn == this)
            {
                P.Conn = null;
                P.Room?.Online(P, 0);
            }
    }

    public void Send(int id, params object[] fields)
    {
        var b = Frame(id, Pack(fields));
        try { c.GetStream().Write(b, 0, b.Length); }
        catch (Exception) { }
    }

    void Handle(int id, Reader r)
    {
        if (id == 15)
        {
            Send(16, 0);
            return;
        }
        Console.WriteLine("gate " + id + " from " + (P == null ? "?" : P.Id.ToString()));
        if (id == 11) Login(r);
        else if (P != null) Room.Handle(P, id, r);
    }

    // JionRoom: int 4, int seed, int 4, int playerId, str md5(seed + playerId) → 12, 13, 14
    void Login(Reader r)
    {
        r.I();
        int seed = r.I();
        r.I();
        int id = r.I();
        Player p = null;
        int result = !Md5Is(r.S(), seed + "" + id) ? 4 : !Players.TryGetValue(id, out p) ? 1 : p.Seed != seed ? 3 : 0;
        if (result != 0)
        {
            Send(12, result);
            return;
        }
        // A client that dialled again while the server was silent: only its newest connection is kept.
        if (p.Conn != null && p.Conn.n > n)
        {
            c.Close();
            return;
        }
        if (p.Conn != null && p.Conn != this) p.Conn.c.Close();
        P = p;
        p.Conn = this;
        // The last two: gm (0) and the location.
        Send(12, 0, p.Id, p.Nick, (int)p.Sex, "", p.Fresh ? 0 : 1, "127.0.0.1", NewGift, 0, 0, BuyInfo, 0, "");
        p.Fresh = false;
        Send(13, p.Diamonds, 0);
        Send(14, Notice);
        p.Room?.Online(p, 1);
    }
}
