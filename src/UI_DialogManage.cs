/*
 * A static controller for the card-game screens: `Init` stores one root `Transform`, and nearly
 * every other method finds child objects under it by path, then shows, hides or fills them. During
 * a hand, game logic calls `setButtonShow` to pick which of the four action-button groups is
 * visible. It calls `setPrompt` for the per-seat prompt images and the card methods to lay out and
 * draw hands. The methods share static state through several fields. `isTrusteeship` and
 * `autoPlay` change how `setButtonShow` behaves. `SetPlayerGoldNum` writes `GoldErrortType`, and
 * `SetGameOver` reads it to decide which end-of-hand panel appears. `GameCurNum` and `GameMaxNum`
 * keep the last round count. `SetGameOver` fills the result panel after each hand, and
 * `GameAllOver_Open` shows the series summary after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no instance state: every member is static, so all callers share one root and one set of
/// flags for the current scene.
/// </summary>
public class UI_DialogManage {
    /// <summary>
    /// 游戏命令标记.
    /// </summary>
    public enum PlayButton {
        /// <summary>
        /// Each value is also the child index under `PlayButton` that `SetPlayButtonShow`
        /// activates, so the enum order must match the child order in the scene.
        /// </summary>
        Jiaodizhu = 0,
        Qiangdizhu = 1,
        Chupai = 2,
        Yaobuqi = 3
    }

    /// <summary>
    /// When true, `setButtonShow` type 2 chooses cards itself and presses the play button after a
    /// 0.4 second delay, instead of waiting for the user.
    /// </summary>
    private static bool                     autoPlay;
    private static Transform                gameMainTra;
    /// <summary>
    /// While true, `setButtonShow` types 1, 11 and 2 hide every action button instead of showing
    /// one.
    /// </summary>
    private static bool                     isTrusteeship;
    /// <summary>
    /// Written together by `SetCurrentGameNumState` with the round shown as current/max.
    /// </summary>
    public static int                       GameCurNum, GameMaxNum;
    /// <summary>
    /// 1是系统账户，2是玩家账户，255是初始值
    /// </summary>
    public static byte GoldErrortType = 255;
    #region init
    /// <summary>
    /// 初始化.
    /// </summary>
    public static void Init(Transform tra) {
        // Every method that looks up UI nodes dereferences this root, so `Init` must run before
        // them, and again whenever the root object changes.
        gameMainTra = tra;
    }
    #endregion

    #region 所有的公共对话框
    /// <summary>
    /// 弹出个人信息.
    /// </summary>
    public static void OpenHeadInfo() {
        // Opening and closing the profile swap the visibility of the same two panels, so exactly
        // one of `Main_Game` and `HeadMainInfo` is active after either call.
        gameMainTra.FindChild("Main_Game").gameObject.SetActive(false);
        gameMainTra.FindChild("HeadMainInfo").gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭个人信息.
    /// </summary>
    public static void CloseHeadInfo() {
        gameMainTra.FindChild("Main_Game").gameObject.SetActive(true);
        gameMainTra.FindChild("HeadMainInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// 更改昵称.
    /// </summary>
    public static void ChangeName() {
        gameMainTra.FindChild("HeadMainInfo").gameObject.SetActive(false);
        gameMainTra.FindChild("NameChange").gameObject.SetActive(true);
        // The input's placeholder shows the current nickname from `MSystem.nikeName`, so the empty
        // field hints at the existing value.
        gameMainTra.FindChild("NameChange/Image/InputField/Placeholder").GetComponent<Text>().text = MSystem.nikeName;
    }

    /// <summary>
    /// 结束改昵称.
    /// </summary>
    public static void EndChangeName() {
        gameMainTra.FindChild("HeadMainInfo").gameObject.SetActive(true);
        gameMainTra.FindChild("NameChange").gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开排行榜.
    /// </summary>
    public static void OpenRankingList() {
    }

    /// <summary>
    /// 打开商店.
    /// </summary>
    public static void OpenStore() {
    }

    /// <summary>
    /// 打开任务对话框.
    /// </summary>
    public static void OpenTask() {
    }

    /// <summary>
    /// 打开交易记录.
    /// </summary>
    public static void OpenDealRecord() {
    }

    /// <summary>
    /// 意见反馈.
    /// </summary>
    public static void OpenTalkToService() {
    }

    #endregion

    #region  游戏对话框相关
    /// <summary>
    /// 进入游戏场景的初始化界面.没有对话框的显示
    /// </summary>
    public static void CloseLoadingGame() {
        // Sets the baseline in-game layout: sharing and create/delete desk controls are hidden,
        // and the delete, talk and record buttons are shown.
        gameMainTra.FindChild("ShareDesk").gameObject.SetActive(false);
        gameMainTra.FindChild("rightview/CreaterDeleGame").gameObject.SetActive(false);
        gameMainTra.FindChild("titilebar/home").gameObject.SetActive(false);
        gameMainTra.FindChild("titilebar/del").gameObject.SetActive(true);
        gameMainTra.FindChild("rightview/talk").gameObject.SetActive(true);
        gameMainTra.FindChild("rightview/record").gameObject.SetActive(true);

        // In step-play mode these lines run after the baseline, so they override it: home, del,
        // talk, record and setting end up hidden, and the step controller is shown instead.
        if (StepPlayGame.isStepPlayGame) {
            gameMainTra.FindChild("titilebar/home").gameObject.SetActive(false);
            gameMainTra.FindChild("titilebar/del").gameObject.SetActive(false);
            gameMainTra.FindChild("rightview/talk").gameObject.SetActive(false);
            gameMainTra.FindChild("rightview/record").gameObject.SetActive(false);
            gameMainTra.FindChild("titilebar/setting").gameObject.SetActive(false);

            gameMainTra.FindChild("StepGameManage").gameObject.SetActive(true);
            UI_PlayGame.message.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 暂无用，联网模式的匹配动画可能会有.
    /// </summary>
    public static void OpenShowCard(bool enable) {
    }

    /// <summary>
    /// 动画结束后，调用.
    /// </summary>
    public static void BeginPlay() {
        // `OpenShowCard` has an empty body, so this step only sets the two play flags and then
        // applies the in-game layout.
        OpenShowCard(true);
        UI_PlayGame.playGame = true;
        UI_PlayGame.playCard = true;
        CloseLoadingGame();
    }

    /// <summary>
    /// 隐藏游戏过程中的所有按钮.
    /// </summary>
    public static void SetAllButtonUnable() {
        // Hides every child of `PlayButton`, not only the four that `SetPlayButtonShow` indexes.
        foreach (Transform tra in gameMainTra.FindChild("PlayButton")) {
            tra.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示游戏对话框.
    /// </summary>
    /// <param name="button">类型</param>
    public static void SetPlayButtonShow(PlayButton button) {
        // Children 0–3 are toggled so that only the one whose index equals the enum value is
        // active. For example, `Chupai` (2) activates child 2 and deactivates children 0, 1 and 3.
        for (int i = 0; i < 4; i++) {
            if (i == (int)button) {
                gameMainTra.FindChild("PlayButton").GetChild(i).gameObject.SetActive(true);
            } else {
                gameMainTra.FindChild("PlayButton").GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 是否取消自动模式.
    /// </summary>
    public static bool IsTrusteeship {
        get { return isTrusteeship; }
        set {
            isTrusteeship = value;
        }
    }
    /// <summary>
    /// Clears the trusteeship flag without going through the property setter.
    /// </summary>
    public static void ResetTrusteeship() {
        isTrusteeship = false;
    }

    /// <summary>
    /// 设置显示哪些按钮.
    /// </summary>
    /// <param name="type">0表示隐藏所有按钮.</param>
    public static bool setButtonShow(int type, int synchronousCardsCheck) {
        LogUtils.debug("setButtonShow", "type===" + type);
        // The type values are 0 (hide all), 1 (show `Jiaodizhu`), 11 (show `Qiangdizhu`) and 2
        // (show `Chupai` with hint logic). Any other value changes nothing and returns true.
        if (type == 0) {
            SetAllButtonUnable();
        } else if (type == 1) {
            if (isTrusteeship) {
                SetAllButtonUnable();
            } else {
                SetPlayButtonShow(PlayButton.Jiaodizhu);
                // Prompt child 0 is hidden whenever the bid buttons appear, so an old prompt image
                // doesn't overlap them.
                gameMainTra.FindChild("Prompt").GetChild(0).gameObject.SetActive(false);
            }
        } else if (type == 11) {
            if (isTrusteeship) {
                SetAllButtonUnable();
            } else {
                SetPlayButtonShow(PlayButton.Qiangdizhu);
                gameMainTra.FindChild("Prompt").GetChild(0).gameObject.SetActive(false);
            }
        } else if (type == 2) {
            if (isTrusteeship) {
                SetAllButtonUnable();
            } else {
                bool check = true;
                Debug.Log("!!!!!!!!!!有没有牌类型！！！！！！" + UI_PlayGame.GetSingle().cCardMode);
                // A `synchronousCardsCheck` of 0 disables the hint (tishi) button. Any other value
                // enables it and then checks whether any hint cards exist.
                if (synchronousCardsCheck == 0) {//没有牌型判断
                    gameMainTra.FindChild("PlayButton/chupai/tishi").GetComponent<Button>().interactable = false;
                } else {
                    gameMainTra.FindChild("PlayButton/chupai/tishi").GetComponent<Button>().interactable = true;
                    if (UI_PlayGame.GetSingle().m_dataManage != null && UI_PlayGame.GetSingle().m_dataManage.playerList != null) {
                        byte[] allCards = new byte[UI_PlayGame.GetSingle().m_dataManage.playerList.Count];
                        for (int i = 0; i < UI_PlayGame.GetSingle().m_dataManage.playerList.Count; i++) {
                            allCards[i] = (byte)UI_PlayGame.GetSingle().m_dataManage.playerList[i].count;
                            LogUtils.debug("showTipCard", "----提示牌---所有的--：" + allCards[i]);
                        }
                        // Points the hint index at the last entry of `helpCard`. When the list is
                        // empty this becomes -1, but that path returns just below.
                        UI_PlayGame.GetSingle().HelpIndex = UI_PlayGame.GetSingle().helpCard.Count - 1;
                        // With no hint cards, the code passes automatically through
                        // `Button_Yaobuqi`, clears all prompts through `setPrompt(3, …)` and
                        // returns false. This is the only path that returns false.
                        if (UI_PlayGame.GetSingle().helpCard.Count == 0) {
                            LogUtils.debug("showTipCard", "----提示牌---没有能大过的牌--：");
                            check = false;
                            UI_PlayGame.GetSingle().Button_Yaobuqi();
                            setPrompt(3, PlayGamePrompt.Null, null);
                            return check;
                        }
                    }
                }


                // Shows the play-cards button group, which is reached only when there is no
                // card-type check or at least one hint exists.
                SetPlayButtonShow(PlayButton.Chupai);

                // Auto-play first resets the selection with `Chongxuan`. With no type check it
                // raises the first card; otherwise it raises the current hint. The play button is
                // then pressed after a delay.
                if (autoPlay) {
                    //机器人出牌
                    UI_PlayGame.GetSingle().Chongxuan();
                    if (synchronousCardsCheck == 0) {
                        UI_PlayGame.GetSingle().m_dataManage.UpFirstCard();
                    } else {
                        UI_PlayGame.GetSingle().UpTiShi();
                    }
                    // The delay runs through a coroutine helper, so `Button_Chupai` fires 0.4
                    // seconds later, after this method has already returned true.
                    StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(0.4f, () => { UI_PlayGame.GetSingle().Button_Chupai(); });


                } else if (UI_PlayGame.GetSingle().helpCard.Count == 1) {//如果提示牌的数量为1，就自动帮选牌
                    UI_PlayGame.GetSingle().Chongxuan();
                    UI_PlayGame.GetSingle().UpTiShi();

                }
                if (isTrusteeship || !check) {
                    SetAllButtonUnable();
                }
            }

        }
        // Reached for every type except the empty-hint case above, including unrecognised type
        // values.
        return true;
    }

    /// <summary>
    /// 设置时钟显示.
    /// </summary>
    public static void setShowClock(int pos) {
        // Forwards straight to the clock singleton; the `pos` meaning is defined there.
        TimeClockManage.GetSingle().setShowClock(pos);

    }

    /// <summary>
    /// 设置提示文字.
    /// </summary>
    /// <param name="pos">相对位置</param>
    public static void setPrompt(int pos, PlayGamePrompt bitmap, int[] conFig = null) {
        // `pos` 5, 6 and 7 hide prompt children 0, 1 and 2 (`pos` - 5). A `pos` of 3 hides all of
        // them. A `pos` below 3 shows that seat's prompt with a new sprite. A `pos` of 4 or above
        // 7 changes no prompt here.
        if (pos == 5) {
            gameMainTra.FindChild("Prompt").GetChild(pos - 5).gameObject.SetActive(false);
        } else if (pos == 6) {
            gameMainTra.FindChild("Prompt").GetChild(pos - 5).gameObject.SetActive(false);
        } else if (pos == 7) {
            gameMainTra.FindChild("Prompt").GetChild(pos - 5).gameObject.SetActive(false);
        } else if (pos == 3) {
            // Iterates every child of `Prompt`, so any extra children are hidden as well.
            foreach (Transform tra in gameMainTra.FindChild("Prompt")) {
                tra.gameObject.SetActive(false);
            }
        } else if (pos < 3) {
            // That seat's clock is hidden before its prompt is shown, so the clock and the prompt
            // never show together for a seat.
            gameMainTra.FindChild("TimeClock").GetChild(pos).gameObject.SetActive(false);//只能显示一个，不用去附上Image了
            //加载相应的图片.
            gameMainTra.FindChild("Prompt").GetChild(pos).GetComponent<Image>().sprite = LoadRes.GetPrompt(bitmap);
            gameMainTra.FindChild("Prompt").GetChild(pos).gameObject.SetActive(true);
        }
        // Applied after the `pos` branch, so it overrides it. Entries 0–2 are read, so the array
        // needs at least three elements. A value of 0 hides, 1 shows, and any other value leaves
        // that prompt as it is.
        if (conFig != null) {
            for (int i = 0; i < 3; i++) {
                if (conFig[i] == 0) {
                    LogUtils.debug("refreshButton", "-----循环隐藏提示语---------" + i);
                    gameMainTra.FindChild("Prompt").GetChild(i).gameObject.SetActive(false);
                } else if (conFig[i] == 1) {
                    LogUtils.debug("refreshButton", "-----循环显示提示语---------" + i);
                    gameMainTra.FindChild("Prompt").GetChild(i).gameObject.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// 设置底牌下移.
    /// </summary>
    public static void SetAllCardDown() {
        // Walks a fixed 20 children of `SelfCard`, so the hand container must have at least 20
        // card slots.
        for (int i = 0; i < 20; i++) {
            Transform cardTra = gameMainTra.FindChild("SelfCard").GetChild(i);
            Vector3 pos = cardTra.localPosition;
            // A y of -33 is the resting row also used by `SetSelfCardPos`. Both the view's `up`
            // flag and the bound `Card`'s `up` flag are cleared, so selection state matches the
            // layout.
            cardTra.localPosition = new Vector3(pos.x, -33, pos.z);
            CardInfo cInfo = cardTra.GetComponent<CardInfo>();
            Card card = cInfo.mCardInfo;
            cInfo.up = false;
            if (card != null) {
                card.up = false;
            }
        }
    }

    /// <summary>
    /// 设置自己牌的位置.
    /// </summary>
    public static void SetSelfCardPos(short cardNum) {
        Transform selfCard = gameMainTra.FindChild("SelfCard");
        int childNum = gameMainTra.FindChild("SelfCard").childCount;
        // From 15 cards up, the hand is squeezed into a fixed span. Below 15, cards keep a fixed
        // 125-unit step and the row is centred. Slots beyond `cardNum` are hidden in both
        // branches, but slots within it are not reactivated here.
        if (cardNum >= 15) {
            // The spacing spreads the cards across -815 to 815. For example, 17 cards give a space
            // of 1630 / 16 = 101.875, with the first card at -815 and the last at 815. Because
            // `cardNum` is at least 15 here, the divisor is never zero.
            float space = 1630f / (cardNum - 1);
            for (int i = 0; i < childNum; i++) {
                if (i < cardNum) {
                    // A z of `-i` places later cards slightly nearer, keeping a consistent overlap
                    // order.
                    selfCard.GetChild(i).localPosition = new Vector3(-815 + space * i, -33, i * -1);
                } else {
                    selfCard.GetChild(i).gameObject.SetActive(false);
                }
            }
        } else {
            // For 5 cards, width = 500 + 235.8 = 735.8 and startPos = -367.9 + 125 = -242.9,
            // giving x values of -242.9, -117.9, 7.1, 132.1 and 257.1. A single card sits at 7.1.
            float width = (125 * (cardNum - 1)) + 235.8f;
            float startPos = (0.5f * -width) + 125;
            for (int i = 0; i < childNum; i++) {
                if (i < cardNum) {
                    selfCard.GetChild(i).localPosition = new Vector3(startPos, -33, i * -1);
                } else {
                    selfCard.GetChild(i).gameObject.SetActive(false);
                }
                startPos += 125;
            }
        }
    }

    /// <summary>
    /// 设置别人：下家/上家的底牌.
    /// </summary>
    /// <param name="cardList">牌列表</param>
    public static void SetOthersCardShow(int pos, List<Card> cardList) {
        Transform cardParTra = null;
        // Seat 1 maps to the right-hand display and seat 2 to the left. Any other `pos` logs and
        // draws nothing.
        if (pos == 1) {
            cardParTra = gameMainTra.FindChild("Players/right/ShowCard");
        } else if (pos == 2) {
            cardParTra = gameMainTra.FindChild("Players/left/ShowCard");
        } else {
            Debug.Log("坐标错误");
            return;
        }
        // Only the first `cardList.Count` slots are filled and shown. Slots left over from an
        // earlier, longer list stay as they were, and the list must not be longer than the slot
        // count.
        for (int i = 0; i < cardList.Count; i++) {
            Transform tra = cardParTra.GetChild(i);
            tra.GetComponent<CardInfo>().SetCardInfo(cardList[i]);
            tra.GetComponent<Image>().sprite = LoadRes.GetCardSprite("Small/" + cardList[i].smallname);
            tra.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置自己的牌显示.
    /// </summary>
    public static void SetSelfCardShow(int index, Card card) {
        // Binds the card data to the slot, loads its large sprite by `card.name` from the Normal
        // set and makes the slot visible. A null card would fail here.
        Transform cardTra = gameMainTra.FindChild("SelfCard").GetChild(index);
        cardTra.GetComponent<CardInfo>().SetCardInfo(card);
        Debug.Log(card.name);
        cardTra.GetComponent<Image>().sprite = LoadRes.GetCardSprite("Normal/" + card.name);
        cardTra.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置地主的牌显示.
    /// </summary>
    public static void SetLandLordCardShow(int pos, List<Card> playerList) {
        SetOthersCardShow(pos, playerList);
    }
    /// <summary>
    /// 设置自己地主的牌显示.
    /// </summary>
    public static void SetLandLordCardShow(List<Card> playerList) {
        // The layout runs first so that hidden surplus slots are settled, then each of the first
        // `Count` slots is filled and activated in order.
        SetSelfCardPos((short)playerList.Count);
        for (int i = 0; i < playerList.Count; i++) {
            SetSelfCardShow(i, playerList[i]);
        }
    }

    /// <summary>
    /// 设置剩余的手牌.
    /// </summary>
    public static void SetOtherCardNum(int secondNum, int thirdNum) {
    }

    /// <summary>
    /// 设置自己牌的可见性.
    /// </summary>
    public static void SetLandLordShow(bool show) {
        // Iterates every slot under `SelfCard`, including ones beyond the current hand size.
        foreach (Transform cardTra in gameMainTra.FindChild("SelfCard")) {
            cardTra.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 设置三张明牌背景显示.
    /// </summary>
    public static void SetLandlordUnable() {
        // Resets all three top cards to the small card-back sprite.
        gameMainTra.FindChild("Top/cardbg").GetChild(0).GetComponent<Image>().sprite = LoadRes.GetSmallCard_Rear();
        gameMainTra.FindChild("Top/cardbg").GetChild(1).GetComponent<Image>().sprite = LoadRes.GetSmallCard_Rear();
        gameMainTra.FindChild("Top/cardbg").GetChild(2).GetComponent<Image>().sprite = LoadRes.GetSmallCard_Rear();
    }

    /// <summary>
    /// 设置明牌.
    /// </summary>
    public static void SetLandlordCardImage(int card1, int card2, int card3) {
        // Each sprite path combines the card value with `Common.GetTypeOfCard` for that value, for
        // example "Small/b_" + value + "_" + type.
        gameMainTra.FindChild("Top/cardbg").GetChild(0).GetComponent<Image>().sprite = LoadRes.GetCardSprite("Small/b_" + card1 + "_" + Common.GetTypeOfCard(card1));
        gameMainTra.FindChild("Top/cardbg").GetChild(1).GetComponent<Image>().sprite = LoadRes.GetCardSprite("Small/b_" + card2 + "_" + Common.GetTypeOfCard(card2));
        gameMainTra.FindChild("Top/cardbg").GetChild(2).GetComponent<Image>().sprite = LoadRes.GetCardSprite("Small/b_" + card3 + "_" + Common.GetTypeOfCard(card3));
    }

    /// <summary>
    /// 设置游戏结束界面所有东西.
    /// </summary>
    public static void SetGameOver(bool winRet, int[] cardNum, int[] bomb, int[] golds) {
        #region 手牌数，炸弹，金币.
        // Before the results are drawn, the top cards are turned face down and `CardAni` is
        // cleared with an argument of 4.
        SetLandlordUnable();
        SetOtherCardNum(0, 0);
        CardAni.GetSingle().ClearCard(4);
        string str = "UI/Game/Result/";
        if (winRet) {
            str += "successfully1";
        } else {
            str += "lost1";
        }
        // The title image is chosen by outcome and turned into a sprite that covers the whole
        // texture, with its pivot at the lower-left corner.
        Texture2D fileData = (Texture2D)Resources.Load(str);

        gameMainTra.FindChild("GameOver/Top/text").GetComponent<Image>().sprite = Sprite.Create(fileData, new Rect(0, 0, fileData.width, fileData.height), Vector2.zero);
        // Nicknames longer than six characters are cut to the first six plus "..". For example, an
        // eight-character name shows its first six characters followed by "..". `payersArray`
        // needs at least three players, and `cardNum`, `bomb` and `golds` need at least three
        // entries.
        gameMainTra.FindChild("GameOver/Bottom/botton/play1/my_n").GetComponent<Text>().text = (UI_PlayGame.payersArray[0].getNike().Length > 6 ? UI_PlayGame.payersArray[0].getNike().Remove(6) + ".." : UI_PlayGame.payersArray[0].getNike()) + string.Empty;
        gameMainTra.FindChild("GameOver/Bottom/botton/play2/second_n").GetComponent<Text>().text = (UI_PlayGame.payersArray[1].getNike().Length > 6 ? UI_PlayGame.payersArray[1].getNike().Remove(6) + ".." : UI_PlayGame.payersArray[1].getNike()) + string.Empty;
        gameMainTra.FindChild("GameOver/Bottom/botton/play3/third_n").GetComponent<Text>().text = (UI_PlayGame.payersArray[2].getNike().Length > 6 ? UI_PlayGame.payersArray[2].getNike().Remove(6) + ".." : UI_PlayGame.payersArray[2].getNike()) + string.Empty;
        gameMainTra.FindChild("GameOver/Bottom/botton/play1/my_c").GetComponent<Text>().text = cardNum[0].ToString() + "张";
        gameMainTra.FindChild("GameOver/Bottom/botton/play2/second_c").GetComponent<Text>().text = cardNum[1].ToString() + "张";
        gameMainTra.FindChild("GameOver/Bottom/botton/play3/third_c").GetComponent<Text>().text = cardNum[2].ToString() + "张";
        gameMainTra.FindChild("GameOver/Bottom/botton/play1/my_b").GetComponent<Text>().text = bomb[0].ToString() + "个";
        gameMainTra.FindChild("GameOver/Bottom/botton/play2/second_b").GetComponent<Text>().text = bomb[1].ToString() + "个";
        gameMainTra.FindChild("GameOver/Bottom/botton/play3/third_b").GetComponent<Text>().text = bomb[2].ToString() + "个";
        gameMainTra.FindChild("GameOver/Bottom/botton/play1/my_g").GetComponent<Text>().text = golds[0].ToString();
        gameMainTra.FindChild("GameOver/Bottom/botton/play2/second_g").GetComponent<Text>().text = golds[1].ToString();
        gameMainTra.FindChild("GameOver/Bottom/botton/play3/third_g").GetComponent<Text>().text = golds[2].ToString();
        // Besides being displayed, each seat's gold change is added to that player's running
        // score, and then `addPlayers` is called.
        UI_PlayGame.payersArray[0].score += golds[0];
        UI_PlayGame.payersArray[1].score += golds[1];
        UI_PlayGame.payersArray[2].score += golds[2];
        UI_PlayGame.GetSingle().addPlayers();
        #endregion

        // The settings and chat panels are closed so they don't sit over the result.
        SetSettingEnable(false);
        SetTalkEnable(false);


        // The result panel appears only when `GoldErrortType` is 0, which `SetPlayerGoldNum` sets
        // while in the Play view. A value of 1 or 2 shows the matching `GoldError` panel instead.
        // The initial 255 shows none of the three.
        if (GoldErrortType == 1) {
            gameMainTra.FindChild("GoldError/1").gameObject.SetActive(true);
        } else if (GoldErrortType == 2) {
            gameMainTra.FindChild("GoldError/2").gameObject.SetActive(true);
        } else if (GoldErrortType == 0) {
            gameMainTra.FindChild("GameOver").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 游戏结束之后，准备下一局/回到大厅/分享.
    /// </summary>
    public static void SetRestart() {
        // Hides the result panel and empties the data manager's player list, ready for the next
        // round.
        gameMainTra.FindChild("GameOver").gameObject.SetActive(false);
        UI_PlayGame.GetSingle().m_dataManage.playerList.Clear();
    }

    /// <summary>
    /// 设置玩家金币，传入增减的数量.
    /// </summary>
    public static void ChangePlayerGold(bool add, int changeNum) {
        if (add) {
            MSystem.gold += changeNum;
        } else {
            MSystem.gold -= changeNum;
        }
        // The balance is clamped at zero. For example, a balance of 100 minus 150 gives -50, which
        // is stored as 0.
        if (MSystem.gold < 0) {
            MSystem.gold = 0;
        }
        SetPlayerGoldNum(MSystem.gold);
    }

    /// <summary>
    /// 设置玩家自己的金额.
    /// </summary>
    public static void SetPlayerGoldNum(int gold) {
        // In the Main and HeadInfo views, the formatted amount is written to both the lobby label
        // and the profile label. In the Play view, no label changes and only `GoldErrortType` is
        // set to 0, which later lets `SetGameOver` show its panel. Other views do nothing.
        switch (AppManage.CurrentGameView) {
            case GameView.Main:
            case GameView.HeadInfo:
                gameMainTra.FindChild("Main_Game/upground/goldNumText").GetComponent<Text>().text = Util.GetGoldStr(gold.ToString());

                gameMainTra.FindChild("HeadMainInfo/goldImag/nameText").GetComponent<Text>().text = Util.GetGoldStr(gold.ToString());
                break;
            case GameView.Play:
                GoldErrortType = 0;
                break;
        }

    }

    /// <summary>
    /// 设置倍数.
    /// </summary>
    public static void SetRate(int rate) {
        // Outside the Play view this returns early, because the rate label is looked up only in
        // the play layout.
        if (AppManage.CurrentGameView != GameView.Play) {
            return;
        }
        gameMainTra.FindChild("logo/num/beishu").GetComponent<Text>().text = rate.ToString();
    }

    /// <summary>
    /// 打开游戏设置.
    /// </summary>
    public static void SetSettingEnable(bool enable) {
        gameMainTra.Find("Setting").gameObject.SetActive(enable);
    }

    /// <summary>
    /// 显示聊天对话框.
    /// </summary>
    public static void SetTalkEnable(bool enable) {
        gameMainTra.Find("ChatInterface").gameObject.SetActive(enable);
    }

    /// <summary>
    /// 游戏中退出.
    /// </summary>
    public static void Quit_PlayGame(bool enable) {
        gameMainTra.Find("QuitGame").gameObject.SetActive(enable);
    }
    public static void Quit_PlayGame_StepPlay(bool enable) {
        gameMainTra.Find("QuitGame_StepPlay").gameObject.SetActive(enable);
    }
    /// <summary>
    /// 游戏大厅中退出.
    /// </summary>
    public static void Quit_Main(bool enable) {
        // Toggles the same `QuitGame` object that `Quit_PlayGame` uses.
        gameMainTra.Find("QuitGame").gameObject.SetActive(enable);
    }
    /// <summary>
    /// 返回登录界面的提示.
    /// </summary>
    public static void QuitToLogin_Main(bool enable) {
        gameMainTra.Find("QuitGameToLogin").gameObject.SetActive(enable);
    }

    /// <summary>
    /// 左侧的反馈按钮的小红点.
    /// </summary>
    public static void SetTalkRedPoing(bool enable) {
        // The red dot's path depends on which root was passed to `Init`, found by its object name.
        // Any other root name changes nothing.
        if (gameMainTra.name.Equals("UI_Main")) {
            gameMainTra.FindChild("Main_Game/downground/feedbackBtn/redPoint").gameObject.SetActive(enable);
        } else if (gameMainTra.name.Equals("UI_PlayGame")) {
            gameMainTra.FindChild("Bottom/Talk/RedPoint").gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// 开启客服聊天对话框.
    /// </summary>
    public static void OpenGame_Talk(bool enable) {
        gameMainTra.FindChild("ServiceChat").gameObject.SetActive(enable);
    }

    public static void DeleGame_Gaming(int errorCode, int time, string applay, string refluse, int voteState, List<string> agreePlayer, List<string> waitPlayer) {
        // The connect message is ended first for every `errorCode`, so an unrecognised code does
        // only that.
        UI_Message.GetSingle().SetEndConnectMsg();
        switch (errorCode) {
            case 0:
                gameMainTra.FindChild("DeleGame_Gaming").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming/Text/Text").GetComponent<Text>().text = "玩家【" + applay + "】申请解散游戏,等待其他玩家选择(超过五分钟未视作同意)";
                gameMainTra.FindChild("DeleGame_Gaming/Text/name1").GetComponent<Text>().text = UI_PlayGame.payersArray[0].getNike();
                gameMainTra.FindChild("DeleGame_Gaming/Text/name2").GetComponent<Text>().text = UI_PlayGame.payersArray[1].getNike();
                gameMainTra.FindChild("DeleGame_Gaming/Text/name3").GetComponent<Text>().text = UI_PlayGame.payersArray[2].getNike();
                gameMainTra.FindChild("DeleGame_Gaming").GetComponent<DeleGame_Time>().SetTime(time);
                // A seat shows as agreed only when its exact nickname appears in `agreePlayer`.
                // Every other seat shows as waiting.
                gameMainTra.FindChild("DeleGame_Gaming/Text/state1").GetComponent<Text>().text = agreePlayer.Contains(UI_PlayGame.payersArray[0].getNike()) ? "同意" : "等待";
                gameMainTra.FindChild("DeleGame_Gaming/Text/state2").GetComponent<Text>().text = agreePlayer.Contains(UI_PlayGame.payersArray[1].getNike()) ? "同意" : "等待";
                gameMainTra.FindChild("DeleGame_Gaming/Text/state3").GetComponent<Text>().text = agreePlayer.Contains(UI_PlayGame.payersArray[2].getNike()) ? "同意" : "等待";
                // The vote buttons are shown only when voteState is 0.
                gameMainTra.FindChild("DeleGame_Gaming/Agree").gameObject.SetActive(voteState == 0);
                gameMainTra.FindChild("DeleGame_Gaming/NoAgree").gameObject.SetActive(voteState == 0);
                break;
            case 1:
                // When the game is dissolved before it starts, the client at `SelfPos` 0 resets
                // its desk and play flags, clears the players and loads the Main scene. Every
                // other seat gets the `DeleGame_NoCreate` notice instead.
                if (MSystem.SelfPos == 0) {
                    MSystem.HaveDesk = false;
                    UI_PlayGame.playGame = false;
                    UI_PlayGame.playCard = false;
                    UI_PlayGame.payersArray.Clear();
                    Application.LoadLevel("Main");
                } else {
                    gameMainTra.FindChild("DeleGame_NoCreate").gameObject.SetActive(true);
                }
                Debug.Log("游戏未开始直接解散成功");
                break;
            case 2:
                gameMainTra.FindChild("DeleGame_Gaming").gameObject.SetActive(false);
                gameMainTra.FindChild("DeleGame_Gaming_result").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming_result/SucButton").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming_result/FailButton").gameObject.SetActive(false);
                string nikes = string.Empty;
                // Joins the agreeing nicknames with commas and no trailing separator. For example,
                // ["A", "B"] becomes "A,B", and an empty list gives an empty string.
                for (int i = 0; i < agreePlayer.Count; i++) {
                    nikes += agreePlayer[i] + ((i == agreePlayer.Count - 1) ? string.Empty : ",");
                }
                gameMainTra.FindChild("DeleGame_Gaming_result/Text/Text").GetComponent<Text>().text = "由于 " + nikes + " 同意解散游戏，解散成功";
                break;
            case 3:
                gameMainTra.FindChild("DeleGame_Gaming").gameObject.SetActive(false);
                gameMainTra.FindChild("DeleGame_Gaming_result").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming_result/SucButton").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming_result/FailButton").gameObject.SetActive(false);
                gameMainTra.FindChild("DeleGame_Gaming_result/Text/Text").GetComponent<Text>().text = "由于时间到了，解散成功";
                break;
            case 4:
                gameMainTra.FindChild("DeleGame_Gaming").gameObject.SetActive(false);
                gameMainTra.FindChild("DeleGame_Gaming_result").gameObject.SetActive(true);
                gameMainTra.FindChild("DeleGame_Gaming_result/SucButton").gameObject.SetActive(false);
                gameMainTra.FindChild("DeleGame_Gaming_result/FailButton").gameObject.SetActive(true);
                // The failure text names `refluse`, and only the failure button is shown.
                gameMainTra.FindChild("DeleGame_Gaming_result/Text/Text").GetComponent<Text>().text = "由于 " + refluse + " 拒绝解散游戏，解散失败";
                break;
        }
    }

    public static void GameAllOver_Open(int[] scores, int[] wins, int[] loses, int[] bombs, int[] bests) {
        // The winner is the first index with the strictly highest score, so ties go to the earlier
        // seat. For example, scores [10, 30, 30] give a `winIndex` of 1. If every score is -500 or
        // lower, `winIndex` stays 0.
        int max = -500;
        int winIndex = 0;
        for (int i = 0; i < scores.Length; i++) {
            if (max < scores[i]) {
                max = scores[i];
                winIndex = i;
            }
        }
        Transform tra = gameMainTra.FindChild("GameAllOver/Info");
        for (int i = 0; i < 3; i++) {
            AudioManage.Getsinle().GetWWWSprite(UI_PlayGame.payersArray[i].iamge, tra.GetChild(i).FindChild("head").GetComponent<Image>());
            tra.GetChild(i).FindChild("name").GetComponent<Text>().text = UI_PlayGame.payersArray[i].getNike();
            tra.GetChild(i).FindChild("ID").GetComponent<Text>().text = "ID:" + UI_PlayGame.payersArray[i].getId();
            tra.GetChild(i).FindChild("win").gameObject.SetActive(winIndex == i);
            // The fangzhu marker is always placed on seat 0. All five stat arrays and
            // `payersArray` need at least three entries.
            tra.GetChild(i).FindChild("fangzhu").gameObject.SetActive(i == 0);
            tra.GetChild(i).FindChild("text2/dizhu").GetComponent<Text>().text = bests[i] + string.Empty;
            tra.GetChild(i).FindChild("text2/win").GetComponent<Text>().text = wins[i] + string.Empty + "/" + loses[i];
            tra.GetChild(i).FindChild("text2/zhadan").GetComponent<Text>().text = bombs[i] + string.Empty;
            tra.GetChild(i).FindChild("text2/scores").GetComponent<Text>().text = scores[i] + string.Empty;
        }

        // The rows are filled at once, but the panel, desk ID and room label appear only after 3.5
        // seconds, using `deskID` and `rooType` as they are when the delay ends.
        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(3.5f, () => {
            gameMainTra.FindChild("GameAllOver").gameObject.SetActive(true);
            gameMainTra.FindChild("GameAllOver/titilebar/DeskID").GetComponent<Text>().text = string.Empty + UI_PlayGame.deskID;
            // `rooType` 0, 1 and 2 each set a fixed label. Any other value leaves the previous
            // `DeskID2` text unchanged.
            if (UI_PlayGame.rooType == 0) {
                gameMainTra.FindChild("GameAllOver/titilebar/DeskID2").GetComponent<Text>().text = "(16张)";
            } else if (UI_PlayGame.rooType == 1) {
                gameMainTra.FindChild("GameAllOver/titilebar/DeskID2").GetComponent<Text>().text = "(15张)";
            } else if (UI_PlayGame.rooType == 2) {
                gameMainTra.FindChild("GameAllOver/titilebar/DeskID2").GetComponent<Text>().text = "(2人场)";
            }
        });
    }

    /// <summary>
    /// onlineState 0 shows the "UonLine" marker on that seat's head, and any other value hides it.
    /// A pos that matches none of the three seats is ignored.
    /// </summary>
    public static void SetPlayerOnlineState(byte onlineState, byte pos) {
        // Seats are matched by the data manager's positions: `myPos` maps to self, `secondPos` to
        // right and `thirdPos` to left. This is the same right and left pairing that
        // `SetOthersCardShow` uses for 1 and 2.
        if (pos == UI_PlayGame.GetSingle().m_dataManage.myPos) {
            if (onlineState == 0) {
                gameMainTra.FindChild("Players/self/head/UonLine").gameObject.SetActive(true);
            } else {
                gameMainTra.FindChild("Players/self/head/UonLine").gameObject.SetActive(false);
            }
        } else if (pos == UI_PlayGame.GetSingle().m_dataManage.secondPos) {
            if (onlineState == 0) {
                gameMainTra.FindChild("Players/right/head/UonLine").gameObject.SetActive(true);
            } else {
                gameMainTra.FindChild("Players/right/head/UonLine").gameObject.SetActive(false);
            }
        } else if (pos == UI_PlayGame.GetSingle().m_dataManage.thirdPos) {
            if (onlineState == 0) {
                gameMainTra.FindChild("Players/left/head/UonLine").gameObject.SetActive(true);
            } else {
                gameMainTra.FindChild("Players/left/head/UonLine").gameObject.SetActive(false);
            }
        }
    }

    public static void SetCurrentGameNumState(int cur, int max) {
        // Stores the counts and writes them as cur/max both on the result panel and in the title
        // bar's round label.
        GameCurNum = cur;
        GameMaxNum = max;
        gameMainTra.FindChild("GameOver/Top/num").GetComponent<Text>().text = cur + string.Empty + "/" + max;
        gameMainTra.FindChild("titilebar/num/ju").GetComponent<Text>().text = "第" + cur + string.Empty + "/" + max + "局";

    }
    #endregion
}
