using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>Three clients at one table: the first creates the room with its rules, the others join by number.</summary>
sealed class Table : IDisposable
{
    public readonly Server Server = new Server();
    public readonly Client[] Players;
    public readonly string Room;

    public Table(int flag = 2, int state = 0, bool hei3 = true, int seated = 3)
    {
        Client owner = Server.Guest("p1");
        owner.Send("call UI_GameMain.Button_CreateGame", "call UI_GameMain.Toggle_SetFlag " + flag, "call UI_GameMain.Toggle_SetState " + state);
        if (!hei3) owner.Send("call UI_GameMain.Toggle_SetHei3");
        owner.Send("call UI_GameMain.Button_CreateGame_Ok");
        Room = Regex.Match(owner.Until("UI_PlayGame/titilebar", "DeskID \""), "DeskID \"(\\d{5})\"").Groups[1].Value;
        Players = new[] { owner }.Concat(Enumerable.Range(2, seated - 1).Select(i => Join(Server.Guest("p" + i), Room))).ToArray();
        if (seated == 3) foreach (Client c in Players) c.Until("UI_PlayGame/SelfCard", state == 0 ? "  15 {" : "  14 {", 30);
    }

    public static Client Join(Client client, string room)
    {
        client.Send("call UI_GameMain.Button_JionGame");
        foreach (char digit in room) client.Send("call UI_GameMain.Button_JionGame_Button " + digit);
        return client;
    }

    /// <summary>The player whose turn it is: the one shown the play buttons.</summary>
    public Client Turn()
    {
        for (int i = 0; ; i = (i + 1) % Players.Length)
        {
            if (Players[i].Show("UI_PlayGame/PlayButton").Contains("  chupai\n")) return Players[i];
            Thread.Sleep(100);
        }
    }

    /// <summary>The others agree to the owner's request to dissolve; each given player reads the result and is back in the lobby.</summary>
    public void Agree(params Client[] back)
    {
        foreach (Client c in Players.Skip(1)) c.Send("call UI_PlayGame.Button_SendAgreeDeleGame 1");
        foreach (Client c in back)
        {
            c.Until("UI_PlayGame/DeleGame_Gaming_result", "同意解散游戏，解散成功");
            int from = c.Output.Length;
            c.Send("call UI_PlayGame.Button_DeleGame_Gaming_Result_Suc");
            c.Expect("[scene] Main", 20, from);
        }
    }

    public void Dispose()
    {
        foreach (Client c in Players) c.Dispose();
        Server.Dispose();
    }
}
