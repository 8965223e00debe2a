// Stand-in for the game's server (not the real one): its web side, reached as an HTTP proxy (requests come in
// absolute form and are answered by host and path) - the server list, agreement, message board, voice upload
// and download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using static Program;

static class Http
{
    public static void Serve(TcpClient c)
    {
        var s = c.GetStream();
        var req = Line(s).Split(' ');
        var head = new Dictionary<string, string>();
        for (string h; (h = Line(s)) != "";)
            head[h.Split(':')[0].Trim().ToLower()] = h.Substring(h.IndexOf(':') + 1).Trim();
        string v;
        if (head.TryGetValue("expect", out v) && v.ToLower() == "100-continue")
            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
        var body = Encoding.UTF8.GetString(ReadN(s, head.TryGetValue("content-length", out v) ? int.Parse(v) : 0));
        var u = new Uri(req[1].StartsWith("/") ? "http://" + head["host"] + req[1] : req[1]);
        string text;
        lock (L) text = Answer(u.Host + u.AbsolutePath, body);
        Console.WriteLine("http " + req[0] + " " + u + (text == null ? " -> 404" : ""));
        var b = Encoding.UTF8.GetBytes(text ?? "not found");
        b = Pack(Encoding.ASCII.GetBytes("HTTP/1.1 " + (text == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
            + b.Length + "\r\nConnection: close\r\n\r\n"), b);
        s.Write(b, 0, b.Length);
    }

    static string Line(Stream s)
    {
        var b = new List<byte>();
        for (int k; (k = s.ReadByte()) >= 0 && k != '\n';) b.Add((byte)k);
        return Encoding.ASCII.GetString(b.ToArray()).TrimEnd('\r');
    }

    static string Answer(string path, string body)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory + "data/", data, sign;
        if (path == "cdn.example/server_pdk.txt") return string.Format(File.ReadAllText(dir + "server_pdk.txt"), LoginPort);
        if (path == "cdn.example/agreement_pdk.txt") return File.ReadAllText(dir + "agreement_pdk.txt");
        if (path == "files.example/message_pdk.txt") return File.ReadAllText(dir + "message_pdk.txt");
        if (path == "upload.example/pdk/upload.php")
        {
            // Button_plus: sign = MD5(data + salt), data = time and channel digits + base64 of the LZMA samples.
            var form = body.Split('&').Select(x => x.Split('=')).Where(x => x.Length == 2).ToDictionary(x => x[0], x => WebUtility.UrlDecode(x[1]));
            if (!form.TryGetValue("data", out data) || !form.TryGetValue("sign", out sign) || !Md5Is(sign, data + "SIGN_SALT_PLACEHOLDER"))
                return "{\"errorCode\":\"1\",\"errorMsg\":\"sign error\"}";
            Voices.Add(data);
            return "{\"errorCode\":\"0\",\"errorMsg\":\"http://upload.example/pdk/voice/" + Voices.Count + "\"}";
        }
        int n;
        return path.StartsWith("upload.example/pdk/voice/") && int.TryParse(path.Substring(25), out n) && n >= 1 && n <= Voices.Count ? Voices[n - 1] : null;
    }
}
