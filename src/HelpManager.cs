/*
 * Builds suggested plays from a hand of card bytes to answer the play on the desk, with every card
 * of one chosen number acting as a wild card. Help turns the bytes into CCard objects, flags the
 * wild ones and picks one Help* method by the desk's card style. Each method appends its
 * candidates, as HelpCard lists of card indices, to one shared result list. Runs of equal-size
 * groups come from FindList, which fills a short number with wild cards. Most style methods end by
 * calling HelpBomb3 with a new CCardMode, and HelpBomb3 itself ends in HelpBomb2, so bomb
 * candidates follow the style's own ones.
 */
using System.Collections.Generic;

public class HelpManager 
{
    public HelpManager()
    {
        
    }

    /// <summary>
    /// Returns an empty list when the desk style matches no case below. A card is flagged wild when
    /// its GetNumber() equals laiziCard, so laiziCard is matched against numbers, not indices: with
    /// laiziCard 5, every card whose number is 5 is wild.
    /// </summary>
    public static List<HelpCard> Help(byte[] byteCard,byte laiziCard, CCardMode deskMode)
    {
        CCardManager.Sort(ref byteCard);
        List<HelpCard> retArry = new List<HelpCard>();
        List<CCard> cardAarr = new List<CCard>();
        for (int i = 0; i < byteCard.Length; ++i)
        {
            CCard c = new CCard();
            c.SetIndex(byteCard[i]);
            if (c.GetNumber() == laiziCard)
            {
                c.SetLaizi(true);
            }
            cardAarr.Add(c);
        }

        // Only cCardStyle picks the helper; inside the helpers, cCardNumber is the value a
        // candidate's number must exceed and cCardCount sets how many cards the play has.
        switch (deskMode.cCardStyle)
        {
            case CCardStyle.CCS_Single:
                {
                    HelpSingle(cardAarr, deskMode , retArry);     
                    break;
                }
            case CCardStyle.CCS_Double:
                {
                    HelpDouble(cardAarr, deskMode, retArry);    
                    break;
                }
            case CCardStyle.CCS_Three:
                {
                    HelpThree(cardAarr, deskMode, retArry); 
                    break;
                }
            case CCardStyle.CCS_Three_Single:
                {
                    HelpThreeSingle(cardAarr, deskMode, retArry); 
                    break;
                }
            case CCardStyle.CCS_Three_Double:
                {
                    HelpThreeDouble(cardAarr, deskMode, retArry); 
                    break;
                }
            case CCardStyle.CCS_Three_List:
                {
                    // false keeps the run search below NUMBER_2; the one-triple styles reach the
                    // same helpers with true instead.
                    HelpListThreeEx(cardAarr, deskMode, retArry, false);
                    break;
                }
            case CCardStyle.CCS_Three_ListSingle:
                {
                    HelpThreeListSingleEx(cardAarr, deskMode, retArry, false);
                    break;
                }
            case CCardStyle.CCS_Three_ListDouble:
                {
                    HelpThreeListDoubleEx(cardAarr, deskMode, retArry, false);
                    break;
                }
            case CCardStyle.CCS_Bomb_Single:
                {
                    HelpBombSingle(cardAarr, deskMode, retArry); 
                    break;
                }
            case CCardStyle.CCS_Bomb_Double:
                {
                    HelpBombDouble(cardAarr, deskMode, retArry); 
                    break;
                }
            case CCardStyle.CCS_Single_List:
                {
                    HelpSingleList(cardAarr, deskMode, retArry);
                    break;
                }
            case CCardStyle.CCS_Double_List:
                {
                    HelpDoubleList(cardAarr, deskMode, retArry);
                    break;
                }
            case CCardStyle.CCS_Bomb_Three:
                {
                    HelpBomb3(cardAarr, deskMode, retArry);
                    break;
                }
            case CCardStyle.CCS_Bomb_Two:
                {
                    HelpBomb2(cardAarr, deskMode, retArry);
                    break;
                }
            case CCardStyle.CCS_Bomb_One:
                {
                    HelpBomb1(cardAarr, deskMode, retArry);
                    break;
                }
            default:
                break;
        }
        return retArry;
    }



