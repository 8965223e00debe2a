/*
 * Keeps per-game card state for a three-seat table: seats relative to the local player, ready
 * indicators, three 54-card tables with their hands, and the chosen cards. setMypos must run
 * before setReady, which compares incoming seats against it. The startGame methods build each card
 * table on first use and store the dealt ids; the addCards overloads add cards by id to a hand,
 * sort it with Common.setOrder and refresh its display. upDateCards removes played cards and
 * reorders the rest, and SetPutCard and UpFirstCard record chosen cards in putCards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 打牌过程中的数据管理
/// </summary>
public class PlayCardDataManage
{
    /// <summary>
    /// Seats are 0–2; secondPos drives the right-hand ready marker and thirdPos the left-hand one.
    /// </summary>
    public byte myPos;
    public byte secondPos=1;
    public byte thirdPos=2;
    /// <summary>
    /// 3 is the reset value, outside the seat range.
    /// </summary>
    byte completePos = 3;
    public bool nextCountdownText;//是否显示下一个得倒计时
    public List<string> putCards = new List<string>();
    /// <summary>
    /// 3 means the marker is hidden, 1 means shown as ready.
    /// </summary>
    public int myPosReady = 3;
    public int secondPosReady = 3;
    public int thirdPosReady = 3;
    public bool gameOver;  //游戏是否结束
    /// <summary>
    /// Static, so all instances share the tables; each is built once when slot 0 is empty.
    /// </summary>
    public static Card[] card = new Card[54];
    public static Card[] card1 = new Card[54];
    public static Card[] card2 = new Card[54];
    public List<Card> playerList = new List<Card>();
    public List<Card> playerList1 = new List<Card>();
    public List<Card> playerList2 = new List<Card>();
    public List<Card> dizhuList = new List<Card>();
    public byte[] cardsObtained;
    public byte[] cardsObtained1;
    public byte[] cardsObtained2;
    public int secondPosSize;
    public int thirdPosSize;
    public void ReSetCompletePos()
    {
        completePos = 3;
    }

    public void SetCompletePos(byte pos)
    {
        completePos = pos;
    }

    public byte GetCompletePos
    {
        get { return completePos; }
    }

    
    /// <summary>
    /// secondPos is the next seat and thirdPos the one after, wrapping at 3: myPos 1 gives 2 and 0.
    /// Any value above 2 leaves the old neighbours.
    /// </summary>
    public void setMypos(byte pos)
    {
        myPos = pos;
        if (myPos == 0)
        {
            secondPos = 1;
            thirdPos = 2;

        }

        if (myPos == 1)
        {
            secondPos = 2;
            thirdPos = 0;
        }
        if (myPos == 2)
        {
            secondPos = 0;
            thirdPos = 1;

        }


    }
    /// <summary>
    /// type 2 hides and resets all three markers, type 1 hides one seat's marker, type 3 shows one;
    /// a pos matching no seat, or any other type, changes nothing.
    /// </summary>
    public void setReady(byte pos, int type)
    {
        if (type == 2)
        {
            LogUtils.debug("showReadyDialog", "--隐藏所有--赋值--" + pos);
            myPosReady = 3;
            secondPosReady = 3;
            thirdPosReady = 3;
            UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/self").gameObject.SetActive(false);
            UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/right").gameObject.SetActive(false);
            UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/left").gameObject.SetActive(false);
        }
        else if (type == 1)
        {
            LogUtils.debug("showReadyDialog", "--不显示--赋值--" + pos);
            if (myPos == pos)
            {
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/self").gameObject.SetActive(false);
                myPosReady = 3;
            }
            else if (secondPos == pos)
            {
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/right").gameObject.SetActive(false);
                secondPosReady = 3;

            }
            else if (thirdPos == pos)
            {
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/left").gameObject.SetActive(false);
                thirdPosReady = 3;
            }
        }
        else if (type == 3)
        {
            LogUtils.debug("showReadyDialog", "--显示--赋值--" + pos + "===secondPosReady=" + secondPos + "====thirdPosReady=" + thirdPos + "=(myPosReady == " + myPos);

            if (myPos == pos)
            {
                LogUtils.debug("showReadyDialog", "--准备--" + myPosReady + "----赋值--");
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/self").gameObject.SetActive(true);
                myPosReady = 1;
            }
            else if (secondPos == pos)
            {
                LogUtils.debug("showReadyDialog", "--准备--" + secondPosReady + "----赋值--");
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/right").gameObject.SetActive(true);
                secondPosReady = 1;

            }
            else if (thirdPos == pos)
            {
                LogUtils.debug("showReadyDialog", "--准备--" + thirdPosReady + "----赋值--");
                UI_PlayGame.GetSingle().my_tra.FindChild("PlayerReady/left").gameObject.SetActive(true);
                thirdPosReady = 1;
            }

        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="cardid"></param>
    public void startGame(byte[] cardid)
    {
        playerList.Clear();
        if (card[0] == null)
        {
            for (int i = 0; i < card.Length; i++)
            {
                int type;
                // Ids 0–51 get types 3–15, four ids per type (id 10 → 5, id 51 → 15); ids 52 and
                // 53 get 16 and 17.
                if (i > 51)
                    type = i - 36;
                else
                {
                    type = 3 + (int)(i / 4 + 0.01f);
                }
                card[i] = new Card(i, null, "a_" + i + "_" + type, "b_" + i + "_" + type, type);
            }
        }

        // Only the ids are kept; playerList is cleared here and filled by addCards.
        cardsObtained = cardid;
    }

    public void startGame1(byte[] cardid)
    {
        playerList1.Clear();
        if (card1[0] == null)
        {
            for (int i = 0; i < card1.Length; i++)
            {
                int type;
                if (i > 51)
                    type = i - 36;
                else
                {
                    type = 3 + (int)(i / 4 + 0.01f);
                }
                card1[i] = new Card(i, null, "a_" + i + "_" + type, "b_" + i + "_" + type, type);
            }
        }
        cardsObtained1 = cardid;
    }
    public void startGame2(byte[] cardid)
    {
        playerList2.Clear();
        if (card2[0] == null)
        {
            for (int i = 0; i < card2.Length; i++)
            {
                int type;
                if (i > 51)
                    type = i - 36;
                else
                {
                    type = 3 + (int)(i / 4 + 0.01f);
                }
                card2[i] = new Card(i, null, "a_" + i + "_" + type, "b_" + i + "_" + type, type);
            }
        }
        cardsObtained2 = cardid;
    }
    /// <summary>
    /// 重新排序
    /// </summary>
    /// <param name="isIndex"></param>
    /// <param name="shortNum"></param>
    public void rePosition(int isIndex, int shortNum)
    {
        // Sorts with shortNum, then sets each card's index to its list position; modes 1 and 3
        // also clear rear, clicked and click count, mode 3 also empties putCards, mode 2 only
        // resets the click count, and other values just sort.
        Common.setOrder(ref playerList, shortNum);
        if (isIndex == 3)
        {
            putCards.Clear();
        }
        for (int i = 0; i < playerList.Count; i++)
        {
            if (isIndex == 1)
            {
                playerList[i].rear = false;
                playerList[i].index = i;
                playerList[i].clicked = false;
                playerList[i].setOnclikCount(0);
            }
            else if (isIndex == 2)
            {
                playerList[i].index = i;
                playerList[i].setOnclikCount(0);
            }
            else if (isIndex == 3)
            {
                playerList[i].rear = false;
                playerList[i].index = i;
                playerList[i].clicked = false;
                playerList[i].setOnclikCount(0);
            }
        }

    }


    /// <summary>
    /// pos 1 and 2 fill the other players' hands; any other pos does nothing. Ids index the
    /// 54-entry tables, so they must be 0–53.
    /// </summary>
    public void addCards(int pos, int[] addCard)
    {
        if (pos == 1)
        {
            Debug.Log(playerList1.Count);
            for (int i = 0; i < addCard.Length; i++)
            {
                LogUtils.debug("getPai1", addCard[i] + "");
                // Clears face-down, raised and wildcard flags before the card joins the hand.
                card1[addCard[i]].rear = false;
                card1[addCard[i]].up = false;
                card1[addCard[i]].setIsLaizi(false);
                playerList1.Add(card1[addCard[i]]);
            }
            LogUtils.debug("抢地主结束-----57---playerList-:" + playerList1.Count + "---temp---");
            Common.setOrder(ref playerList1, 3);
            UI_DialogManage.SetLandLordCardShow(1,playerList1);
        }
        else if (pos == 2)
        {
            Debug.Log(playerList2.Count);
            for (int i = 0; i < addCard.Length; i++)
            {

                LogUtils.debug("getPai2", addCard[i] + "");
                card2[addCard[i]].rear = false;
                card2[addCard[i]].up = false;
                card2[addCard[i]].setIsLaizi(false);
                playerList2.Add(card2[addCard[i]]);
            }

            LogUtils.debug("抢地主结束-----57---playerList-:" + playerList2.Count + "---temp---");
            Common.setOrder(ref playerList2, 3);
            UI_DialogManage.SetLandLordCardShow(2, playerList2);
        }

    }
    public void addCards(int[] addCard)
    {
        Debug.Log(playerList.Count);
        for (int i = 0; i < addCard.Length; i++)
        {
            LogUtils.debug("getPai", addCard[i] + "");
            card[addCard[i]].rear = false;
            card[addCard[i]].up = false;
            card[addCard[i]].setIsLaizi(false);
            playerList.Add(card[addCard[i]]);
        }

        LogUtils.debug("抢地主结束-----57---playerList-:" + playerList.Count + "---temp---");
        Common.setOrder(ref playerList, 3);
        // Only the local hand is also reindexed, with mode 1.
        rePosition(1,0);
        UI_DialogManage.SetLandLordCardShow(playerList);
    }

    public int laiziCard;  //癞子牌

    /// <summary>
    /// Cards whose count appears in playCards leave the hand. Kept cards of type laizi+2 are marked
    /// wildcard and placed first unsorted; the rest are sorted and appended. With laizi 3, type-5
    /// cards (ids 8–11) lead.
    /// </summary>
    public void upDateCards(int[] playCards, int sort,int laizi)
    {
        LogUtils.debug("historyShows", "laizi=" + laizi);
        List<int> playC = new List<int>();
        foreach (int i in playCards)
        {
            playC.Add(i);
            Debug.Log("打掉的牌！！！！" + i);
        }
        List<Card> rest = new List<Card>();
        List<Card> newHand = new List<Card>();
        LogUtils.debug("historyShows", "playerList.size()=" + playerList.Count);
        for (int i = 0; i < playerList.Count; i++)
        {
            if (!playC.Contains(playerList[i].count))
            {
                if(playerList[i].type==laizi+2){//刷新非忽略癞子玩法，出掉的牌又被刷新出来问题

                    playerList[i].setIsLaizi(true);
                    newHand.Add(playerList[i]);
                }else{
                    rest.Add(playerList[i]);
                }
            }
            else
            {
                Debug.Log("出掉的牌！！！！！" + playerList[i].count);
            }
        }
        // With no remaining non-wildcard cards this passes -1.
        Common.setOrder(ref rest, rest.Count-1);
        newHand.AddRange(rest);
        
        playerList.Clear();
        foreach (Card c in newHand)
        {
            playerList.Add(c);
        }

        foreach (Card c in playerList)
        {
            Debug.Log(c.count);
        }
        // Reindexes with the caller's mode and the new hand size, then redraws the hand and its
        // layout.
        rePosition(sort, newHand.Count);
        UI_DialogManage.SetLandLordCardShow(playerList);
        UI_DialogManage.SetSelfCardPos((short)playerList.Count);

        System.GC.Collect();
    }

    /// <summary>
    /// Rebuilds putCards from every raised card as "index-count", e.g. index 2 and count 17 give
    /// "2-17".
    /// </summary>
    public void SetPutCard()
    {
        putCards.Clear();
        foreach (Card n in playerList)
        {
            if (n.up)
            {
                putCards.Add(n.index + "-" + n.count);
                Debug.Log("!!!!!!!!!!选中的牌index" + n.index + "-count" + n.count);
            }

        }
    }

    /// <summary>
    /// Raises only the first card; an empty hand leaves putCards empty.
    /// </summary>
    public void UpFirstCard()
    {
        putCards.Clear();
        if (playerList.Count > 0)
        {
            playerList[0].up = true;
            putCards.Add(playerList[0].index + "-" + playerList[0].count);
        }
    }
}
