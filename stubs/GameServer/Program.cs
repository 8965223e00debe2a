// Stand-in for the game's server (not the real one): the start, the accounts in memory, the back office
// typed on standard input, and the wire helpers all ports share.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
    public static readonly object L = new object();
    public static readonly Random Rnd = new Random();
    public static int LoginPort, GatePort;
    public const int NewGift = 10;
    public const string Notice = "欢迎来到跑得快，文明游戏，禁止赌博", BuyInfo = "钻石请联系客服购买";
    public static Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
    public static Dictionary<int, Player> Players = new Dictionary<int, Player>();
    public static Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
    public static HashSet<int> Ended = new HashSet<int>();
    public static Dictionary<int, byte[]> Videos = new Dictionary<int, byte[]>();
    public static List<(int[] ids, byte[] rec)> Matches = new List<(int[] ids, byte[] rec)>();
    public static List<string> Voices = new List<string>();

    static void Main(string[] args)
    {
        LoginPort = int.Parse(args[1]);
        GatePort = int.Parse(args[2]);
        Listen(int.Parse(args[0]), (c, n) => Http.Serve(c));
        Listen(LoginPort, (c, n) => Login.Serve(c));
        Listen(GatePort, (c, n) => new Gate(c, n).Run());
        Console.WriteLine("listening http=" + args[0] + " login=" + LoginPort + " gate=" + GatePort);
        string line;
        while ((line = Console.ReadLine()) != null)
            lock (L) Command(line.Trim());
        Thread.Sleep(Timeout.Infinite);
    }

    // serve gets the connection and its number in the order of acceptance.
    static void Listen(int port, Action<TcpClient, int> serve)
    {
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        new Thread(() =>
        {
            for (int n = 1; ; n++)
            {
                var c = l.AcceptTcpClient();
                int k = n;
                c.NoDelay = true;
                new Thread(() =>
                {
                    try { serve(c, k); }
                    catch (Exception e) { Console.WriteLine("port " + port + ": " + e.Message); }
                    finally { c.Close(); }
                }) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    // What a person does in the real back office.
    static void Command(string line)
    {
        var a = line.Split(new[] { ' ' }, 3);
        int n;
        Player p;
        if (a.Length < 3 || !int.TryParse(a[1], out n) || !Players.TryGetValue(n, out p))
        {
            if (line != "") Console.WriteLine("commands: reply <playerId> <text> | diamonds <playerId> <n> | order <playerId> <diamonds> | paid <playerId> <orderIndex>");
            return;
        }
        int.TryParse(a[2], out n);
        if (a[0] == "reply") p.Talk.Add(new object[] { Now(), a[2], 1 });
        else if (a[0] == "diamonds") Give(p, n);
        else if (a[0] == "order") p.Orders.Add(new[] { n, 0, Now() });
        else if (a[0] == "paid" && n >= 0 && n < p.Orders.Count && p.Orders[n][1] == 0)
        {
            p.Orders[n][1] = 1;
            Give(p, p.Orders[n][0]);
        }
        else
        {
            Console.WriteLine("not done: " + line);
            return;
        }
        Console.WriteLine("ok " + p.Id + ": diamonds " + p.Diamonds + ", orders " + string.Join(" ", p.Orders.Select((o, i) => i + (o[1] == 1 ? ":paid " : ":unpaid ") + o[0])));
    }

    static void Give(Player p, int n)
    {
        p.Diamonds += n;
        p.Conn?.Send(13, p.Diamonds, 0);
    }

    public static Player Account(string plate, string openId)
    {
        Player p;
        if (!Accounts.TryGetValue(plate + "/" + openId, out p))
        {
            p = Accounts[plate + "/" + openId] = new Player { Id = 100001 + Players.Count };
            p.Nick = (plate == "wechat" ? "微信用户" : "游客") + p.Id;
            Players[p.Id] = p;
        }
        return p;
    }

    public static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static void After(int ms, Action a)
    {
        Task.Delay(ms).ContinueWith(t => { lock (L) a(); });
    }

    // The client's md5 is hex of the UTF-8 text; the case is not relied on.
    public static bool Md5Is(string given, string text)
    {
        var hex = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        return string.Equals(given, hex, StringComparison.OrdinalIgnoreCase);
    }

    // Little-endian fields: int, short, byte, string (int length + UTF-8), byte[] as is, lists field by field.
    public static byte[] Pack(params object[] fields)
    {
        var m = new MemoryStream();
        foreach (var f in fields)
        {
            byte[] b = f is int i ? BitConverter.GetBytes(i) : f is short h ? BitConverter.GetBytes(h) : f is byte y ? new[] { y }
                : f is string s ? Pack(Encoding.UTF8.GetByteCount(s), Encoding.UTF8.GetBytes(s)) : f as byte[] ?? Pack(((IEnumerable)f).Cast<object>().ToArray());
            m.Write(b, 0, b.Length);
        }
        return m.ToArray();
    }

    // [int total length incl. the 8-byte header][int id][body of at least 4 bytes]
    public static byte[] Frame(int id, byte[] body)
    {
        if (body.Length < 4) Array.Resize(ref body, 4);
        return Pack(body.Length + 8, id, body);
    }

    public static byte[] ReadFrame(Stream s)
    {
        var h = ReadN(s, 4);
        int n = h == null ? 0 : BitConverter.ToInt32(h, 0);
        var b = n >= 8 && n < 1 << 20 ? ReadN(s, n - 4) : null;
        return b == null ? null : Pack(h, b);
    }

    public static byte[] ReadN(Stream s, int n)
    {
        var b = new byte[n];
        for (int o = 0, k; o < n; o += k)
            if ((k = s.Read(b, o, n - o)) <= 0) return null;
        return b;
    }
}

class Reader
{
    byte[] d;
    int p = 8;
    public Reader(byte[] d) { this.d = d; }
    public int I() { p += 4; return BitConverter.ToInt32(d, p - 4); }
    public byte B() { return d[p++]; }
    public byte[] Bytes(int n) { p += n; return d.Skip(p - n).Take(n).ToArray(); }
    public string S() { return Encoding.UTF8.GetString(Bytes(I())); }
}

class Player
{
    public int Id, Seed, Diamonds = Program.NewGift, Rounds, Wins;
    public string Nick;
    public byte Sex = 1;
    public bool Fresh = true, InTable, Ready, Auto;
    public Gate Conn;
    public Room Room;
    public List<int[]> Orders = new List<int[]>();       // diamonds, state (1 paid), time
    public List<object[]> Talk = new List<object[]>();   // time, text, state (1 support)
}