    /// <summary>
    /// Offers one-card plays whose number exceeds the desk's cCardNumber: each card of laiziList,
    /// one card from each pair and each triple, then the first wild card, and finally the bomb
    /// candidates. Groups of four are never split for a single.
    /// </summary>
    private static void HelpSingle(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        List<CCard> towList = new List<CCard>();
        List<CCard> threeList = new List<CCard>();
        List<CCard> fourList = new List<CCard>();
        List<CCard> laizi = new List<CCard>();

        // The hand is split in three steps: wild cards go to laizi, GetJokeNumber2 takes signle
        // and doule out of the rest, and GetOneTowThreeFour spreads what is left over the lists
        // that the loops below walk in steps of one, two, three and four cards.
        CCardManager.GetLaiziNormal(ref cardAarr, ref laizi, ref laiziEx);
        CCardManager.GetJokeNumber2(ref laiziEx, ref signle, ref doule, ref arrList);
        CCardManager.GetOneTowThreeFour(ref arrList, ref laiziList, ref towList, ref threeList, ref fourList);
        // doule never passes through GetOneTowThreeFour, so its size places it with the matching
        // list; three doule cards join threeList as one more triple. Any other size leaves them
        // out.
        switch (doule.Count)
        {
            case 1:
                laiziList.AddRange(doule);
                break;
            case 2:
                towList.AddRange(doule);
                break;
            case 3:
                threeList.AddRange(doule);
                break;
            case 4:
                fourList.AddRange(doule);
                break;
        }

        // A lone signle card is offered as a single; two signle cards are kept out here, and
        // HelpBomb2 later offers them together.
        if (signle.Count == 1)
        {
            laiziList.AddRange(signle);
        }

        if (laiziList.Count != 0)
        {
            for (int i = laiziList.Count - 1; i >= 0; --i)
            {
                if (laiziList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(laiziList, i, i + 1);
                    retArry.Add(helpCard);
                }
            }
        }

        if (towList.Count != 0)
        {
            // Stepping back two from the last index lands on the second card of each pair, which
            // stands for the pair; this needs towList to hold whole pairs side by side. With six
            // cards, i visits 5, 3 and 1.
            for (int i = towList.Count - 1; i >= 0; i = i - 2)
            {
                if (towList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(towList, i, i + 1);
                    retArry.Add(helpCard);
                }
            }
        }

        if (threeList.Count != 0)
        {
            // i lands on the last card of each triple, and only that one card is offered.
            for (int i = threeList.Count - 1; i >= 0; i = i - 3)
            {
                if (threeList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(threeList, i, i + 1);
                    retArry.Add(helpCard);
                }             
            }
        }

        if (laizi.Count != 0)
        {
            // Only laizi[0] is tried, so several wild cards give at most one wild single, judged
            // by its own number.
            if (laizi[0].GetNumber() > mode.cCardNumber)
            {
                HelpCard helpCard = new HelpCard();
                helpCard.AddCard(laizi, 0, 1);
                retArry.Add(helpCard);
            }
        }

        // A new CCardMode replaces the desk's mode, so bombs are judged against its default values
        // instead of the desk's number.
        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Offers two-card plays: each natural pair, the last two cards of each triple, each lone card
    /// joined with the first wild card, and a pair of exactly two wild cards, each only when its
    /// number exceeds the desk's, followed by the bomb candidates.
    /// </summary>
    private static void HelpDouble(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        List<CCard> towList = new List<CCard>();
        List<CCard> threeList = new List<CCard>();
        List<CCard> fourList = new List<CCard>();
        List<CCard> laizi = new List<CCard>();

        CCardManager.GetLaiziNormal(ref cardAarr, ref laizi, ref laiziEx);
        CCardManager.GetJokeNumber2(ref laiziEx, ref signle, ref doule, ref arrList);
        CCardManager.GetOneTowThreeFour(ref arrList, ref laiziList, ref towList, ref threeList, ref fourList);
        switch (doule.Count)
        {
            case 1:
                laiziList.AddRange(doule);
                break;
            case 2:
                towList.AddRange(doule);
                break;
            case 3:
                threeList.AddRange(doule);
                break;
            case 4:
                fourList.AddRange(doule);
                break;
        }

        if (towList.Count != 0)
        {
            for (int i = towList.Count - 1; i >= 0; i = i - 2)
            {
                if (towList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    // i is the pair's second card, so the range from i - 1 to i + 1 copies both
                    // cards.
                    helpCard.AddCard(towList, i - 1, i + 1);
                    retArry.Add(helpCard);
                }
            }
        }

        if (threeList.Count != 0)
        {
            for (int i = threeList.Count - 1; i >= 0; i = i - 3)
            {
                if (threeList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    // From a triple at indices i - 2 to i, only its last two cards are taken.
                    helpCard.AddCard(threeList, i - 1, i + 1);
                    retArry.Add(helpCard);
                }
                    
            }
        }

        // Every lone card above the desk number gets laizi[0] as its partner; since each play
        // needs just one wild card, the same one is reused for each suggestion.
        if (laizi.Count != 0 && laiziList.Count != 0)
        {
            for (int i = laiziList.Count - 1; i >= 0; --i)
            {
                if (laiziList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(laiziList, i, i + 1);
                    helpCard.AddCard(laizi, 0, 1);
                    retArry.Add(helpCard);
                }
            }
        }

        // Only exactly two wild cards make a wild pair here; with three or more this step adds
        // nothing, though HelpBomb3 can still use them.
        if (laizi.Count == 2 && laizi[0].GetNumber() > mode.cCardNumber)
        {
            HelpCard helpCard = new HelpCard();
            helpCard.AddCard(laizi, 0, 2);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    private static void HelpThree(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        // true lets the search go one number past the usual bound, up to NUMBER_2.
        HelpListThreeEx(cardAarr, mode, retArry, true);
    }

    private static void HelpThreeSingle(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        // Same search with NUMBER_2 allowed, as in HelpThree.
        HelpThreeListSingleEx(cardAarr, mode, retArry, true);
    }

    private static void HelpThreeDouble(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        // Same search with NUMBER_2 allowed, as in HelpThree.
        HelpThreeListDoubleEx(cardAarr, mode, retArry, true);
    }


    /// <summary>
    /// Looks for runs of listCount consecutive triples whose top number lies above the desk's
    /// cCardNumber and below NumberMax, filling missing cards with wild cards. For each top number
    /// i, FindList collects three cards per number from i downward; a result shorter than listCount
    /// * 3 means the run can't be completed and that i is skipped.
    /// </summary>
    private static void HelpListThreeEx(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry , bool need2)
    {
        // A six-card desk play gives listCount 2, so each run needs two triples.
        byte listCount = (byte)(mode.cCardCount / 3);
        byte NumberMax = CCard.NUMBER_2;

        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> laiziListEx = new List<CCard>();

        List<CCard> laiziList = new List<CCard>();
        // Here GetJokeNumber2 runs first and GetLaiziNormal splits only what it leaves, so
        // laiziListEx holds the wild cards and laiziList the normal cards FindList searches.
        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laiziListEx, ref laiziList);

        if (need2)
        {
            // doule joins the searched cards only in this case, where the raised bound lets i
            // reach NUMBER_2 itself.
            laiziList.AddRange(doule);
            //这里只用作结束判断条件
            ++NumberMax;
        }

        // Example: cCardNumber 5 and listCount 2 make i = 6 ask for triples of 6 and 5, then i = 7
        // for triples of 7 and 6, and so on.
        for (int i = mode.cCardNumber + 1; i < NumberMax; ++i)
        {
            List<CCard> retList = FindList(laiziList, laiziListEx, (byte)i, 3, listCount);
            if (retList.Count != (listCount * 3))
            {
                continue;
            }
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(retList);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Same run search as HelpListThreeEx with listCount = cCardCount / 4, then adds one kicker
    /// card per triple from the cards the run leaves. Kickers come from the first source with
    /// enough cards: lone cards, lone cards topped up from pairs, normal cards outside groups of
    /// four, and last any leftover card; otherwise the run is dropped.
    /// </summary>
    private static void HelpThreeListSingleEx(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry, bool need2)
    {
        // An eight-card desk play gives listCount 2: two triples plus two kickers.
        byte listCount = (byte)(mode.cCardCount / 4);
        byte NumberMax = CCard.NUMBER_2;

        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> laiziListEx = new List<CCard>();

        List<CCard> laiziList = new List<CCard>();
        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laiziListEx, ref laiziList);

        if(need2)
        {
            laiziList.AddRange(doule);
            //这里只用作结束判断条件
            ++NumberMax;
        }

        for (int i = mode.cCardNumber + 1; i < NumberMax; ++i)
        {
            List<CCard> retList = FindList(laiziList, laiziListEx, (byte)i, 3, listCount);
            if (retList.Count != (listCount * 3))
            {
                continue;
            }
            // These lists are rebuilt for each i, so one run's leftovers never carry into the
            // next.
            List<CCard> tempSignle = new List<CCard>();
            List<CCard> tempDouble = new List<CCard>();
            List<CCard> tempLaiziEx = new List<CCard>();
            List<CCard> tempNormalList = new List<CCard>();
            List<CCard> tempLaiziList = new List<CCard>();
            List<CCard> oneList = new List<CCard>();
            List<CCard> towList = new List<CCard>();
            List<CCard> threeList = new List<CCard>();
            List<CCard> fourList = new List<CCard>();
            List<CCard> temp = new List<CCard>();

            //拆分special
            temp.AddRange(cardAarr);
            // temp starts as the whole hand and EarseCard is given the run's cards, so the kickers
            // are drawn from what the run leaves.
            CCardManager.EarseCard(ref temp, ref retList);
            CCardManager.GetJokeNumber2(ref temp, ref tempSignle,ref tempDouble, ref tempLaiziEx);
            // The wild cards left after the run go to their own list, so the outer wild list stays
            // the same for the next run.
            CCardManager.GetLaiziNormal(ref tempLaiziEx,ref tempLaiziList, ref tempNormalList);
            CCardManager.GetOneTowThreeFour(ref tempNormalList, ref oneList, ref towList, ref threeList, ref fourList);
            //合并剩下的
            List<CCard> specialAll = new List<CCard>();
            // specialAll is every normal leftover card except those in groups of four, the third
            // kicker source.
            specialAll.AddRange(tempNormalList);
            CCardManager.EarseCard(ref specialAll, ref fourList);

            //合并
            if(tempDouble.Count == 1)
            {
                // Leftover doule cards join the list that matches their count; four of them join
                // none here.
                oneList.AddRange(tempDouble);
            }
            else if (tempDouble.Count == 2)
            {
                towList.AddRange(tempDouble);
            }
            else if (tempDouble.Count == 3)
            {
                threeList.AddRange(tempDouble);
            }
            
            // This reads signle from the whole-hand split made before the loop, not tempSignle.
            if(signle.Count == 1)
            {
                oneList.AddRange(signle);
            }

            // Kickers are taken from the end of each list. Example: listCount 2, one lone card and
            // four pair cards: the lone card is taken plus towList from index 4 - 2 + 1 = 3, one
            // card of the last pair.
            if (oneList.Count >= listCount)
            {
                addCardArrayList(retList, oneList, oneList.Count - listCount, oneList.Count);
            }
            else if (oneList.Count + towList.Count >= listCount)
            {
                addCardArrayList(retList, oneList, 0, oneList.Count);
                addCardArrayList(retList, towList, towList.Count - listCount + oneList.Count, towList.Count);
            }
            else if (specialAll.Count >= listCount)
            {
                addCardArrayList(retList, specialAll, specialAll.Count - listCount, specialAll.Count);
            }
            else if(temp.Count >= listCount)
            {
                // temp is the last source and gives its last listCount cards, whatever they are.
                addCardArrayList(retList, temp, temp.Count - listCount, temp.Count);
            }
            else
            {
                // No source holds listCount cards, so this top number yields no suggestion.
                continue;
            }

            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(retList);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Same run search with listCount = cCardCount / 5, then adds one pair per triple. Pairs come
    /// first from natural pairs, then natural pairs plus two cards split from triples, then pairs
    /// of a lone card and a leftover wild card, and last from triples split into pairs; a run still
    /// short of pairs is dropped.
    /// </summary>
    private static void HelpThreeListDoubleEx(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry, bool need2)
    {
        byte listCount = (byte)(mode.cCardCount / 5);
        byte NumberMax = CCard.NUMBER_2;

        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> laiziListEx = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laiziListEx, ref laiziList);

        if (need2)
        {
            laiziList.AddRange(doule);
            //这里只用作结束判断条件
            ++NumberMax;
        }

        for (int i = mode.cCardNumber + 1; i < NumberMax; ++i)
        {
            List<CCard> retList = FindList(laiziList, laiziListEx, (byte)i, 3, listCount);
            if (retList.Count != (listCount * 3))
            {
                continue;
            }
            List<CCard> tempSignle = new List<CCard>();
            List<CCard> tempDouble = new List<CCard>();
            List<CCard> tempLaiziEx = new List<CCard>();
            List<CCard> tempNormalList = new List<CCard>();
            List<CCard> tempLaiziList = new List<CCard>();
            List<CCard> oneList = new List<CCard>();
            List<CCard> towList = new List<CCard>();
            List<CCard> threeList = new List<CCard>();
            List<CCard> fourList = new List<CCard>();
            List<CCard> temp = new List<CCard>();

            //拆分special
            temp.AddRange(cardAarr);
            CCardManager.EarseCard(ref temp, ref retList);
            CCardManager.GetJokeNumber2(ref temp, ref tempSignle, ref tempDouble, ref tempLaiziEx);
            CCardManager.GetLaiziNormal(ref tempLaiziEx, ref tempLaiziList, ref tempNormalList);
            CCardManager.GetOneTowThreeFour(ref tempNormalList, ref oneList, ref towList, ref threeList, ref fourList);



            //合并
            switch (tempDouble.Count)
            {
                case 1:
                    oneList.AddRange(tempDouble); break;
                case 2:
                    towList.AddRange(tempDouble); break;
                case 3:
                    threeList.AddRange(tempDouble); break;
            }

            // towList holds two cards per pair, so towList.Count / 2 counts pairs; the last
            // listCount pairs are taken.
            if (towList.Count / 2 >= listCount)
            {
                addCardArrayList(retList, towList, towList.Count - listCount*2, towList.Count);
            }
            else if (towList.Count / 2 + threeList.Count / 3 >= listCount)
            {
                retList.AddRange(towList);

                // Each pass copies indices index - 2 and index - 1, two cards of the triple ending
                // at index, then steps back one triple. Example: listCount 2, one pair and six
                // triple cards: the pair is added, count is 1, and threeList[3] and threeList[4]
                // follow.
                int index = threeList.Count -1;
                int count = listCount - (towList.Count / 2);
                for (int j = 0; j < count; ++j)
                {
                    addCardArrayList(retList, threeList, index - 2, index);
                    index = index - 3;
                }
            }
            else
            {
                // Each lone card is paired with a leftover wild card, as many as the shorter list
                // allows. Inserting at the front keeps the natural pairs at the end, where the
                // take below starts, so they are used before the wild-made pairs.
                for (int j = 0; j < tempLaiziList.Count && j < oneList.Count; ++j)
                {
                    towList.Insert(0, oneList[j]);
                    towList.Insert(0, tempLaiziList[j]);
                }

                if (towList.Count / 2 >= listCount)
                {
                    addCardArrayList(retList, towList, towList.Count - listCount * 2, towList.Count);
                }
                else
                {
                    // Still short: the first two cards of every triple are appended to the end of
                    // towList, so the take below uses them before earlier pairs.
                    for (int j = 0; j < threeList.Count; j = j + 3)
                    {
                        addCardArrayList(towList, threeList, j, j + 2);
                    }

                    if(towList.Count / 2 >= listCount)
                    {
                        addCardArrayList(retList, towList, towList.Count - listCount * 2, towList.Count);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(retList);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    private static void HelpBombSingle(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        // The desk's mode isn't read: whatever bombs the helpers find under a new default
        // CCardMode are offered.
        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    private static void HelpBombDouble(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        // Same as HelpBombSingle.
        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Searches runs of cCardCount consecutive numbers with one card each, top number from
    /// cCardNumber + 1 up to just below NUMBER_2, with wild cards filling gaps. When the hand has
    /// fewer cards than the desk play, or the desk's number is NUMBER_A or above, only bombs are
    /// offered.
    /// </summary>
    private static void HelpSingleList(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        // Here the second list from GetLaiziNormal, laiziList, holds the wild cards and arrList
        // the normal ones; signle and doule cards never enter the run.
        CCardManager.GetLaiziNormal(ref laiziEx, ref laiziList, ref arrList);

        if (cardAarr.Count < mode.cCardCount || mode.cCardNumber >= CCard.NUMBER_A)
        {
            CCardMode bombMode2 = new CCardMode();
            HelpBomb3(cardAarr, bombMode2, retArry);
            return;
        }

        // Example: cCardNumber 7 and cCardCount 5 make i = 8 ask for one card each of 8, 7, 6, 5
        // and 4.
        for (int i = mode.cCardNumber + 1; i < CCard.NUMBER_2; ++i)
        {
            List<CCard> retList = FindList(arrList, laiziList, (byte)i, 1, mode.cCardCount);
            if (retList.Count != (mode.cCardCount))
            {
                continue;
            }
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(retList);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Same as HelpSingleList, but each number needs two cards, so the run spans cCardCount / 2
    /// numbers: a six-card desk play asks for pairs of i, i - 1 and i - 2.
    /// </summary>
    private static void HelpDoubleList(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laiziList, ref arrList);

        if (cardAarr.Count < mode.cCardCount || mode.cCardNumber >= CCard.NUMBER_A)
        {
            CCardMode bombMode2 = new CCardMode();
            HelpBomb3(cardAarr, bombMode2, retArry);           
            return;
        }

        for (int i = mode.cCardNumber + 1; i < CCard.NUMBER_2; ++i)
        {
            List<CCard> retList = FindList(arrList, laiziList, (byte)i, 2, (byte)(mode.cCardCount/2));
            if (retList.Count != (mode.cCardCount))
            {
                continue;
            }
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(retList);
            retArry.Add(helpCard);
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb3(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Offers the signle cards as one play only when there are exactly two; the desk's mode isn't
    /// read.
    /// </summary>
    private static void HelpBomb1(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();

        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        if (signle.Count == 2)
        {
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(signle);
            retArry.Add(helpCard);
        }
    }

    /// <summary>
    /// Offers four-card groups whose number beats mode.cCardNumber, four doule cards as one more
    /// group, exactly four wild cards, and the two signle cards together. The wild-card and signle
    /// plays skip the number check.
    /// </summary>
    private static void HelpBomb2(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        List<CCard> towList = new List<CCard>();
        List<CCard> threeList = new List<CCard>();
        List<CCard> fourList = new List<CCard>();
        List<CCard> laizi = new List<CCard>();

        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laizi, ref arrList);
        CCardManager.GetOneTowThreeFour(ref arrList, ref laiziList, ref towList, ref threeList, ref fourList);
        if (doule.Count == 4)
        {
            fourList.AddRange(doule);
        }

        // i lands on the last card of each group of four, so the range from i - 3 to i + 1 copies
        // the whole group; doule, appended last, is visited first.
        for (int i = fourList.Count - 1; i >= 0; i = i - 4)
        {
            if (fourList[i].GetNumber() > mode.cCardNumber)
            {
                HelpCard helpCard = new HelpCard();
                helpCard.AddCard(fourList, i - 3, i + 1);
                retArry.Add(helpCard);
            }
        }

        if (laizi.Count == 4)
        {
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(laizi);
            retArry.Add(helpCard);
        }

        if (signle.Count == 2)
        {
            HelpCard helpCard = new HelpCard();
            helpCard.SetCard(signle);
            retArry.Add(helpCard);
        }
    }

    /// <summary>
    /// Builds four-card plays that need wild cards: a triple plus one wild card, a pair plus two, a
    /// lone card plus three, each when its number beats mode.cCardNumber and enough wild cards
    /// exist. It then adds the HelpBomb2 candidates under a new default mode, so natural bombs
    /// follow.
    /// </summary>
    private static void HelpBomb3(List<CCard> cardAarr, CCardMode mode, List<HelpCard> retArry)
    {
        List<CCard> signle = new List<CCard>();
        List<CCard> doule = new List<CCard>();
        List<CCard> laiziEx = new List<CCard>();
        List<CCard> arrList = new List<CCard>();
        List<CCard> laiziList = new List<CCard>();
        List<CCard> towList = new List<CCard>();
        List<CCard> threeList = new List<CCard>();
        List<CCard> fourList = new List<CCard>();
        List<CCard> laizi = new List<CCard>();

        CCardManager.GetJokeNumber2(ref cardAarr, ref signle, ref doule, ref laiziEx);
        CCardManager.GetLaiziNormal(ref laiziEx, ref laizi, ref arrList);
        CCardManager.GetOneTowThreeFour(ref arrList, ref laiziList, ref towList, ref threeList, ref fourList);
        // Four doule cards aren't merged here, since HelpBomb2 offers them as a bomb on its own.
        switch (doule.Count)
        {
            case 1:
                laiziList.AddRange(doule);
                break;
            case 2:
                towList.AddRange(doule);
                break;
            case 3:
                threeList.AddRange(doule);
                break;
        }

        // The same first wild cards are reused for every group, since one play needs at most three
        // of them.
        if (laizi.Count >= 1)
        {
            for (int i = threeList.Count - 1; i >= 0; i = i - 3)
            {
                if (threeList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(threeList, i - 2, i + 1);
                    helpCard.AddCard(laizi, 0, 1);
                    retArry.Add(helpCard);
                }
            }
        }

        if (laizi.Count >= 2)
        {
            for (int i = towList.Count - 1; i >= 0; i = i - 2)
            {
                if (towList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(towList, i - 1, i + 1);
                    helpCard.AddCard(laizi, 0, 2);
                    retArry.Add(helpCard);
                }
            }
        }

        if (laizi.Count >= 3)
        {
            for (int i = laiziList.Count - 1; i >= 0; --i)
            {
                if (laiziList[i].GetNumber() > mode.cCardNumber)
                {
                    HelpCard helpCard = new HelpCard();
                    helpCard.AddCard(laiziList, i, i + 1);
                    helpCard.AddCard(laizi, 0, 3);
                    retArry.Add(helpCard);
                }
            }
        }

        CCardMode bombMode = new CCardMode();
        HelpBomb2(cardAarr, bombMode, retArry);
    }

    /// <summary>
    /// Collects count cards for each number from number down to number - step + 1, stopping at the
    /// first number that neither the normal cards nor the remaining wild cards can fill; callers
    /// spot an incomplete run by its length.
    /// </summary>
    private static List<CCard> FindList(List<CCard> normal, List<CCard> laizi, byte number, byte count, byte step)
    {
        List<CCard> retList = new List<CCard>();
        // A local counter, so wild cards are used from the end of laizi without changing the list,
        // and each call starts with all of them.
        int laiziCount = laizi.Count;

        for (byte n = number; n > number - step; --n)
        {
            List<CCard> numberCards = GetCard(normal, n, count);
            // When more cards match, only the first count are taken.
            if (numberCards.Count >= count)
            {
                addCardArrayList(retList, numberCards, 0, count);
                continue;
            }
            else if (numberCards.Count + laiziCount >= count)
            {
                //添加当前个数
                int j = 0;
                for (; j < numberCards.Count; ++j)
                {
                    retList.Add(numberCards[j]);
                }

                // Tops up with wild cards from the back until the number has count cards. Example:
                // count 3, one natural card and two wild cards left: j goes from 1 to 3, adding
                // laizi[1] and then laizi[0].
                while (laiziCount > 0 && j++ < count)
                {
                    retList.Add(laizi[--laiziCount]);
                }
                continue;
            }
            // A number that can't be filled ends the search and leaves retList short.
            break;
        }

        return retList;
    }
    /// <summary>
    /// Returns every card of src with the given number, in src order; FindList decides how many to
    /// keep.
    /// </summary>
    private static List<CCard> GetCard(List<CCard> src, byte number, byte count)
    {
        List<CCard> list = new List<CCard>();
        for (int i = 0; i < src.Count; ++i)
        {
            if (src[i].GetNumber() == number)
            {
                list.Add(src[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Appends src from begin up to end to des in order; begin must be at least 0 and end at most
    /// src.Count, or the List indexer throws ArgumentOutOfRangeException. An empty range adds
    /// nothing.
    /// </summary>
    private static void addCardArrayList(List<CCard> des, List<CCard> src, int begin, int end)
    {
        for (int i = begin; i < end; ++i)
        {
            des.Add(src[i]);
        }
    }

}
