using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>The server stand-in as a process on free ports, with its back office on standard input.</summary>
sealed class Server : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    public readonly int Http = FreePort(), Login = FreePort(), Gate = FreePort();

    public Server()
    {
        var info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/GameServer/bin/Debug/net48/GameServer.exe")) + "\" " + Http + " " + Login + " " + Gate)
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        process = Process.Start(info);
        process.StandardInput.AutoFlush = true;
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        Expect("listening");
    }

    static readonly Random random = new Random();

    /// <summary>A free port under 32768: the client reads the gate port as a signed short.</summary>
    static int FreePort()
    {
        while (true)
        {
            int port = random.Next(20000, 32767);
            var l = new TcpListener(IPAddress.Loopback, port);
            try { l.Start(); l.Stop(); return port; } catch (SocketException) { }
        }
    }

    public string Output { get { lock (output) return output.ToString(); } }

    public void Send(string line) { process.StandardInput.WriteLine(line); }

    public void Expect(string text, int seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!Output.Contains(text))
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "server never printed \"" + text + "\":\n" + Output);
            Thread.Sleep(50);
        }
    }

    /// <summary>A client pointed at this server; wechatUser is the sign-in stand-in's user.</summary>
    public Client Client(string wechatUser = null, string dataPath = null)
    {
        var settings = new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + Http } };
        if (wechatUser != null) settings["WECHAT_USER"] = wechatUser;
        return new Client(settings, dataPath);
    }

    /// <summary>A client logged in as a guest and in the lobby.</summary>
    public Client Guest(string id)
    {
        var client = Client();
        client.Until("UI_Login/Login", "\n  start\n");
        client.Send("call UI_Login.Button_Login " + id);
        client.Expect("[scene] Main");
        return client;
    }

    /// <summary>Stops (or resumes) the whole process, as a server that stops answering.</summary>
    public void Signal(string signal) { Process.Start("kill", "-" + signal + " " + process.Id).WaitForExit(); }

    public void Dispose()
    {
        try { Signal("CONT"); process.Kill(); } catch (Exception) { }
    }
}
