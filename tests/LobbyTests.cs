/*
 * Drives the login and lobby screens end to end. Each test starts a Server and one or more Client
 * processes, sends call, set, key and wait commands, and waits until a shown UI path holds the
 * expected text. Server commands top up diamonds, add and pay orders, post support replies and
 * Signal the server with STOP, CONT or KILL, so the client's reaction to server-side changes and
 * lost connections is checked too. FakeLogin and Serve set up a bare list server and login server
 * on loopback ports when a fixed login reply is needed; the client reaches them through its
 * http_proxy setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>Login and lobby jobs, each a client process driven against the server stand-in.</summary>
public class LobbyTests
{
    [Fact]
    public void TheServerListShowsStartAndTheDownloadOpensTheAndroidPage()
    {
        using (var server = new Server())
        using (var client = server.Client())
        {
            // The start entry showing means the server list has loaded. The update button must
            // still be off.
            string login = client.Until("UI_Login", "    start\n");
            Assert.Contains("update (off)", login);
            client.Send("call UI_Login.Button_GotoDownload");
            client.Expect("[OpenURL] http://cdn.example/pdk.apk");
        }
    }

    [Fact]
    public void AGuestLogsInAndTheLobbyShowsTheProfile()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            // A new guest gets 10 diamonds and the first id, 100001, which also appears in the
            // generated name.
            string top = client.Until("UI_GameMain/Main_Game/upground", "goldNumText \"10\"");
            Assert.Contains("userNameText \"游客100001\"", top);
            Assert.Contains("useridText \"ID:100001\"", top);
            // The new-player notice must show before the test closes it and opens the profile
            // panel.
            client.Until("UI_GameMain/NewPlayer", "新账户送钻石:10颗");
            client.Send("call UI_GameMain.Button_CloseNewPlayer", "call UI_GameMain.Button_HeadInfo");
            client.Until("UI_GameMain/HeadMainInfo", "IP:  127.0.0.1");
            client.Send("call UI_GameMain.Button_More");
            client.Until("UI_GameMain/Main_Game", "moreImag\n");
        }
    }

    [Fact]
    public void ADiamondTopUpIsAnnouncedWithTheNewCount()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            // Tops up player 100001 by 5 from the server side. The client must both announce the
            // top-up and raise the count from 10 to 15.
            server.Send("diamonds 100001 5");
            client.Until("UI_GameMain/NewPlayer", "成功充值钻石5颗");
            client.Until("UI_GameMain/Main_Game/upground", "goldNumText \"15\"");
        }
    }

    [Fact]
    public void AWechatLoginIsSavedAndLogsInByItselfAtTheNextStart()
    {
        using (var server = new Server())
        {
            string data;
            using (var client = server.Client("wx-user"))
            {
                data = client.DataPath;
                client.Expect("[scene] Login");
                // The wait gives the login screen time to settle before the login button is
                // called.
                client.Send("wait 1", "call UI_Login.WechatAppLogin");
                client.Until("UI_GameMain/Main_Game/upground", "微信用户100001");
            }
            // Passing the first client's data path means the saved login signs in with no command.
            // The longer timeout covers the whole startup.
            using (var again = server.Client(null, data))
            {
                again.Until("UI_GameMain/Main_Game/upground", "微信用户100001", 30);
            }
            // With no server list to be had, the WeChat login after the startup's timeout says why.
            using (var offline = new Client(new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:1" }, { "WECHAT_USER", "wx-user" } }))
            {
                offline.Until("UI_Message", "ConnectFailure", 20);
            }
        }
    }

    [Fact]
    public void WechatSignInWithNoUserLogsNothingIn()
    {
        using (var server = new Server())
        using (var client = server.Client())
        {
            // This client is given no user name, so the login must stop at the authorization
            // message and never reach the server.
            client.Until("UI_Login/Login", "\n  start\n");
            client.Send("call UI_Login.WechatAppLogin", "wait 2");
            client.Until("UI_Message", "正在申请微信授权...");
            Assert.DoesNotContain("login cmd", server.Output);
        }
    }

    [Fact]
    public void TheAgreementOpensAndCloses()
    {
        using (var server = new Server())
        using (var client = server.Client())
        {
            client.Expect("[scene] Login");
            client.Send("wait 1", "call UI_Login.Button_Mess_Open");
            client.Until("UI_Login/Login/Mess", "用户协议");
            client.Send("call UI_Login.Button_Mess_Close");
            // Closing hides the agreement panel again.
            client.Until("UI_Login/Login", "Mess (off)");
        }
    }

    [Fact]
    public void TheBackKeyOnLoginQuits()
    {
        using (var server = new Server())
        using (var client = server.Client())
        {
            client.Expect("[scene] Login");
            client.Send("wait 1", "key Escape");
            client.Expect("[Quit]");
            // The host must report the quit and then the process must actually end.
            Assert.True(client.Exited(10));
        }
    }

    [Fact]
    public void ANameOfTwoToEightNewCharactersIsSavedAndOthersAreRefused()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.Button_HeadInfo", "wait 0.2", "call UI_MyInfo.Button_ChangeName");
            // A single character is too short and is refused.
            client.Send("set UI_GameMain/NameChange/Image/InputField 甲", "call UI_GameMain.Button_EndChangeName");
            client.Until("UI_Message", "名字长度不规范");
            // The current name is refused as unchanged.
            client.Send("call UI_MyInfo.Button_ChangeName", "set UI_GameMain/NameChange/Image/InputField 游客100001", "call UI_GameMain.Button_EndChangeName");
            client.Until("UI_Message", "和更改前一样的名字");
            client.Send("call UI_MyInfo.Button_ChangeName", "set UI_GameMain/NameChange/Image/InputField 新名字", "call UI_GameMain.Button_EndChangeName");
            client.Until("UI_GameMain/Main_Game/upground", "userNameText \"新名字\"");
            // The server must have logged login cmd 3 -> 0 for the accepted rename before it is
            // killed.
            server.Expect("login cmd 3 -> 0");
            server.Signal("KILL");
            client.Send("call UI_MyInfo.Button_ChangeName", "set UI_GameMain/NameChange/Image/InputField 别的名字", "call UI_GameMain.Button_EndChangeName");
            // Once the server is killed, the next rename shows a connection error, and the Connect
            // element is off.
            Assert.Contains("Connect (off)", client.Until("UI_Message", "连接错误"));
        }
    }

    [Fact]
    public void SexChangesAndLoggingOutAndInAgainReachesTheLobby()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.Button_HeadInfo");
            // The man toggle starts checked for a new guest.
            client.Until("UI_GameMain/HeadMainInfo", " manToggle [x]");
            client.Send("call UI_MyInfo.Button_ChangeSex 2");
            // The change to 2 must reach the server as login cmd 2 before the player logs out.
            server.Expect("login cmd 2 -> 0");
            client.Send("call UI_MyInfo.Button_Exit");
            client.Until("UI_GameMain/QuitGameToLogin", "QuitGameToLogin\n");
            // Confirming the exit returns to the login screen. After the wait, the same guest logs
            // in again and must reach the lobby with the same 10 diamonds.
            client.Send("call UI_MyInfo.Button_Exit_Enter", "wait 2", "call UI_Login.Button_Login guest1");
            client.Until("UI_GameMain/Main_Game/upground", "goldNumText \"10\"");
            // Kills the server, so the next sex change must end in the connection error.
            server.Signal("KILL");
            client.Send("call UI_GameMain.Button_HeadInfo", "call UI_MyInfo.Button_ChangeSex 1");
            Assert.Contains("Connect (off)", client.Until("UI_Message", "连接错误"));
        }
    }

    [Fact]
    public void TheTradeRecordShowsPaidAndUnpaidOrders()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.ButtonOpenShopRecord");
            // With no orders yet, the record panel stays off.
            client.Until("UI_GameMain/Trade", "Trade (off)");
            client.Send("call UI_GameMain.ButtonCloseShopRecord");
            server.Send("order 100001 30");
            server.Send("order 100001 60");
            // Marks the order at index 0 as paid. The server's order listing is awaited before the
            // client reopens the record.
            server.Send("paid 100001 0");
            server.Expect("0:paid 30 1:unpaid 60");
            client.Send("call UI_GameMain.ButtonOpenShopRecord");
            // Waiting on the unpaid row's status text, then checking the paid 30 row and that the
            // panel is now open.
            string rows = client.Until("UI_GameMain/Trade", "等待付款");
            Assert.Contains("JinbiNum \"30\"", rows);
            Assert.Contains("已付款", rows);
            Assert.DoesNotContain("Trade (off)", rows);
            client.Send("call UI_GameMain.ButtonCloseShopRecord");
            client.Until("UI_GameMain", "Trade (off)");
        }
    }

    [Fact]
    public void CustomerServiceChatSendsTextAndShowsTheSupportReply()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            // Sending with an empty input field sends nothing. The talk area stays off and the
            // server never logs login cmd 25.
            client.Send("call UI_GameMain.ButtonOpenTalk", "call UI_GameMain.SendTalk @UI_GameMain/ServiceChat/InputField", "wait 1");
            client.Until("UI_GameMain/ServiceChat", "TalkCont (off)");
            Assert.DoesNotContain("login cmd 25", server.Output);
            // The support reply for player 100001 must appear in the same chat as the player's own
            // line.
            server.Send("reply 100001 客服在");
            client.Send("set UI_GameMain/ServiceChat/InputField 你好", "call UI_GameMain.SendTalk @UI_GameMain/ServiceChat/InputField");
            string chat = client.Until("UI_GameMain/ServiceChat", "talkSelf \"你好\"");
            Assert.Contains("KefuCont \"客服在\"", chat);
            Assert.DoesNotContain("TalkCont (off)", chat);
            client.Send("call UI_GameMain.ButtonCloseTalk");
            client.Until("UI_GameMain", "ServiceChat (off)");
            server.Signal("KILL");
            client.Send("set UI_GameMain/ServiceChat/InputField 在吗", "call UI_GameMain.SendTalk @UI_GameMain/ServiceChat/InputField");
            // With the server killed, sending reports a failure.
            client.Until("UI_Message", "发送失败");
        }
    }

    [Fact]
    public void TheMessageBoardShowsTheMessages()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.Button_Mess_Open");
            client.Until("UI_GameMain/Message", "欢迎来到跑得快");
            client.Send("call UI_GameMain.Button_Mess_Close");
            client.Until("UI_GameMain", "Message (off)");
        }
    }

    [Fact]
    public void ThePanelsOpenAndClose()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            // Opens all four panels in a row. Text from the add-card panel, the last one opened,
            // marks that every command has run.
            client.Send("call UI_GameMain.ButtonOpenShop", "call UI_GameMain.ButtonOpenRank", "call UI_GameMain.Button_GamePlay", "call UI_GameMain.Button_AddCard");
            string open = client.Until("UI_GameMain", "钻石请联系客服购买");
            Assert.DoesNotContain("Shopping (off)", open);
            Assert.DoesNotContain("Ranking (off)", open);
            Assert.DoesNotContain("GamePlay (off)", open);
            client.Send("call UI_GameMain.ButtonCloseShop", "call UI_GameMain.ButtonCloseRank", "call UI_GameMain.Button_GamePlay_Close", "call UI_GameMain.Button_AddCard_Close");
            // The add-card panel going off last marks that all four close calls have run.
            string closed = client.Until("UI_GameMain", "AddCard (off)");
            Assert.Contains("Shopping (off)", closed);
            client.Send("call UI_GameMain.Button_openWeb", "call UI_GameMain.Button_fankui");
            // The activity link carries the player id 100001.
            client.Expect("[OpenURL] http://cdn.example/activity.html?from=pdk&id=100001");
            client.Expect("[OpenURL] http://kefu.");
        }
    }

    [Fact]
    public void TasksShowTheProgressOfEachTab()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.ButtonOpenTask");
            string tasks = client.Until("UI_GameMain/Achievement", "完成3局牌局");
            // The first tab opens by default: the other scroll view is off and the first task
            // reads 0 of 3.
            Assert.Contains("Scroll View1 (off)", tasks);
            Assert.Contains("Num1 \"0\"\n              Num2 \"3\"", tasks);
            Assert.Contains("Num2 \"10\"", tasks);
            // Index 2 switches tabs, which hides the first scroll view.
            client.Send("call UI_Task.Button_OpenIndex 2");
            client.Until("UI_GameMain/Achievement", "Scroll View0 (off)");
            client.Send("call UI_GameMain.ButtonCloseTask");
            client.Until("UI_GameMain", "Achievement (off)");
            client.Send("call UI_GameMain.ButtonOpenTask", "wait 1");
            // Reopening must not add rows. The text must hold exactly three btText entries,
            // counted as the number of Split pieces minus one.
            Assert.Equal(3, client.Until("UI_GameMain/Achievement", "完成3局牌局").Split(new[] { "btText" }, StringSplitOptions.None).Length - 1);
        }
    }

    [Fact]
    public void InvitingAFriendSharesAndSaysSo()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("call UI_GameMain.Button_Invitefriend");
            client.Expect("[share] WeChat");
            // The share call is logged, then a success message shows.
            client.Until("UI_Message", "分享成功");
        }
    }

    [Fact]
    public void QuittingFromTheButtonClearsTheSavedLogin()
    {
        using (var server = new Server())
        using (var client = server.Client("wx-user"))
        {
            client.Until("UI_Login/Login", "\n  start\n");
            client.Send("call UI_Login.WechatAppLogin");
            client.Expect("[scene] Main");
            // The back key opens the quit dialog; the exit button closes it again.
            client.Send("key Escape");
            client.Until("UI_GameMain", "  QuitGame\n");
            client.Send("call UI_GameMain.Button_Quit_Exit");
            client.Until("UI_GameMain", "QuitGame (off)");
            // Quitting through the lobby button, after reopening the dialog, must clear the saved
            // user from option.txt in the data folder.
            client.Send("call UI_GameMain.OpenButton_Quit", "call UI_GameMain.Button_Quit_OK");
            client.Expect("[Quit]");
            Assert.True(client.Exited(10));
            Assert.DoesNotContain("wx-user", File.ReadAllText(Path.Combine(client.DataPath, "option.txt")));
        }
    }

    [Fact]
    public void QuittingByTheBackKeyKeepsTheSavedLogin()
    {
        using (var server = new Server())
        using (var client = server.Client("wx-user"))
        {
            client.Until("UI_Login/Login", "\n  start\n");
            client.Send("call UI_Login.WechatAppLogin");
            client.Expect("[scene] Main");
            client.Send("key Escape");
            client.Until("UI_GameMain", "  QuitGame\n");
            // Confirming the dialog that the back key opened must keep the saved user.
            client.Send("call UI_GameMain.Button_Quit_OK");
            Assert.True(client.Exited(10));
            Assert.Contains("wx-user", File.ReadAllText(Path.Combine(client.DataPath, "option.txt")));
        }
    }

    [Fact]
    public void WithoutHeartbeatRepliesTheLobbyReconnectsAndRejoins()
    {
        using (var server = new Server())
        using (var client = server.Guest("guest1"))
        {
            client.Send("wait 1");
            // The server is stopped so heartbeats go unanswered. The client must show its
            // reconnecting message within 45 seconds.
            server.Signal("STOP");
            client.Until("UI_Message", "正在重连", 45);
            // The server stays stopped five more seconds before it continues.
            Thread.Sleep(5000);
            server.Signal("CONT");
            // Polls every 100 ms, up to about 20 seconds, until "gate 11" appears twice in the
            // server output, which makes Split return three pieces. The failure message treats the
            // second appearance as the rejoin.
            for (int i = 0; server.Output.Split(new[] { "gate 11" }, StringSplitOptions.None).Length < 3; i++)
            {
                Assert.True(i < 200, "no second JionRoom:\n" + server.Output);
                Thread.Sleep(100);
            }
            // Once the client is back, the Connect element must go off.
            client.Until("UI_Message", "Connect (off)", 30);
        }
    }

    /// <summary>A login server that answers every request with the given reply, behind a server list naming it.</summary>
    static int FakeLogin(params int[] reply)
    {
        // Port 0 lets the system pick free ports, which are read back from LocalEndpoint.
        var login = new TcpListener(IPAddress.Loopback, 0);
        var http = new TcpListener(IPAddress.Loopback, 0);
        login.Start();
        http.Start();
        int loginPort = ((IPEndPoint)login.LocalEndpoint).Port;
        Serve(http, request => Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\n\r\n127.0.0.1\n" + loginPort + "\nurl\n1\n0\na\ni\n0\n"));
        // Each login reply is a 4-byte length of 8 plus 4 per int, then the request's bytes 4 to 7
        // echoed back, then the ints. For FakeLogin(2), that is length 12 and the single int 2, in
        // the byte order BitConverter uses on this machine.
        Serve(login, request => BitConverter.GetBytes(8 + reply.Length * 4).Concat(request.Skip(4).Take(4)).Concat(reply.SelectMany(BitConverter.GetBytes)).ToArray());
        // Returns the list server's port, which tests pass as the proxy.
        return ((IPEndPoint)http.LocalEndpoint).Port;
    }

    static void Serve(TcpListener listener, Func<byte[], byte[]> answer)
    {
        // One background thread per listener serves connections one after another, forever. Being
        // a background thread, it does not keep the test run from ending.
        new Thread(() =>
        {
            while (true)
                using (var c = listener.AcceptTcpClient())
                {
                    var buffer = new byte[4096];
                    // A single read of up to 4096 bytes is taken as the whole request. The answer
                    // is written, and the using block closes the connection.
                    int n = c.GetStream().Read(buffer, 0, buffer.Length);
                    byte[] a = answer(buffer.Take(n).ToArray());
                    c.GetStream().Write(a, 0, a.Length);
                }
        }) { IsBackground = true }.Start();
    }

    [Fact]
    public void AnMd5ErrorFromTheLoginServerIsShown()
    {
        // No Server is started here: the client reaches only the fake list and login servers.
        // Every login request is answered with the int 2, which the client must show as the md5
        // error.
        int proxy = FakeLogin(2);
        using (var client = new Client(new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + proxy } }))
        {
            client.Until("UI_Login/Login", "\n  start\n");
            client.Send("call UI_Login.Button_Login guest1");
            client.Until("UI_Message", "md5错误");
        }
    }
}
