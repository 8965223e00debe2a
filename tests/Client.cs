/*
 * Runs the game host as a child process under mono, writes commands to its standard input and
 * collects its standard output so tests can wait for text. Output is appended on a reader thread
 * under a lock and read back whole through Output. Expect polls that text, Show brackets one show
 * command with a scene command to cut out just its reply, and Until repeats Show until the reply
 * holds the text. Dispose asks the host to quit and kills it if it lingers. The assembly attribute
 * makes tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A client process started from the start (host), driven by typed commands, read by its output.</summary>
sealed class Client : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    public readonly string DataPath;

    public Client(Dictionary<string, string> settings = null, string dataPath = null)
    {
        // Each client gets a fresh temp folder unless the caller passes in an earlier client's
        // DataPath to reuse its saved state.
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "pdk-test-" + Guid.NewGuid().ToString("N"));
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Host.exe") + "\"")
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        info.EnvironmentVariables["PERSISTENT_DATA_PATH"] = DataPath;
        // Settings are applied after the data path, so a settings entry with the same name
        // overrides it.
        if (settings != null) foreach (var kv in settings) info.EnvironmentVariables[kv.Key] = kv.Value;
        process = Process.Start(info);
        process.StandardInput.AutoFlush = true;
        // The handler runs on a reader thread, so every append and every read locks the builder. A
        // null Data marks the end of the stream and is dropped.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
    }

    public string Output { get { lock (output) return output.ToString(); } }

    public void Send(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
    }

    /// <summary>Waits until the output holds the text, and fails the test if it never does.</summary>
    public void Expect(string text, int seconds = 20, int from = 0)
    {
        var clock = Stopwatch.StartNew();
        // Searching only from the given index ignores text printed before the caller's command.
        // The loop checks every 50 ms and fails once the time limit passes.
        while (Output.IndexOf(text, from) < 0)
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "client never showed \"" + text + "\":\n" + Output);
            Thread.Sleep(50);
        }
    }

    /// <summary>What `show path` prints now.</summary>
    public string Show(string path)
    {
        int from = Output.Length;
        // The scene command goes after show, so its echo marks where the show reply ends. The
        // reply is cut at the last "> scene".
        Send("show " + path, "scene");
        Expect("scene ", 20, from);
        string text = Output.Substring(from);
        return text.Substring(0, text.LastIndexOf("> scene"));
    }

    /// <summary>Shows the path until it holds the text, and fails the test if it never does.</summary>
    public string Until(string path, string text, int seconds = 15)
    {
        var clock = Stopwatch.StartNew();
        string shown;
        while (!(shown = Show(path)).Contains(text))
        {
            // Each pass sends a new show, which makes the output long, so the failure message
            // keeps only its last 4000 characters.
            Assert.True(clock.Elapsed.TotalSeconds < seconds, path + " never showed \"" + text + "\":\n" + Output.Substring(Math.Max(0, Output.Length - 4000)));
            Thread.Sleep(100);
        }
        return shown;
    }

    public bool Exited(int seconds) { return process.WaitForExit(seconds * 1000); }

    public void Dispose()
    {
        // Errors while quitting are swallowed, for example writing to a host that has already
        // exited.
        try { process.StandardInput.WriteLine("quit"); if (!process.WaitForExit(3000)) process.Kill(); } catch (Exception) { }
    }
}
