/*
 * Builds the table request bodies and passes each with its MessageID to the inherited Send. Most
 * carry a single 4-byte int, zero when there is nothing to say; the card play and chat requests
 * lay out their own bytes.
 */
using System.Collections.Generic;
using MyGameConnect;

// The table requests on the long connection, framed as MSystem frames its requests
// ([int length][int id][body]).
public class CSSend_PlayCard : CSendBase
{
    public CSSend_PlayCard(ClientSendDataMgr mgr) : base(mgr)
    {
    }

    public void QuitGame()
    {
        Send(MessageID.QuitGame, Util.toLH(0));
    }

    public void DeleGame()
    {
        Send(MessageID.DeleGame, Util.toLH(0));
    }

    public void DeleGameState(int flag)
    {
        Send(MessageID.DeleGameState, Util.toLH(flag));
    }

    public void ReStartGame()
    {
        Send(MessageID.ReStartGame, Util.toLH(0));
    }

    public void SetTuoguan()
    {
        Send(MessageID.Tuoguan, Util.toLH(0));
    }

    public void SendDizhuInfo(byte[] info)
    {
        Send(MessageID.DizhuInfo, info);
    }

    /// <summary>
    /// Sends the raised cards: byte 0 (play), byte count, then each card ("index-count" in putCards).
    /// </summary>
    public void SendCard()
    {
        List<string> putCards = UI_PlayGame.GetSingle().m_dataManage.putCards;
        // Byte 0 stays 0 from the new array and marks a play, where SendNoCard sends 1. Only the
        // text after the first dash is sent: putCards ["3-1", "5-2"] gives the body {0, 2, 1, 2}.
        // A part above 255 makes byte.Parse throw.
        byte[] body = new byte[putCards.Count + 2];
        body[1] = (byte)putCards.Count;
        for (int i = 0; i < putCards.Count; i++)
        {
            body[i + 2] = byte.Parse(putCards[i].Split('-')[1]);
        }
        Send(MessageID.SendCard, body);
    }

    public void SendNoCard()
    {
        // A one-byte body holding the flag 1, with no count and no cards.
        Send(MessageID.SendCard, new byte[] { 1 });
    }

    public void SendTalk(int type, int index, string url = "", string text = "")
    {
        // Layout: type, index, url length, url, text length, text; with both strings empty the
        // body is four ints, 16 bytes.
        byte[] urlBytes = ServerTool.GetUTF8(url);
        byte[] textBytes = ServerTool.GetUTF8(text);
        Send(MessageID.Talk, Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.collectTwoBytes(Util.toLH(type), Util.toLH(index)), Util.toLH(urlBytes.Length)), urlBytes), Util.toLH(textBytes.Length)), textBytes));
    }
}
