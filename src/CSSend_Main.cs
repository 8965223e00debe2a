/*
 * Builds the lobby request bodies and hands each, with its MessageID, to the inherited Send.
 * Integers go in as 4-byte Util.toLH values, and texts as a length followed by their bytes.
 */
using MyGameConnect;

// The lobby requests on the long connection, framed as MSystem frames its requests
// ([int length][int id][body]).
public class CSSend_Main : CSendBase
{
    public CSSend_Main(ClientSendDataMgr mgr) : base(mgr)
    {
    }

    public void JionRoom()
    {
        // Body: [len][seed][len][player id][len][md5 text]. With seed 12 and player 100001, the
        // hash covers the text "12100001" and is 32 hex characters.
        byte[] seedl = Util.toLH(MSystem.seed);
        byte[] id = Util.toLH(MSystem.playerId);
        byte[] pass = ServerTool.GetUTF8(Util.CreatMd5(MSystem.seed.ToString() + MSystem.playerId.ToString()));
        Send(MessageID.JionRoom, Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.toLH(seedl.Length), seedl), Util.toLH(id.Length)), id), Util.toLH(pass.Length)), pass));
    }

    public void SendHeat(float nextTime)
    {
        // The next heartbeat time is stored before the send; the body is a 4-byte zero.
        MSystem.heatTime = nextTime;
        Send(MessageID.Heat, Util.toLH(0));
    }

    public void CreateGame(int flag, int state, int hei3)
    {
        // Three ints, 12 bytes: flag, state, hei3.
        Send(MessageID.CreateGame, Util.collectTwoBytes(Util.collectTwoBytes(Util.toLH(flag), Util.toLH(state)), Util.toLH(hei3)));
    }

    public void JionGame(int deskId)
    {
        Send(MessageID.JionGame, Util.toLH(deskId));
    }

    public void Record()
    {
        Send(MessageID.Record, Util.toLH(0));
    }

    public void LookVD(int videoId)
    {
        Send(MessageID.LookVD, Util.toLH(videoId));
    }
}
