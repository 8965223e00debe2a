/*
 * Starts a bare Client with no server and checks the splash timing and what the login screen first
 * prints.
 */
using System.Diagnostics;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsLoginAfterOneAndAHalfSeconds()
    {
        using (var client = new Client())
        {
            var clock = Stopwatch.StartNew();
            client.Send("scene");
            client.Expect("scene Welcome");
            client.Expect("[scene] Login");
            // The lower bound 1.4 leaves slack under the 1.5-second delay; the upper bound of 10
            // only catches a hang.
            Assert.InRange(clock.Elapsed.TotalSeconds, 1.4, 10);
        }
    }

    [Fact]
    public void TheLoginScreenOpensWithItsVersionAndAsksForTheServerList()
    {
        using (var client = new Client())
        {
            client.Send("wait 2", "show UI_Login", "show UI_Message");
            client.Expect("version \"v" + AppConfig.version + ".0\"");
            client.Expect("检测更新...");
            client.Expect("[audio] play");
        }
    }
}
