/*
 * Calls MSystem's request methods directly against a Server started for the test, with AppConfig
 * pointed at its login port. Ask starts one request, blocks for up to ten seconds on a
 * ManualResetEvent that the finish callback sets, then reads MSystem.GetConnectToResult.
 */
using System;
using System.Threading;
using Xunit;

/// <summary>MSystem's requests that nothing in the client calls, answered by the server stand-in.</summary>
public class ServicesTests
{
    static MResult Ask(Action<StartCoroutineOb.FinishFunction> request)
    {
        var done = new ManualResetEvent(false);
        request(() => done.Set());
        // A callback that never comes fails the test with "no answer" instead of hanging it.
        Assert.True(done.WaitOne(10000), "no answer");
        return MSystem.GetConnectToResult;
    }

    [Fact]
    public void MSystemsOtherRequestsAreAnswered()
    {
        using (var server = new Server())
        {
            AppConfig.host = "127.0.0.1";
            AppConfig.port = server.Login;
            Assert.Equal(0, Ask(done => MSystem.register("acc1", "pw", "device", "phone", 0, "All", "新人", "123", done)).errorCodeID);
            // Registering the same account a second time gives errorCodeID 1.
            Assert.Equal(1, Ask(done => MSystem.register("acc1", "pw", "device", "phone", 0, "All", "新人", "123", done)).errorCodeID);
            Assert.Equal(0, Ask(done => MSystem.Login("acc1", "local", "1", "1", done)).errorCodeID);
            int id = MSystem.playerId;
            Assert.Equal(0, Ask(done => MSystem.chekeInvitation(id, done)).errorCodeID);
            // The player's own id passes the check and id 1 does not.
            Assert.Equal(1, Ask(done => MSystem.chekeInvitation(1, done)).errorCodeID);
            Assert.True(Ask(done => MSystem.requestLogin(1, done)).isSuccess());
            Ask(done => MSystem.refreshGold(done));
            // refreshGold's result is not checked; the gold value it stores is.
            Assert.Equal(10, MSystem.gold);
            Assert.Equal(0, Ask(done => MSystem.LoginToMain(done)).errorCodeID);
            Assert.Equal(id, MSystem.playerId);
            Assert.True(Ask(done => MSystem.GetRelief(done)).isSuccess());
        }
        // With the server gone, a request still answers, with no result.
        Assert.Null(Ask(done => MSystem.LoginToMain(done)));
    }
}
