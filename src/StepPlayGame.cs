/*
 * Replays a recorded three-player match in the PlayGame scene. The static setters store seats,
 * hands and steps, and SetStepList then finds the local seat, seeds the player list and loads the
 * scene. StartPlay adds the other two players and starts Step_SendCard, which deals the stored
 * hands and starts Step_State. Step_State shows one Oper about every two seconds and starts a
 * fresh copy of itself for the next one; after the last one it loads the Main scene. passCount,
 * carried across steps, decides when the table is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One recorded step: operation type, server seat and card bytes. Step_State treats moperType 0 as
/// a pass and any other value as a play, and Step_State5_2 copies it into cCardStyle.
/// </summary>
public struct Oper
{
    public byte moperType;
    public byte mpos;
    public byte[] mcard;
    public Oper(byte operType, byte pos, byte[] card)
    {
        this.moperType = operType;
        this.mpos = pos;
        this.mcard = card;
    }
}
/// <summary>
/// Replays a recorded match. The static fields are filled by SetStepPlay, SetDeskInfo and then
/// SetStepList, in that order, before the PlayGame scene loads.
/// </summary>
public class StepPlayGame : MonoBehaviour
{
    /// <summary>
    /// Set to true by SetStepPlay; TimeClockManage.setShowClock returns early while it holds.
    /// </summary>
    public static bool isStepPlayGame = false;
    public static int mtime;
    /// <summary>
    /// These per-player arrays are indexed by server seat 0 to 2, as SetInfoToPlayGame and
    /// StartPlay read them.
    /// </summary>
    public static int[] muserId;
    public static int[] mscoer;
    public static int[] msex;
    public static string[] mnike;
    public static string[] mface;
    public static int mdeskId;
    public static int mcurCircle;
    public static int mmaxCircle;
    /// <summary>
    /// Hands by server seat; Step_SendCard rotates them so the own hand comes first.
    /// </summary>
    public static byte[] mcard0;
    public static byte[] mcard1;
    public static byte[] mcard2;
    public static List<Oper> mstepList;
    /// <summary>
    /// Set in Awake and returned by GetSingle.
    /// </summary>
    private static StepPlayGame single;
    /// <summary>
    /// Consecutive passes since the last play; at 2 the table is cleared before the next step is
    /// shown, and StartPlay starts it at 2 so the first step begins on a clean table.
    /// </summary>
    private int passCount;
    /// <summary>
    /// Progress marker of Step_SendCard: 0 after StartPlay, 1 while dealing, 2 after dealing, then
    /// 3 and 4 around the start of Step_State.
    /// </summary>
    public int PlayIndex;
    /// <summary>
    /// Index of the next Oper in mstepList, advanced once per Step_State run.
    /// </summary>
    private int currentStepIndex;
    /// <summary>
    /// Kept so that Stop can hand the same IEnumerator to StopCoroutine.
    /// </summary>
    private IEnumerator sendCardRoutine;
    private StepPlayGame()
    {
    }
    public static void SetStepPlay(int time, int[] userId, int[] scoer, int[] sex, string[] nike, string[] face)
    {
        StepPlayGame.isStepPlayGame = true;
        StepPlayGame.mtime = time;
        StepPlayGame.muserId = userId;
        StepPlayGame.mscoer = scoer;
        StepPlayGame.msex = sex;
        StepPlayGame.mnike = nike;
        StepPlayGame.mface = face;
    }
    public static void SetDeskInfo(int deskId, int curCircle, int maxCircle, byte[] card0, byte[] card1, byte[] card2)
    {
        StepPlayGame.mdeskId = deskId;
        StepPlayGame.mcurCircle = curCircle;
        StepPlayGame.mmaxCircle = maxCircle;
        StepPlayGame.mcard0 = card0;
        StepPlayGame.mcard1 = card1;
        StepPlayGame.mcard2 = card2;
    }
    public static void SetStepList(List<Oper> stepList)
    {
        StepPlayGame.mstepList = stepList;
        StepPlayGame.SetInfoToPlayGame();
    }
    private static void SetInfoToPlayGame()
    {
        // If no userId matches MSystem.playerId, SelfPos keeps its previous value; if several
        // match, the last one wins.
        for (int i = 0; i < 3; i++)
        {
            if (StepPlayGame.muserId[i] == MSystem.playerId)
            {
                MSystem.SelfPos = (byte)i;
            }
        }
        MSystem.score = StepPlayGame.mscoer[MSystem.SelfPos];
        UI_PlayGame.deskID = StepPlayGame.mdeskId;
        MSystem.ready = 1;
        // Only the own player is added here; StartPlay adds the other two after the scene loads.
        UI_PlayGame.payersArray.Clear();
        UI_PlayGame.payersArray.Add(MSystem.SelfPos, new Players(MSystem.playerId, MSystem.nikeName, MSystem.headImgURL, MSystem.sex, MSystem.SelfPos, MSystem.ready, MSystem.score, MSystem.SelfIP, MSystem.locationPath));
        UI_PlayGame.playGame_OnOver = false;
        Application.LoadLevel("PlayGame");
    }
    public static StepPlayGame GetSingle()
    {
        return StepPlayGame.single;
    }
    private void Awake()
    {
        StepPlayGame.single = this;
    }
    public void StartPlay()
    {
        // Every seat except SelfPos gets a Players entry built from the stored arrays, with ready
        // flag 1, an empty IP and a fixed location text, and is marked ready in m_dataManage.
        for (int i = 0; i < 3; i++)
        {
            if (i != MSystem.SelfPos)
            {
                UI_PlayGame.payersArray.Add(i, new Players(StepPlayGame.muserId[i], StepPlayGame.mnike[i], StepPlayGame.mface[i], StepPlayGame.msex[i], i, 1, StepPlayGame.mscoer[i], string.Empty, "位置未获取"));
                UI_PlayGame.GetSingle().m_dataManage.setReady((byte)i, 1);
            }
        }

        UI_PlayGame.GetSingle().addPlayers();
        UI_DialogManage.SetCurrentGameNumState(StepPlayGame.mcurCircle, StepPlayGame.mmaxCircle);
        this.PlayIndex = 0;
        MSystem.Ratet = 0;
        this.passCount = 2;
        this.sendCardRoutine = this.Step_SendCard();
        StartCoroutine(this.sendCardRoutine);
    }
    public void Stop()
    {
        // The dealing coroutine is stopped only while PlayIndex is 1, that is during the first
        // wait and the deal; Step_State runs as a separate coroutine and is not stopped here.
        if (this.PlayIndex == 1)
        {
            StopCoroutine(this.sendCardRoutine);
        }
    }
    public void GoOn()
    {
    }
    private IEnumerator Step_SendCard()
    {
        this.PlayIndex = 1;
        yield return new WaitForSeconds(0.3f);
        UI_PlayGame.GetSingle().SetReConnection(false);
        UI_PlayGame.GetSingle().m_dataManage.ReSetCompletePos();
        AudioManage.Getsinle().SetBackGroundAudio(2);
        UI_PlayGame.GetSingle().initShow();
        UI_PlayGame.GetSingle().m_dataManage.gameOver = false;
        byte[] selfCard = null;
        byte[] secondCard = null;
        byte[] thirdCard = null;


        // Rotation: the own hand first, then the next seat's, then the seat after that; with
        // SelfPos 1 this gives mcard1, mcard2, mcard0.
        if (MSystem.SelfPos == 0)
        {
            selfCard = StepPlayGame.mcard0;
            secondCard = StepPlayGame.mcard1;
            thirdCard = StepPlayGame.mcard2;
        }
        else if (MSystem.SelfPos == 1)
        {
            selfCard = StepPlayGame.mcard1;
            secondCard = StepPlayGame.mcard2;
            thirdCard = StepPlayGame.mcard0;
        }
        else if (MSystem.SelfPos == 2)
        {
            selfCard = StepPlayGame.mcard2;
            secondCard = StepPlayGame.mcard0;
            thirdCard = StepPlayGame.mcard1;
        }
        UI_PlayGame.GetSingle().startGame(selfCard, true);
        UI_PlayGame.GetSingle().StepGame_SetOthersCard(secondCard, thirdCard);
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
        UI_PlayGame.GetSingle().m_dataManage.setReady(0, 2);
        UI_DialogManage.BeginPlay();
        this.PlayIndex = 2;
        yield return new WaitForSeconds(1f);
        this.PlayIndex = 3;
        // Step_State is started without being awaited, so PlayIndex reaches 4 in the same frame
        // while the steps run in their own coroutine.
        StartCoroutine(this.Step_State());
        this.PlayIndex = 4;
        yield break;
    }
    private IEnumerator Step_State()
    {
        UnityEngine.Debug.Log("！！！当前序列" + this.currentStepIndex + " 总共" + StepPlayGame.mstepList.Count);
        // mstepList needs at least one Oper, since index 0 is read on the first run.
        Oper currentOper = StepPlayGame.mstepList[this.currentStepIndex];

        // A pass (type 0) is shown with action 1 and adds to passCount; a play is shown with
        // action 0 and resets it. Example: play, pass, pass leaves passCount at 2, so the next
        // step clears the table first.
        if (currentOper.moperType == 0)
        {
            this.Step_State5_1(currentOper);
            yield return new WaitForSeconds(2f);
            this.Step_State5_2(currentOper, 1);
            this.passCount++;
        }
        else
        {
            this.Step_State5_1(currentOper);
            yield return new WaitForSeconds(2f);
            this.Step_State5_2(currentOper, 0);
            this.passCount = 0;
        }

        // After the last step a message shows for 3 seconds before the Main scene loads; otherwise
        // a fresh Step_State coroutine handles the next Oper.
        this.currentStepIndex++;
        if (this.currentStepIndex >= StepPlayGame.mstepList.Count)
        {
            UI_Message.GetSingle().Mees("播放完毕返回首页...", 3f);
            yield return new WaitForSeconds(3f);
            Application.LoadLevel("Main");
        }
        else
        {
            StartCoroutine(this.Step_State());
        }
        yield break;
    }
    private void Step_State0(Oper currentOper)
    {
        UnityEngine.Debug.Log("!!!!!!!!!不叫" + currentOper.mpos);
        UI_PlayGame.GetSingle().refreshButton(new byte[]
{
    (currentOper.mpos == 0) ? (byte)3 : (byte)2,
    (currentOper.mpos == 1) ? (byte)3 : (byte)2,
    (currentOper.mpos == 2) ? (byte)3 : (byte)2
});
        UI_PlayGame.GetSingle().GetQiangDizhu(currentOper.mpos, 0);
    }
    private void Step_State1(Oper currentOper)
    {
        UnityEngine.Debug.Log("!!!!!!!!!叫" + currentOper.mpos);
        UI_PlayGame.GetSingle().refreshButton(new byte[]
{
    (currentOper.mpos == 0) ? (byte)5 : (byte)2,
    (currentOper.mpos == 1) ? (byte)5 : (byte)2,
    (currentOper.mpos == 2) ? (byte)5 : (byte)2
});
        UI_PlayGame.GetSingle().GetQiangDizhu(currentOper.mpos, 1);
    }
    private void Step_State2(Oper currentOper)
    {
        UnityEngine.Debug.Log("!!!!!!!!!不抢" + currentOper.mpos);
        UI_PlayGame.GetSingle().refreshButton(new byte[]
{
    (currentOper.mpos == 0) ? (byte)4 : (byte)2,
    (currentOper.mpos == 1) ? (byte)4 : (byte)2,
    (currentOper.mpos == 2) ? (byte)4 : (byte)2
});
        UI_PlayGame.GetSingle().GetQiangDizhu(currentOper.mpos, 2);
    }
    private void Step_State3(Oper currentOper)
    {
        UnityEngine.Debug.Log("!!!!!!!!!抢" + currentOper.mpos);
        UI_PlayGame.GetSingle().refreshButton(new byte[]
{
    (currentOper.mpos == 0) ? (byte)6 : (byte)2,
    (currentOper.mpos == 1) ? (byte)6 : (byte)2,
    (currentOper.mpos == 2) ? (byte)6 : (byte)2
});
        UI_PlayGame.GetSingle().GetQiangDizhu(currentOper.mpos, 3);
    }

    private void Step_State4(Oper currentOper)
    {

        UI_PlayGame.GetSingle().m_dataManage.SetCompletePos(currentOper.mpos);
        UI_PlayGame.GetSingle().updateUserIcon();

        if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            UI_DialogManage.setShowClock(0);
        }
        else if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            UI_DialogManage.setShowClock(1);
            UI_PlayGame.GetSingle().m_dataManage.secondPosSize = 20;
            UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        }
        else if (UI_PlayGame.GetSingle().m_dataManage.GetCompletePos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            UI_DialogManage.setShowClock(2);
            UI_PlayGame.GetSingle().m_dataManage.thirdPosSize = 20;
            UI_DialogManage.SetOtherCardNum(UI_PlayGame.GetSingle().m_dataManage.secondPosSize, UI_PlayGame.GetSingle().m_dataManage.thirdPosSize);
        }


        UI_PlayGame.GetSingle().m_dataManage.laiziCard = 0;
        UI_DialogManage.setButtonShow(0, 0);
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
    }
    private void Step_State5_1(Oper currentOper)
    {
        // Marks the acting seat; the prompt index is the server seat plus 5, so seats 0 to 2 use
        // prompts 5 to 7.
        UI_PlayGame.GetSingle().play_pos = currentOper.mpos;
        UI_DialogManage.setPrompt(currentOper.mpos + 5, PlayGamePrompt.Null, null);

        CardAni.GetSingle().ClearCard(currentOper.mpos);//清桌面牌

        // After two passes, or at the start, the shared table is reset: comparison cards and table
        // slot 4 cleared, cCardMode set back to style 255, NUMBER_NULL and count 0, and all three
        // effects closed.
        if (this.passCount == 2)
        {
            UI_PlayGame.GetSingle().compareCard = null;

            CardAni.GetSingle().ClearCard(4);
            UI_DialogManage.setPrompt(3, PlayGamePrompt.Null, null);
            UI_PlayGame.GetSingle().cCardMode.cCardStyle = 255;
            UI_PlayGame.GetSingle().cCardMode.cCardNumber = CCard.NUMBER_NULL;
            UI_PlayGame.GetSingle().cCardMode.cCardCount = 0;
            CardAni.GetSingle().CloseEffect(0);
            CardAni.GetSingle().CloseEffect(1);
            CardAni.GetSingle().CloseEffect(2);

        }
        CardAni.GetSingle().CloseEffect(currentOper.mpos);

        // Chooses clock slot 0, 1 or 2 by matching the server seat against myPos, secondPos and
        // thirdPos.
        if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            UI_DialogManage.setShowClock(0);
        }
        else if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            UI_DialogManage.setShowClock(1);
        }
        else if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            UI_DialogManage.setShowClock(2);
        }
    }
    private void Step_State5_2(Oper currentOper, byte resultsCardsAction)
    {
        UI_PlayGame.GetSingle().cCardMode.cCardCount = (byte)currentOper.mcard.Length;
        List<LaiziCard> cards = new List<LaiziCard>();
        for (int i = 0; i < currentOper.mcard.Length; i++)
        {
            // Each byte becomes a LaiziCard with flag 0 and the same source and replacement card.
            cards.Add(new LaiziCard(0, currentOper.mcard[i], currentOper.mcard[i]));
        }
        UI_PlayGame.GetSingle().cCardMode.cCardStyle = currentOper.moperType;
        int[] playCards = new int[currentOper.mcard.Length];
        for (int j = 0; j < currentOper.mcard.Length; j++)
        {
            playCards[j] = cards[j].getSrcCard();
        }
        // Read before compareCard is replaced below, so it is true only when the table was clear
        // before this step.
        bool isCompareCard = UI_PlayGame.GetSingle().compareCard == null;
        CardType cardType = SCReceive_PlayCard.GetCardTypeInfo(resultsCardsAction);
        // An empty card list leaves compareCard as it was, so after a pass the last played cards
        // stay the comparison.
        if (playCards.Length > 0)
        {
            UI_PlayGame.GetSingle().compareCard = playCards;
        }
        int sex = UI_PlayGame.payersArray[currentOper.mpos].getSex();
        SCReceive_PlayCard.SetGameStateAudio(resultsCardsAction, (byte)sex, cardType, playCards, isCompareCard);
        // Only a play (action 0) removes cards from another player's face-up hand and animates
        // them onto the table.
        if (resultsCardsAction == 0)
        {
            this.SetOthercardUp(currentOper.mpos, cards);
            CardAni.GetSingle().SetCardAni(currentOper.mpos, cards, cardType);
        }
        if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.myPos)
        {
            SCReceive_PlayCard.SendCard_MY(resultsCardsAction, playCards, (byte)sex);
            UI_DialogManage.SetAllCardDown();
        }
        else if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.secondPos)
        {
            SCReceive_PlayCard.SendCard_Second(resultsCardsAction, playCards, (byte)sex);
        }
        else if (currentOper.mpos == UI_PlayGame.GetSingle().m_dataManage.thirdPos)
        {
            SCReceive_PlayCard.SendCard_Third(resultsCardsAction, playCards, (byte)sex);
        }

    }

    public void SetOthercardUp(int pos, List<LaiziCard> laiziCardList)
    {

        UnityEngine.Debug.Log("-------SetOthercardUp--------1-------");
        // Converts to the screen seat: 1 uses the right hand, 2 the left, and the own seat (0)
        // returns at once, since its cards go through SendCard_MY.
        pos = Common.GetLocalPos(pos);
        Transform tra = null;
        if (pos == 1)
        {
            tra = this.transform.FindChild("Players/right/ShowCard/");
            UnityEngine.Debug.Log("-------SetOthercardUp--------2------");
        }
        else if (pos == 2)
        {
            tra = this.transform.FindChild("Players/left/ShowCard/");
            UnityEngine.Debug.Log("-------SetOthercardUp--------3------");
        }
        else return;
        UnityEngine.Debug.Log("-------SetOthercardUp-------4-----");
        List<byte> cardList = new List<byte>();
        for (int i = 0; i < laiziCardList.Count; i++)
        {
            cardList.Add(laiziCardList[i].getSrcCard());
        }
        UnityEngine.Debug.Log("-------SetOthercardUp-------5----");
        // Hides every active child whose CardInfo count appears among the played bytes; children
        // that are already inactive are skipped.
        for (int i = 0; i < tra.childCount; i++)
        {
            if (!tra.GetChild(i).gameObject.activeSelf)
                continue;
            if (cardList.Contains((byte)tra.GetChild(i).GetComponent<CardInfo>().mCardInfo.count))
            {
                tra.GetChild(i).gameObject.SetActive(false);
            }
        }
        UnityEngine.Debug.Log("-------SetOthercardUp-------6----");
        ReSetPos(tra);

        UnityEngine.Debug.Log("-------SetOthercardUp-------7---");
    }

    /// <summary>
    /// Lays active children out 40 units apart: the first ten on a row at y 53 (x 0 to 360), the
    /// rest on a row at y -19 starting again at x 0; 12 cards put the last two at x 0 and 40. Only
    /// one wrap happens, so a 21st card sits at x 400 on the second row.
    /// </summary>
    private void ReSetPos(Transform tra)
    {
        float xPos = 0;
        float yPos = 53;
        int index = 0;
        for (int i = 0; i < tra.childCount; i++)
        {
            if (!tra.GetChild(i).gameObject.activeSelf)
                continue;
            tra.GetChild(i).localPosition = new Vector3(xPos, yPos);
            xPos += 40;
            index++;
            if (index == 10)
            {
                xPos = 0;
                yPos = -19;
            }
        }
    }
}
