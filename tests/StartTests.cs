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
            Assert.InRange(clock.Elapsed.TotalSeconds, 1.4, 10);
        }
    }
}
