/*
 * Drives the card-table screen for a game with up to three seats. Start fills in the room labels,
 * seat views and owner buttons from static fields set before the scene loads. Network code then
 * calls the public methods to deal cards, show bidding prompts, mark the landlord, show chat and
 * open the result dialog. The Button_ handlers mostly send the player's action through
 * ClientSendDataMgr and hide the local controls, and later calls from the server redraw the table.
 * Each frame, Update pumps ClientNetMgr, runs the heartbeat and reconnect timers, polls input and
 * times the chat bubbles. Static fields such as payersArray, playGame, rooType and deskID carry
 * data between scenes.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using MyGameConnect;
using UnityEngine.SceneManagement;
using cn.sharesdk.unity3d;

/// <summary>
/// Local view slots are numbered 0 for the own seat ("self", matched by myPos), 1 for the right
/// seat (secondPos) and 2 for the left seat (thirdPos). The per-seat lists, the talk arrays and
/// Button_ClickHead all use this order, and Common.GetLocalPos is used to turn a server seat
/// position into one of these slots.
/// </summary>
public class UI_PlayGame : MonoBehaviour
{
    #region 【修改说明】:分享
    /// <summary>
    /// Assigned in the Inspector. Start hooks ShareResultHandler onto it, and both the invite share
    /// and the result-screenshot share go through it to WeChat.
    /// </summary>
    public ShareSDK ssdk;
    #endregion

    [HideInInspector]
    public PlayCardDataManage m_dataManage = new PlayCardDataManage();
    [HideInInspector]
    public CCardMode cCardMode = new CCardMode();

    #region 【修改说明】
    bool sendHeart = false;
    bool connectRetruen = false;
    #endregion

    /// <summary>
    /// Polled by Update only while isMask is true and step mode is off.
    /// </summary>
    Contro_Input m_input = new Contro_Input();

    List<Image> imageViewArray = new List<Image>();
    List<Sprite> HeadSpriteViewArray = new List<Sprite>();
    List<Text> PlayerNameArray = new List<Text>();

    /// <summary>
    /// Keyed by server seat position, not by local view slot. Because it is static, it survives
    /// scene loads. Start reads payersArray[MSystem.SelfPos] directly, so the own entry must exist
    /// before this scene starts. The dismissal paths clear it before loading Main.
    /// </summary>
    public static Dictionary<int, Players> payersArray = new Dictionary<int, Players>();
		public static bool GameSendCard = false;
	/// <summary>
	/// When false and the own seat is 0, Start shows the owner's dismiss button and share button.
	/// The direct-exit paths reset it to false before loading Main.
	/// </summary>
	public static bool playGame = false;

	public static bool playCard = false;
    public static bool playGame_OnOver = false;

    #region [修改说明:开始游戏]
    /// <summary>
    /// Selects the title suffix and the invite label: 0 is the 16-card room, 1 is the 15-card room
    /// and 2 is the two-player room.
    /// </summary>
    public static int rooType = 0;
    public static int position = 0;
    /// <summary>
    /// The room number shown in the title bar and written into both share texts.
    /// </summary>
    public static int deskID;
    #endregion
    #region [修改说明:断开连接]
    int isStop = 0;
    #endregion
    #region [修改说明]
    public int play_pos = 0;
    #endregion
    #region [修改说明:34567X牌的比较]
    public int[] compareCard;
    #endregion
    #region [修改说明:设置遮罩层]
    /// <summary>
    /// Set through setMask. It gates the m_input.InputLisen call in Update.
    /// </summary>
    public bool isMask;
    public void setMask(bool isMask)
    {
        this.isMask = isMask;
    }
    #endregion

    /// <summary>
    /// UpTiShi uses helpCard[HelpIndex] and then moves HelpIndex down by one. After 0 it wraps to
    /// the last entry, so repeated hint presses walk the list backwards in a circle.
    /// </summary>
    public int HelpIndex;
    public List<HelpCard> helpCard;

    /// <summary>
    /// Returns the instance recorded by the most recent Awake. Start reaches its own methods
    /// through it too.
    /// </summary>
    public static UI_PlayGame GetSingle()
    {
        return single;
    }

    /// <summary>
    /// Cached in Start as the "message2" banner. Being static, it can be reached without a
    /// reference to this component.
    /// </summary>
    public static GameObject message;

    public Transform my_tra;
    private static UI_PlayGame single;
    void Awake()
    {
        single = this;
    }

    #region [修改说明:比赛]
    bool isReConnection = false;
    /// <summary>
    /// Update treats 30 seconds past this time as a lost link. A reconnect attempt sets it to Now
    /// minus 25 seconds, so the next attempt comes about 5 seconds later unless this value is
    /// refreshed first.
    /// </summary>
    public static System.DateTime reseiveHeatTime = System.DateTime.Now;
    #endregion

    /// <summary>
    /// The order of steps matters. UI_DialogManage.Init must come before any other dialog call.
    /// setMypos must run before addPlayers, because addPlayers compares each player against myPos,
    /// secondPos and thirdPos. BeginPlay must build the three-entry view lists before addPlayers
    /// and SetPlayerNoShow index them.
    /// </summary>
    void Start()
    {
        my_tra = transform;
        AppManage.CurrentGameView = GameView.Play;
        UI_DialogManage.Init(my_tra);

        m_dataManage.setMypos(MSystem.SelfPos);
        // The own seat being 0 marks this client as the room owner. The dismiss button is shown
        // only before the game has started (playGame false).
        if ((0 == MSystem.SelfPos) && (!playGame))
        {
            //如果是房主
            my_tra.FindChild("rightview/CreaterDeleGame").gameObject.SetActive(true);
        }
        //房间ID
        my_tra.FindChild("titilebar/DeskID").GetComponent<Text>().text = "" + deskID;
        //房间类型（16张15张
        if (0 == rooType)
        {
            // The three branches cover room types 0, 1 and 2. Any other rooType leaves the DeskID2
            // label as it is in the scene.
            my_tra.FindChild("titilebar/DeskID2").GetComponent<Text>().text = "(16张)";

        }
        else if (1 == rooType)
        {
            my_tra.FindChild("titilebar/DeskID2").GetComponent<Text>().text = "(15张)";
        }
        else if (2 == rooType)
        {
            my_tra.FindChild("titilebar/DeskID2").GetComponent<Text>().text = "(2人场)";
        }
        //设置黑桃3
        LogUtils.debug("currentStateHei3--11122223=" + UI_GameMain.currentStateHei3);
        // A value of 0 shows the first-round spade-3 rule under the title; any other value blanks
        // that label.
        if (0 == UI_GameMain.currentStateHei3)
        {
            my_tra.FindChild("shouju").GetComponent<Text>().text = "首局出黑桃3";
        }
        else
        {
            my_tra.FindChild("shouju").GetComponent<Text>().text = "";
        }
        LogUtils.debug("currentStateHei3--3=" + UI_GameMain.currentStateHei3);

        // Must come before addPlayers below, which indexes the lists this call fills.
        GetSingle().BeginPlay();
        GetSingle().m_dataManage.setReady(0, 2);

        UI_DialogManage.IsTrusteeship = false;
        UI_DialogManage.GoldErrortType = 0;
        #region [修改说明]创建分享房间
        // The share button is shown only to the owner, before play starts, while fewer than three
        // entries are in payersArray (the room is not full). The same check runs again at the end
        // of Start.
        if ((0 == MSystem.SelfPos) && (!playGame) && (UI_PlayGame.payersArray.Count < 3))
        {

            UnityEngine.Debug.Log("这里是安卓设备^_^");
            my_tra.FindChild("ShareDesk").gameObject.SetActive(true);

        }
        #endregion

        MyGameConnect.ClientNetMgr.Read = true;
        // Throws KeyNotFoundException if payersArray has no entry for MSystem.SelfPos.
        payersArray[MSystem.SelfPos].DownLoadHead();

        GetSingle().addPlayers();
        AudioManage.Getsinle().SetBackGroundAudio(1);

        // In step mode the animation and effect anchors for the right and left seats are moved to
        // fixed positions before StepPlayGame starts, so they line up with the step-mode layout.
        if (StepPlayGame.isStepPlayGame)
        {
            my_tra.FindChild("CardAni/second").transform.localPosition = new Vector3(678, 155, 0);
            my_tra.FindChild("CardAni/third").transform.localPosition = new Vector3(-678, 155, 0);
            my_tra.FindChild("CardAni/Effect/bomb/second").transform.localPosition = new Vector3(375, 136, 0);

            my_tra.FindChild("CardAni/Effect/straight/second").transform.localPosition = new Vector3(725.3f, 145.86f, 0);
            my_tra.FindChild("CardAni/Effect/chainpairs/second").transform.localPosition = new Vector3(725.3f, 145.86f, 0);

            my_tra.FindChild("CardAni/Effect/bomb/third").transform.localPosition = new Vector3(-408, 145.86f, 0);

            my_tra.FindChild("CardAni/Effect/straight/third").transform.localPosition = new Vector3(-715.3f, 145.86f, 0);
            my_tra.FindChild("CardAni/Effect/chainpairs/third").transform.localPosition = new Vector3(-715.3f, 145.86f, 0);
            StepPlayGame.GetSingle().StartPlay();

        }

        my_tra.FindChild("message2/GameObject/ju").GetComponent<Text>().text = MSystem.messa;
        // Cached so the banner can be reached later through the static field.
        message = my_tra.FindChild("message2").gameObject;

        // Every share result, whether success, failure or cancel, comes back through
        // ShareResultHandler, which clears ShareIng.
        ssdk.shareHandler = ShareResultHandler;

        // Resets the heartbeat clock. Without it, a stale static value left from an earlier scene
        // could pass the 30-second check in Update on the first frame and start a reconnect at
        // once.
        reseiveHeatTime = System.DateTime.Now;


        #region [修改说明]创建分享房间
        UnityEngine.Debug.Log("这里是安卓设备^_^");
        if ((0 == MSystem.SelfPos) && (!playGame) && (UI_PlayGame.payersArray.Count < 3))
            my_tra.FindChild("ShareDesk").gameObject.SetActive(true);
        #endregion

    }

    /// <summary>
    /// The label width grows with the text at 27 units per character plus 50. For example, a
    /// 10-character message gives a 320 by 36 box.
    /// </summary>
    public void showMessage(bool isShow)
    {
        if (isShow)
        {
            my_tra.FindChild("message2").gameObject.SetActive(true);
            my_tra.FindChild("message2/GameObject/ju").GetComponent<Text>().text = MSystem.messa;
            my_tra.FindChild("message2/GameObject/ju").GetComponent<RectTransform>().sizeDelta = new Vector2(MSystem.messa.Length * 27 + 50, 36);
        }
        else
        {
            my_tra.FindChild("message2").gameObject.SetActive(false);
        }
    }

    public void SetRate(int rate)
    {
        my_tra.FindChild("titilebar/num/text").GetComponent<Text>().text = rate.ToString();
    }

    /// <summary>
    /// Each call appends three more entries taken from the first three children of "Players".
    /// Indices 0 to 2 keep pointing at the objects from the first call, which Start makes.
    /// </summary>
    public void BeginPlay()//第一次进来进行初始化
	{
        for (int i = 0; i < 3; i++)
        {
            imageViewArray.Add(my_tra.FindChild("Players").GetChild(i).FindChild("Image").GetComponent<Image>());
            HeadSpriteViewArray.Add(null);
            PlayerNameArray.Add(my_tra.FindChild("Players").GetChild(i).FindChild("name").GetComponent<Text>());
        }
    }
    #region [修改说明:设置重连]
    public void SetReConnection(bool reConnect)
    {
        isReConnection = reConnect; 
    }
    #endregion

    /// <summary>
    /// Starts by hiding every seat. It then redraws each entry in payersArray whose position equals
    /// myPos, secondPos or thirdPos; entries matching none of them are skipped. The default head is
    /// used only when HeadSpriteViewArray holds no sprite for that slot, so a sprite already
    /// delivered through SetPlayerImage is kept. Each drawn seat also asks AudioManage to load the
    /// player's remote image into both the seat avatar and the info-popup avatar.
    /// </summary>
    public void addPlayers()
    {
        LogUtils.debug("!!!!!!!!!!!!updateUserIcon", "addPlayers=" + rooType + "   " + payersArray.Count);
        Sprite defaultHead = LoadRes.GetHeadImage(0, true);//男

        SetPlayerNoShow();

        if (payersArray != null && payersArray.Count > 0)
        {

            foreach (KeyValuePair<int, Players> entry in payersArray)
            {
                Players player = entry.Value;
                LogUtils.debug(player.getPos() + "  " + m_dataManage.myPos + "  " + m_dataManage.secondPos + "  " + m_dataManage.thirdPos);

                if (player.getPos() == m_dataManage.myPos)//自己
                {
                    LogUtils.debug("!!!!!!!!!!!!updateUserIcon", "addPlayers=" + rooType );

                    imageViewArray[0].gameObject.SetActive(true);
                    if (HeadSpriteViewArray[0] == null)
                    {
                        imageViewArray[0].sprite = defaultHead;
                    }
                    PlayerNameArray[0].text = player.getNike();

                    SetPlayerInfo(m_dataManage.myPos, player);
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/self/Image").GetComponent<Image>());
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/self/Info/Image/Image1").GetComponent<Image>());
                }
                else if (player.getPos() == m_dataManage.secondPos)
                {
                    LogUtils.debug("!!!!!!!!!!!!updateUserIcon", "addPlayers=" + rooType);

                    imageViewArray[1].gameObject.SetActive(true);
                    if (HeadSpriteViewArray[1] == null)
                    {
                        imageViewArray[1].sprite = defaultHead;
                    }
                    PlayerNameArray[1].text = player.getNike();

                    SetPlayerInfo(m_dataManage.secondPos, player);
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/right/Image").GetComponent<Image>());
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/right/Info/Image/Image1").GetComponent<Image>());

                }
                else if (player.getPos() == m_dataManage.thirdPos)
                {
                    LogUtils.debug("!!!!!!!!!!!!updateUserIcon", "addPlayers=" + rooType);

                    imageViewArray[2].gameObject.SetActive(true);
                    if (HeadSpriteViewArray[2] == null)
                    {
                        imageViewArray[2].sprite = defaultHead;
                    }
                    PlayerNameArray[2].text = player.getNike();

                    SetPlayerInfo(m_dataManage.thirdPos, player);
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/left/Image").GetComponent<Image>());
                    AudioManage.Getsinle().GetWWWSprite(player.iamge, my_tra.FindChild("Players/left/Info/Image/Image1").GetComponent<Image>());
                }
            }
        }
        AudioManage.Getsinle().SetButtonAddClick();
    }
    #region [修改说明:设置玩家为空]
    /// <summary>
    /// Hides all three avatars and each seat's name, score and frame objects, so a seat with no
    /// player stays empty. SetPlayerInfo turns them back on for occupied seats.
    /// </summary>
    private void SetPlayerNoShow()
    {
        imageViewArray[0].gameObject.SetActive(false);
        imageViewArray[1].gameObject.SetActive(false);
        imageViewArray[2].gameObject.SetActive(false);

        Transform player = my_tra.FindChild("Players");
        for (int i = 0; i < 3; i++)
        {
            player.GetChild(i).FindChild("name").gameObject.SetActive(false);
            player.GetChild(i).FindChild("scroe").gameObject.SetActive(false);
            player.GetChild(i).FindChild("Image1").gameObject.SetActive(false);
            player.GetChild(i).FindChild("Imagebg").gameObject.SetActive(false);
        }

    }
    #endregion
    #region [修改说明:设置玩家信息]
    /// <summary>
    /// Takes a server position, maps it to a local child index of "Players", then fills that seat's
    /// info popup (nickname, ID, IP, record text) and its visible name and score.
    /// </summary>
    private void SetPlayerInfo(int pos, Players player)
    {
        LogUtils.debug("!!!!!!!!!!!!updateUserIcon", "addPlayers=" + rooType);

        pos = Common.GetLocalPos(pos);
        Transform tra = my_tra.FindChild("Players").GetChild(pos);

        //头像信息
        tra.FindChild("Info/Image/name").GetComponent<Text>().text = player.getNike();
        tra.FindChild("Info/Image/ID").GetComponent<Text>().text = "ID:" + player.getId();
        tra.FindChild("Info/Image/IP").GetComponent<Text>().text = "IP:" + player.ip;
        tra.FindChild("Info/Image/record").GetComponent<Text>().text = player.mpospath;

        //个人信息
        tra.FindChild("name").gameObject.SetActive(true);
        tra.FindChild("name").GetComponent<Text>().text = player.getNike();
        tra.FindChild("scroe").gameObject.SetActive(true);
        tra.FindChild("scroe").GetComponent<Text>().text = player.score + "";
        tra.FindChild("Image1").gameObject.SetActive(true);
        tra.FindChild("Imagebg").gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Puts the dialog layer into the same idle state the bid buttons leave behind: button set 0
    /// and clock 4. It also sets prompt slot 3 to Null.
    /// </summary>
    public void initShow()
    {
        UI_DialogManage.setButtonShow(0, 0);
        UI_DialogManage.setShowClock(4);
        UI_DialogManage.setPrompt(3, PlayGamePrompt.Null);
    }

    //发牌
    public void startGame(byte[] cardid, bool isStart)
    {
        // The data manager stores the received card ids first; both display paths read
        // cardsObtained from it.
        m_dataManage.startGame(cardid);

        #region [修改说明:开始游戏发牌]

        if (isStart)
        {
            // Animated deal. With 16 cards it takes about 0.03 + 16 × 0.08 = 1.31 seconds.
            StartCoroutine(sendCard(0.03f, 0.08f));
        }
        else
        {
            // Non-animated path: the whole hand is laid out in one call.
            NoStartSendCard(cardid.Length);
        }

        #endregion

    }
    #region [修改说明:this is stepplaygame 发牌]
    /// <summary>
    /// Step-mode setup. The two opponents' hands are looked up in the static card1 and card2 tables
    /// by their obtained indices and shown face up in view slots 1 and 2. The lists are appended
    /// to, not cleared, by this method.
    /// </summary>
    public void StepGame_SetOthersCard(byte[] card1id, byte[] card2id)
    {
        m_dataManage.startGame1(card1id);
        m_dataManage.startGame2(card2id);
        for (int i = 0; i < m_dataManage.cardsObtained1.Length; i++)
        {
            m_dataManage.playerList1.Add(PlayCardDataManage.card1[m_dataManage.cardsObtained1[i]]);
        }
        UI_DialogManage.SetOthersCardShow(1, m_dataManage.playerList1);

        for (int i = 0; i < m_dataManage.cardsObtained2.Length; i++)
        {
            m_dataManage.playerList2.Add(PlayCardDataManage.card2[m_dataManage.cardsObtained2[i]]);
        }
        UI_DialogManage.SetOthersCardShow(2, m_dataManage.playerList2);
    }
    #endregion

    #region [添加修改]开始游戏发牌
    /// <summary>
    /// Lays out the whole hand at once. Hand objects come from the static PlayCardDataManage.card
    /// table and are reused between deals. Each card's click count, clicked, up and laizi flags are
    /// therefore reset before it is shown, so state from an earlier round does not carry over.
    /// </summary>
    void NoStartSendCard(int cardNum)
    {

        m_dataManage.playerList.Clear();
        m_dataManage.putCards.Clear();
        UI_DialogManage.SetSelfCardPos((short)cardNum);
        for (int i = 0; i < m_dataManage.cardsObtained.Length; i++)
        {
            //生成卡牌
            PlayCardDataManage.card[m_dataManage.cardsObtained[i]].rear = false;
            Debug.Log(i + "  " + PlayCardDataManage.card[m_dataManage.cardsObtained[i]]);
            m_dataManage.playerList.Add(PlayCardDataManage.card[m_dataManage.cardsObtained[i]]);
            //初始化清除status标志位
            m_dataManage.playerList[i].setOnclikCount(0);
            m_dataManage.playerList[i].clicked = false;
            m_dataManage.playerList[i].up = false;
            m_dataManage.playerList[i].setIsLaizi(false);
            UI_DialogManage.SetSelfCardShow(i, m_dataManage.playerList[i]);
        }
        // Positions are computed once, after every card is in playerList.
        m_dataManage.rePosition(1, cardNum);
    }
    #endregion

    #region [添加修改]
    /// <summary>
    /// 发牌
    /// </summary>
    /// <param name="startDelay"></param>
    /// <param name="cardDelay"></param>
    /// <returns></returns>
	IEnumerator sendCard(float startDelay, float cardDelay)
    {
        #region [添加修改]修改牌布局
        // A short wait before the deal sound and the first card. The coroutine then adds one card
        // per cardDelay.
        yield return new WaitForSeconds(startDelay);
        #endregion
        AudioManage.Getsinle().SetAudio((int)AudioStruct.发牌, 5);

        #region [添加修改]修改牌布局
        m_dataManage.playerList.Clear();
        m_dataManage.putCards.Clear();
        // The layout is always sized for 16 cards here, unlike NoStartSendCard, which sizes it
        // from the actual count.
        UI_DialogManage.SetSelfCardPos(16);

        #endregion

        // Each step adds one own card and sets both opponents' counters to i + 1, so all three
        // hands grow together. For example, after the third step each opponent shows 3. rePosition
        // runs every step so the fan stays laid out during the animation.
        for (int i = 0; i < m_dataManage.cardsObtained.Length; i++)
        {
            // An exception on one card is written to the debug file and the loop moves on. The
            // wait after it still runs, so the deal timing is kept.
            try
            {

                #region [添加修改]对牌按顺序排列

                //生成卡牌
                PlayCardDataManage.card[m_dataManage.cardsObtained[i]].rear = false;
                m_dataManage.playerList.Add(PlayCardDataManage.card[m_dataManage.cardsObtained[i]]);
                //初始化清除status标志位
                m_dataManage.playerList[i].setOnclikCount(0);
                m_dataManage.playerList[i].clicked = false;
                m_dataManage.playerList[i].up = false;
                m_dataManage.playerList[i].setIsLaizi(false);
                //变动牌位置
                m_dataManage.secondPosSize = i + 1;
                m_dataManage.thirdPosSize = i + 1;
                m_dataManage.rePosition(1, 1);

                UI_DialogManage.SetSelfCardShow(i, m_dataManage.playerList[i]);
                UI_DialogManage.SetOtherCardNum(m_dataManage.secondPosSize, m_dataManage.thirdPosSize);

                #endregion
            }
            catch (Exception e)
            {
                ///添加说明:发牌空指针
                FileIO.Debug_Write("sendCard Err1:" + e.ToString());

            }
            yield return new WaitForSeconds(cardDelay);

        }

    }
    /// <summary>
    /// True from the moment a result screenshot is taken until the share result arrives or Update
    /// reaches shareTime. While true, another share and Button_GameAllOver_Quit are ignored.
    /// </summary>
    bool ShareIng = false;
    /// <summary>
    /// A realtimeSinceStartup deadline, set 6.5 seconds after the capture. When Update passes it,
    /// polling stops.
    /// </summary>
    float shareTime = 0.0f;
    #endregion

    /// <summary>
    /// The array index is a server seat position and each value is a bidding state code. For every
    /// seat, the code chooses the buttons, clock and prompt, and the position picks the own, right
    /// or left variant. Codes above 6, and indices matching none of the three positions, change
    /// nothing.
    /// </summary>
    public void refreshButton(byte[] stateArray)//刷新玩家状态 叫地主(抢地主)
    {
        for (int i = 0; i < stateArray.Length; i++)
        {
            LogUtils.debug("refreshButton---" + stateArray[i]);
            LogUtils.debug("refreshButton", "@@@-----" + stateArray[i] + "-----myView.myPos=" + m_dataManage.myPos
                + "-----myView.secondPos=" + m_dataManage.secondPos + "-----myView.thirdPos=" + m_dataManage.thirdPos);
            switch (stateArray[i])
            {
                // Code 0, the calling phase begins: the own seat gets the call buttons (set 1) and
                // clock 0, while other seats hide the buttons and start the clock on their own
                // slot (1 or 2).
                case 0://开始叫地主阶段
                    if (i == m_dataManage.myPos)
                    {
                        UI_DialogManage.setShowClock(0);
                        UI_DialogManage.setButtonShow(1, 0);
                        LogUtils.debug("refreshButton", "@@@首先自己开始叫地主ing");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setShowClock(1);
                        LogUtils.debug("refreshButton", "@@@首先secondPos开始叫地主ing");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setShowClock(2);
                        LogUtils.debug("refreshButton", "@@@首先thirdPos开始叫地主ing");
                    }
                    break;

                // Code 1, the grabbing phase: the own seat gets button set 11 with clock 0 and
                // prompt 5; the right and left seats use clocks 1 and 2 with prompts 6 and 7.
                case 1://开始抢地主阶段
                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===1-抢地主ing" + 1);
                        UI_DialogManage.setButtonShow(11, 0);
                        UI_DialogManage.setShowClock(0);
                        UI_DialogManage.setPrompt(5, PlayGamePrompt.Null);
                        LogUtils.debug("refreshButton", "@@@首先自己开始抢地主ing");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===在等待叫地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setShowClock(1);
                        UI_DialogManage.setPrompt(6, PlayGamePrompt.Null);
                        LogUtils.debug("refreshButton", "@@@首先secondPos开始抢地主ing");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===展示倒计时在等待叫地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setShowClock(2);
                        UI_DialogManage.setPrompt(7, PlayGamePrompt.Null);
                        LogUtils.debug("refreshButton", "@@@首先thirdPos开始抢地主ing");
                    }
                    break;

                // Code 2: the three-entry array marks the seat concerned with 0 and the others
                // with 2, in self, right, left order. For example, { 2, 0, 2 } is the right seat.
                case 2://还没轮 表示不是首次

                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===还没轮" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setPrompt(4, PlayGamePrompt.Bujiao, new int[] { 0, 2, 2 });
                        LogUtils.debug("refreshButton", "@@@自己还没轮 ");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setPrompt(4, PlayGamePrompt.Bujiao, new int[] { 2, 0, 2 });
                        LogUtils.debug("refreshButton", "@@@secondPos还没轮 ");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setPrompt(4, PlayGamePrompt.Bujiao, new int[] { 2, 2, 0 });
                        LogUtils.debug("refreshButton", "@@@thirdPos还没轮 ");
                    }
                    break;

                // Codes 3 to 6 only post a fixed prompt (no call, no grab, call, grab) on slot 0,
                // 1 or 2. The own seat's buttons are hidden as well.
                case 3://不叫地主
                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===不叫地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setPrompt(0, PlayGamePrompt.Bujiao);
                        LogUtils.debug("refreshButton", "@@@自己不叫地主");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setPrompt(1, PlayGamePrompt.Bujiao);
                        LogUtils.debug("refreshButton", "@@@secondPos不叫地主");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setPrompt(2, PlayGamePrompt.Bujiao);
                        LogUtils.debug("refreshButton", "@@@thirdPos不叫地主");
                    }
                    break;

                case 4://不抢地主
                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===不抢地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setPrompt(0, PlayGamePrompt.Buqiang);
                        LogUtils.debug("refreshButton", "@@@自己不抢地主了");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setPrompt(1, PlayGamePrompt.Buqiang);
                        LogUtils.debug("refreshButton", "@@@secondPos不抢地主了");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setPrompt(2, PlayGamePrompt.Buqiang);
                        LogUtils.debug("refreshButton", "@@@thirdPos不抢地主了");
                    }
                    break;

                case 5://叫地主
                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===叫地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setPrompt(0, PlayGamePrompt.Jiaodizhu);
                        LogUtils.debug("refreshButton", "@@@自己叫地主");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setPrompt(1, PlayGamePrompt.Jiaodizhu);
                        LogUtils.debug("refreshButton", "@@@secondPos叫地主");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setPrompt(2, PlayGamePrompt.Jiaodizhu);
                        LogUtils.debug("refreshButton", "@@@thirdPos叫地主");
                    }
                    break;

                case 6://抢地主

                    if (i == m_dataManage.myPos)
                    {
                        LogUtils.debug("setButtonShow", "refreshButton===6-抢地主" + 1);
                        UI_DialogManage.setButtonShow(0, 0);
                        UI_DialogManage.setPrompt(0, PlayGamePrompt.Qiangdizhu);
                        LogUtils.debug("refreshButton", "@@@自己抢地主");
                    }
                    else if (i == m_dataManage.secondPos)
                    {
                        UI_DialogManage.setPrompt(1, PlayGamePrompt.Qiangdizhu);
                        LogUtils.debug("refreshButton", "@@@secondPos抢地主");
                    }
                    else if (i == m_dataManage.thirdPos)
                    {
                        UI_DialogManage.setPrompt(2, PlayGamePrompt.Qiangdizhu);
                        LogUtils.debug("refreshButton", "@@@@thirdPos抢地主");
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// ret follows the same codes the bid buttons send: 0 no call, 1 call, 2 no grab, 3 grab. Each
    /// call or grab adds 1 to MSystem.Ratet. For example, one call followed by two grabs raises it
    /// by 3.
    /// </summary>
    public void GetQiangDizhu(byte retPos, byte ret)//这是一个广播，做具体操作
    {
        #region [添加修改] 性别
        // Defaults to 1, the male voice, when payersArray has no entry for retPos and the lookup
        // throws.
        int sex = 1;
        try
        {
            sex = payersArray[retPos].getSex();

        }
        catch (Exception e)
        {
            sex = 1;
        }
        #endregion

        if (ret == 0)//叫地主，不叫地主
        {
            #region [添加修改]音效
            if (sex == 1)
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.不叫, 5);//门口

            }
            else
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.不叫_女, 5);//女门口

            }
            #endregion

            // Converted only after the sex lookup, because payersArray is keyed by server
            // position. The prompt needs the local slot.
            retPos = Common.GetLocalPos(retPos);
            UI_DialogManage.setPrompt(retPos, PlayGamePrompt.Bujiao);

        }
        else if (ret == 1)
        {
            MSystem.Ratet += 1;
            #region [修改添加]音效
            if (sex == 1)
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.叫地主, 5);//叫地主
            }
            else
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.叫地主_女, 5);//叫地主
            }
            AudioManage.Getsinle().SetAudio((int)AudioStruct.出牌, 5);

            #endregion

            retPos = Common.GetLocalPos(retPos);

            UI_DialogManage.setPrompt(retPos, PlayGamePrompt.Jiaodizhu);
        }
        else if (ret == 2)
        {
            #region [添加修改]不抢
            if (sex == 1)
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.不抢, 5);//不抢地主
            }
            else
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.不抢_女, 5);//不抢地主
            }
            #endregion

            retPos = Common.GetLocalPos(retPos);
            UI_DialogManage.setPrompt(retPos, PlayGamePrompt.Buqiang);


        }
        else if (ret == 3)
        {
            MSystem.Ratet += 1;
            #region [修改说明]增加音效
            if (sex == 1)
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.抢地主, 5);//抢地主
            }
            else
            {
                AudioManage.Getsinle().SetAudio((int)AudioStruct.抢地主_女, 5);//抢地主
            }
            AudioManage.Getsinle().SetAudio((int)AudioStruct.出牌, 5);
            #endregion
            retPos = Common.GetLocalPos(retPos);

            UI_DialogManage.setPrompt(retPos, PlayGamePrompt.Qiangdizhu);

        }
    }


    /// <summary>
    /// Broadcast entry point that does nothing; Player_SingleCard2 shows the landlord badge
    /// instead.
    /// </summary>
    public void Player_SingleCard(byte pos)//这是一个广播，做具体操作
    {
	}

    /// <summary>
    /// 新接口
    /// </summary>
    /// <param name="pos"></param>
    public void Player_SingleCard2(byte pos)
    {
        // Compares a server position with the three stored positions and turns on the landlord
        // badge over that seat. UnableDizhuImg turns all three off again, for example on restart.
        if (pos == m_dataManage.myPos)
        {
            my_tra.FindChild("Players/self/head/dizhu").gameObject.SetActive(true);
        }
        else if (pos == m_dataManage.secondPos)
        {
            my_tra.FindChild("Players/right/head/dizhu").gameObject.SetActive(true);
        }
        else if (pos == m_dataManage.thirdPos)
        {
            my_tra.FindChild("Players/left/head/dizhu").gameObject.SetActive(true);
        }

    }

    public void UnableDizhuImg()
    {
        my_tra.FindChild("Players/self/head/dizhu").gameObject.SetActive(false);
        my_tra.FindChild("Players/right/head/dizhu").gameObject.SetActive(false);
        my_tra.FindChild("Players/left/head/dizhu").gameObject.SetActive(false);
    }


    #region [添加修改]更行人物头像
    public void updateUserIcon()
    {
		


	}
    #endregion
    #region [修改说明:LandLord增加卡牌方式]
    /// <summary>
    /// card1 equal to 1000 hides the landlord cards. Otherwise the image is set, but the panel is
    /// shown only when laiziCard is neither 100 nor 0.
    /// </summary>
    public void updateLandlordCards(int card1, int  card2, int card3, int laiziCard)
    {
        if (card1 == 1000)
        {
            UI_DialogManage.SetLandLordShow(false);
        }
        else
        {
            UI_DialogManage.SetLandlordCardImage(card1, card2, card3);
            if (laiziCard != 100 && laiziCard !=0)
            {
                UI_DialogManage.SetLandLordShow(true);
            }
        }
    }
    #endregion

    /// <summary>
    /// The network manager is pumped first, so messages handled this frame are processed before the
    /// heartbeat checks below.
    /// </summary>
    void Update()
    {
        MyGameConnect.ClientNetMgr.GetSingle().Update();

        #region 【修改说明:开始发送接受心跳处理】
        // The Y key forces the same steps as an automatic reconnect: enter reconnect mode,
        // reconnect, rejoin the room, and push the heartbeat clock back 25 seconds.
        if (UnityEngine.Input.GetKeyDown(KeyCode.Y))
        {
            UI_Message.GetSingle().SetConnectMsg("正在重连");

            MSystem.SetReconnect();
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);

            MyGameConnect.ClientNetMgr.GetSingle().reConnectServer();
            ClientSendDataMgr.GetSingle().GetMain().JionRoom();
            reseiveHeatTime = System.DateTime.Now.AddSeconds(-25);
            ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
        }



        // While reconnecting, the code waits at least 3 seconds after MSystem.ReconnectTime, then
        // retries only when 30 seconds have passed since reseiveHeatTime. Each retry sets that
        // time to Now minus 25, so retries repeat about every 5 seconds. For example, a retry at t
        // = 100 stores 75, and the next retry becomes possible after t = 105.
        if (MSystem.Reconnecting)
        {
            if (System.DateTime.Now > MSystem.ReconnectTime.AddSeconds(3))
            {
                if (System.DateTime.Now > reseiveHeatTime.AddSeconds(30))
                {
                    UI_Message.GetSingle().SetConnectMsg("正在重连");
                    MyGameConnect.ClientNetMgr.GetSingle().reConnectServer();
                    ClientSendDataMgr.GetSingle().GetMain().JionRoom();
                    reseiveHeatTime = System.DateTime.Now.AddSeconds(-25);
                    ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
                }
            }
        }
        else
        {
            // Normal mode sends a heartbeat once Time.time passes MSystem.heatTime. If
            // reseiveHeatTime is more than 30 seconds old, it shows the reconnect message and
            // switches to reconnect mode.
            if (Time.time > MSystem.heatTime)
            {
                ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
            }
            if (System.DateTime.Now > reseiveHeatTime.AddSeconds(30))
            {
                UI_Message.GetSingle().SetConnectMsg("正在重连");
                MSystem.SetReconnect();
                ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
            }

        }
        #endregion

        #region [修改说明:手机监听]
        //this is be used for stepPlayGame
        if (isMask && !StepPlayGame.isStepPlayGame)
        {
            // Touch and drag handling for the hand runs only when the mask flag is set outside
            // step mode.
            m_input.InputLisen();
        }
        #endregion

        #region [修改说明] 播放聊天动画

        // Each local slot's bubble goes through two timed phases. isTalkAni lasts 0.25 seconds,
        // then isTalkAniEnd runs with the timer reset to 0 until it passes 3 seconds, at which
        // point the bubble is hidden. A bubble is therefore shown for about 3.25 seconds in total.
        for (int i = 0; i < 3; i++)
        {
            if (isTalkAni[i])
            {
                talkAniTempTime[i] += Time.deltaTime;
                if (talkAniTempTime[i] > 0.25f)
                {
                    isTalkAni[i] = false;
                    isTalkAniEnd[i] = true;
                    talkAniTempTime[i] = 0;
                    UnityEngine.Debug.Log("!!!!!!!!!!结束播放动画" + Time.time);

                }
            }
            if (isTalkAniEnd[i])
            {
                talkAniTempTime[i] += Time.deltaTime;
                if (talkAni[i].childCount == 1)
                {
                    Color color = talkAni[i].GetChild(0).GetComponent<Text>().color;
                    talkAni[i].GetChild(0).GetComponent<Text>().color = color;
                }
                if (talkAniTempTime[i] > 3.0f)
                {
                    isTalkAniEnd[i] = isTalkAni[i] = false;
                    talkAniTempTime[i] = 0;

                    // Alpha is set back to 1 before hiding, so the next message shown in this
                    // bubble starts opaque.
                    if (talkAni[i].childCount == 1)
                    {
                        Color color = talkAni[i].GetChild(0).GetComponent<Text>().color;
                        color.a = 1;
                        talkAni[i].GetChild(0).GetComponent<Text>().color = color;
                    }
                    talkAni[i].gameObject.SetActive(false);
                    // Clearing the slot lets SetTalkAni store the next bubble for this seat.
                    talkAni[i] = null;
                }
            }
        }
        #endregion


        // Share timeout: once shareTime passes, polling for the screenshot stops and sharing is
        // allowed again, even if no result came back.
        if (ShareIng)
        {
            if (Time.realtimeSinceStartup > shareTime)
            {
                ShareIng = false;
                CancelInvoke("CheckImgExist");

            }
        }


    }

	//叫地主，不叫地主 方法区域
	public void Button_Jiaodizhu()
    {
        // The own buttons and clock are hidden at once. Code 1 (call) is sent, and the server's
        // reply redraws the prompts through GetQiangDizhu or refreshButton.
        UI_DialogManage.setShowClock(4);
        UI_DialogManage.setButtonShow(0, 0);

        ClientSendDataMgr.GetSingle().GetPlayCard().SendDizhuInfo(new byte[] { 1 });
    }

    public void Button_Bujiao()
    {
        UI_DialogManage.setButtonShow(0, 0);
        UI_DialogManage.setShowClock(4);

        // Code 0, no call.
        ClientSendDataMgr.GetSingle().GetPlayCard().SendDizhuInfo(new byte[] { 0 });
    }

    public void Button_Qiangdizhu()
    {
        UI_DialogManage.setButtonShow(0, 0);
        UI_DialogManage.setShowClock(4);
        // Code 3, grab.
        ClientSendDataMgr.GetSingle().GetPlayCard().SendDizhuInfo(new byte[] { 3 });
    }


    public void Button_Buqiang()
    {
        UI_DialogManage.setButtonShow(0, 0);
        UI_DialogManage.setShowClock(4);

        // Code 2, no grab.
        ClientSendDataMgr.GetSingle().GetPlayCard().SendDizhuInfo(new byte[] { 2 });
    }



    public void Button_Buchu()
    {
        // Sends a pass and changes nothing locally.
        ClientSendDataMgr.GetSingle().GetPlayCard().SendNoCard();

    }

    public void Button_Chongxuan()
    {
        #region [修改说明] 重悬音效
        AudioManage.Getsinle().SetButtonClick();

        Chongxuan();
        #endregion
    }

    /// <summary>
    /// Calls SetSelected on every card whose up flag is set, then empties putCards so no card stays
    /// queued for play.
    /// </summary>
    public void Chongxuan()
    {
        for (int i = 0; i < m_dataManage.playerList.Count; i++)
        {
            if (m_dataManage.playerList[i].up)
            {
                m_dataManage.playerList[i].SetSelected();
            }
        }
        m_dataManage.putCards.Clear();
    }

    #region [修改说明:提示的位置]

    public void Button_Tishi()
    {
        #region [修改说明] 提示音效

        AudioManage.Getsinle().SetButtonClick();

        #endregion

        // The current selection is cleared first, so the hint's cards are not added to a manual
        // selection.
        Chongxuan();

        UpTiShi();
    }


    /// <summary>
    /// Does nothing when no hints exist. For each value in the current hint (last first),
    /// SetSelected is called on every hand card whose count equals that value. SetPutCard then
    /// rebuilds the play list. HelpIndex must be in range on entry. For example, with 3 hints and
    /// HelpIndex 0, the first hint is applied and HelpIndex becomes 2.
    /// </summary>
    public void UpTiShi()
    {
        if (helpCard == null || helpCard.Count == 0)
        {
            return;
        }
        Debug.Log(HelpIndex + "  " + helpCard.Count);

        for (int i = helpCard[HelpIndex].arrCard.Count - 1; i >= 0; i--)
        {
            for (int j = m_dataManage.playerList.Count - 1; j >= 0; j--)
            {
                if (m_dataManage.playerList[j].count == helpCard[HelpIndex].arrCard[i])
                {
                    m_dataManage.playerList[j].SetSelected();
                }
            }
        }

        m_dataManage.SetPutCard();

        HelpIndex--;

        if (HelpIndex < 0)
        {
            HelpIndex = helpCard.Count - 1;
        }
    }
    #endregion

    /// <summary>
    /// Plays the card sound and sends the play request. No local change is made to the hand here.
    /// </summary>
    public void Button_Chupai()
    {
        AudioManage.Getsinle().SetAudio((int)AudioStruct.打牌, 5);
        ClientSendDataMgr.GetSingle().GetPlayCard().SendCard();

    }

    #region [添加修改]
    /// <summary>
    /// Shows the "yaobuqi" overlay for 1 second, then sends a pass and hides the overlay.
    /// </summary>
    public void Button_Yaobuqi()
    {
        my_tra.FindChild("PlayButton/yaobuqi").gameObject.SetActive(true);
        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(1, () =>
        {
            ClientSendDataMgr.GetSingle().GetPlayCard().SendNoCard();
            my_tra.FindChild("PlayButton/yaobuqi/").gameObject.SetActive(false);
        });

    }


    #endregion

    #region [修改大厅界面]
    /// <summary>
    /// Positions are reset before addPlayers, because addPlayers redraws seats by comparing against
    /// those positions. The badges and result dialog are then cleared, and the restart request is
    /// sent last.
    /// </summary>
    public void Button_Over_Restart()
    {
        AudioManage.Getsinle().SetButtonClick();

        //重置玩家位置
        m_dataManage.ReSetCompletePos();
        addPlayers();

        //关闭玩家头像标志
        UnableDizhuImg();

        //关闭结算界面
        UI_DialogManage.SetRestart();

        //发送当前游戏重启请求消息
        ClientSendDataMgr.GetSingle().GetPlayCard().ReStartGame();
    }
    #endregion
    #region [修改大厅界面]
    public void Button_Over_Quit()
    {

        // In step mode the Main scene is loaded directly. Otherwise only a quit request is sent to
        // the server.
        if (StepPlayGame.isStepPlayGame)
        {

        Application.LoadLevel("Main");

        }
        else
        {
        ClientSendDataMgr.GetSingle().GetPlayCard().QuitGame();

        }

    }
    #endregion

    #region [修改大厅界面]
    public void Button_Top_Back()
    {
        #region [修改说明:退出游戏]
        AudioManage.Getsinle().SetButtonClick();

        // true opens the quit dialog; Button_Top_Back_Esc closes it with false.
        UI_DialogManage.Quit_PlayGame(true);
        #endregion

    }
    #endregion

    #region [修改说明:退出游戏]
    public void Button_Top_Back_Esc()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.Quit_PlayGame(false);
    }
    #endregion

    public void Button_StepQuit_Open()
    {
        AudioManage.Getsinle().SetButtonClick();
        // Opens the step-mode quit dialog; Button_StepQuit_Esc closes it.
        UI_DialogManage.Quit_PlayGame_StepPlay(true);
    }

    public void Button_StepQuit_Esc()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.Quit_PlayGame_StepPlay(false);
    }

    #region [修改说明:托管]
    public void Button_Top_Tuoguan()
    {
        AudioManage.Getsinle().SetButtonClick();
        // Sends the trusteeship request. Any UI change happens elsewhere.
        ClientSendDataMgr.GetSingle().GetPlayCard().SetTuoguan();
    }
    #endregion
    #region [修改说明:设置界面按钮]
    public void Button_Top_Setting()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.SetSettingEnable(true);
    }
    #endregion
    #region [修改说明:功能需求-10---10]

    public void Button_Top_Talk()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.SetTalkEnable(true);
    }

    public void Talk_Close()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.SetTalkEnable(false);
    }
    #endregion

    #region [修改说明:功能需求-10---10]
    public void Setting_SetVolume1(Slider slider)
    {
        // Both sliders forward their 0–1 value to AudioManage.
        AudioManage.Getsinle().SetVolume1(slider.value);
    }

    public void Setting_SetVolume2(Slider slider)
    {
        AudioManage.Getsinle().SetVolume2(slider.value);
    }

    /// <summary>
    /// The toggle state is saved before the background track is switched: track 2 when on, 0 when
    /// off.
    /// </summary>
    public void Setting_audio1(Toggle enable)
    {
        AudioManage.isShortcut1 = enable.isOn;
        FileIO.SaveVolume();
        if (enable.isOn)
        {
            AudioManage.Getsinle().SetBackGroundAudio(2);
        }
        else
        {
            AudioManage.Getsinle().SetBackGroundAudio(0);
        }

    }
    public void Setting_audio2(Toggle enable)
    {
        AudioManage.isShortcut2 = enable.isOn;
        FileIO.SaveVolume();
    }


    public void Setting_Close()
    {
        UI_DialogManage.SetSettingEnable(false);
    }
    #endregion
    #region [修改说明功能需求-10---10]
    int tempTalkIndex = 0;
    /// <summary>
    /// Switches the chat panel between tab 0 (phrases) and tab 1 (faces), setting both tab sprites
    /// and both panels. tempTalkIndex starts at 0, so tab 0 is assumed to be showing at first, and
    /// a repeat press on the current tab does nothing.
    /// </summary>
    public void Talk_Index(int index)
    {
        if (tempTalkIndex == index)
        {
            return;
        }

        my_tra.FindChild("ChatInterface/Upbg/LeftBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(index == 0);
        my_tra.FindChild("ChatInterface/Upbg/righttBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(index == 1);

        my_tra.FindChild("ChatInterface/talk").gameObject.SetActive(index == 0);
        my_tra.FindChild("ChatInterface/face").gameObject.SetActive(index == 1);
        tempTalkIndex = index;

    }

    /// <summary>
    /// Type 1 sends a preset phrase by its index; the panel is closed right after sending.
    /// </summary>
    public void Talk_Str(int index)
    {
        //发送1+str的对话给服务器
        ClientSendDataMgr.GetSingle().GetPlayCard().SendTalk(1, index);

        my_tra.FindChild("ChatInterface").gameObject.SetActive(false);

    }

    public void Talk_SendText(InputField input)
    {
        //发送2+str的对话给服务器
        ClientSendDataMgr.GetSingle().GetPlayCard().SendTalk(2, 1, string.Empty, input.text.Trim());

        input.text = string.Empty;

        my_tra.FindChild("ChatInterface").gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the voice clip id + 1, picking the voice from the sender's sex. This lookup must use
    /// the server position, so it comes before pos is converted to a local slot.
    /// </summary>
    public void TalkTo_CommonStr(string str, int id, int pos)
    {
        AudioManage.Getsinle().SetTalkAudio(id + 1, payersArray[pos].getSex()==1, 5);
        pos = Common.GetLocalPos(pos);
        float x = str.Length * 43 + 10;

        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str/text").GetComponent<Text>().text = str;
        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str").gameObject.SetActive(true);

        SetTalkAni(my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str"), pos);
    }

    /// <summary>
    /// Shows face sprite id in the sender's local slot and starts the same bubble timer as the text
    /// messages.
    /// </summary>
    public void TalkTo_Face(int id, int pos)
    {
        pos = Common.GetLocalPos(pos);

            my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("face").GetComponent<Image>().sprite = LoadRes.GetFace(id);

        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("face").gameObject.SetActive(true);
        SetTalkAni(my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("face"),pos);

    }

    public void TalkTo_NomalStr(string str, int pos)
    {
        pos = Common.GetLocalPos(pos);
        float x = str.Length * 43 + 10;

        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str/text").GetComponent<Text>().text = str;
        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str").gameObject.SetActive(true);
        SetTalkAni(my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("str"), pos);
    }

    /// <summary>
    /// Shows the voice icon on the sender's slot for len seconds. The local slot is captured in the
    /// callback.
    /// </summary>
    public void Talk_Audio(int pos, float len)
    {
        pos = Common.GetLocalPos(pos);
        my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("record").gameObject.SetActive(true);

        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(len, () =>
        {
            my_tra.FindChild("PlayerTalk").GetChild(pos).FindChild("record").gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// All four arrays are indexed by local view slot 0 to 2 and used only by SetTalkAni and
    /// Update.
    /// </summary>
    bool[] isTalkAni = new bool[3];
    bool[] isTalkAniEnd = new bool[3];
    float[] talkAniTempTime = new float[3];
    Transform[] talkAni = new Transform[3];

    /// <summary>
    /// Starting a bubble on a slot replaces that slot's stored transform and restarts its timer
    /// from 0 in the first phase.
    /// </summary>
    void SetTalkAni(Transform talk,int pos)
    {
        UnityEngine.Debug.Log("!!!!!!!!!!!!开始播放动画" + talk.name + Time.time);
        talk.gameObject.SetActive(true);
        isTalkAni[pos] = true;
        isTalkAniEnd[pos] = false;
        talkAni[pos] = talk;
        talkAniTempTime[pos] = 0;
    }

    List<string> talkRecord = new List<string>();

    void AddStrRecord(string str)
    {
        talkRecord.Add(str);
        if (talkRecord.Count == 1)
        {
            my_tra.FindChild("ChatInterface/Record/Scroll View/Viewport/Content/Text").GetComponent<Text>().text = str;
        }
        else
        {
            float height = 90 * talkRecord.Count;
            RectTransform rect = my_tra.FindChild("ChatInterface/Record/Scroll View/Viewport/Content").GetComponent<RectTransform>();

            GameObject line = GameObject.Instantiate<GameObject>(my_tra.FindChild("ChatInterface/Record/Scroll View/Viewport/Content/Text").gameObject);
            line.transform.SetParent(my_tra.FindChild("ChatInterface/Record/Scroll View/Viewport/Content"));
            line.transform.localScale = Vector3.one;

            line.GetComponent<Text>().text = str;


            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
            float firstH = height * 0.5f - 45;
            for (int i = 0; i < talkRecord.Count; i++)
            {
                my_tra.FindChild("ChatInterface/Record/Scroll View/Viewport/Content").GetChild(i).GetComponent<RectTransform>().anchoredPosition
                    = new Vector2(-5, firstH);

                firstH -= 90;
            }

        }
    }
    #endregion
    #region [修改说明 功能需求 10--9]
    public void Button_checkVido()
    { }
    #endregion
    #region [修改说明:10--15]
    /// <summary>
    /// Ignored in step mode. Otherwise it opens the info popup for local slot 0, 1 or 2 together
    /// with the shared HeadInfo backdrop.
    /// </summary>
    public void Button_ClickHead(int pos)
    {

        if (StepPlayGame.isStepPlayGame)
        {
            return;
        }
        if (pos == 0)
        {
            my_tra.FindChild("Players/self/Info").gameObject.SetActive(true);
        }
        else if (pos == 1)
        {
            my_tra.FindChild("Players/right/Info").gameObject.SetActive(true);
        }
        else if (pos == 2)
        {
            my_tra.FindChild("Players/left/Info").gameObject.SetActive(true); 
        }
        my_tra.FindChild("Players/HeadInfo").gameObject.SetActive(true);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// Closes all three info popups and the backdrop, whichever one was open.
    /// </summary>
    public void Button_CloseHead()
    {
        my_tra.FindChild("Players/self/Info").gameObject.SetActive(false);
        my_tra.FindChild("Players/right/Info").gameObject.SetActive(false);
        my_tra.FindChild("Players/left/Info").gameObject.SetActive(false);
        my_tra.FindChild("Players/HeadInfo").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// The coroutine waits 2.5 seconds before the result dialog opens.
    /// </summary>
    public void SetGameOver(bool winRet, int[] cardNum, int[] bomb, int[] golds)
    {
        StartCoroutine(OpenGameOver(winRet, cardNum, bomb, golds));
    }

    IEnumerator OpenGameOver(bool winRet, int[] cardNum, int[] bomb, int[] golds)
    {
        yield return new WaitForSeconds(2.5f);
        UI_DialogManage.SetGameOver(winRet, cardNum, bomb, golds);
    }
    #endregion

    #region [修改说明10-15]界面都在play里面

    /// <summary>
    /// Shares the DeleGame_Creater dialog with Button_DeleGame_Creater, changing only its text. The
    /// OK button sends DeleGame in both cases.
    /// </summary>
    public void Button_DeleGame_Gaming()
    {
        AudioManage.Getsinle().SetButtonClick();

        my_tra.FindChild("DeleGame_Creater/Text (1)").GetComponent<Text>().text = "确定要申请解散房间吗？";
        my_tra.FindChild("DeleGame_Creater").gameObject.SetActive(true);
    }

    #endregion
    #region [修改说明 关闭房间并扣除分数]
    public void Button_DeleGame_Creater()
    {
        AudioManage.Getsinle().SetButtonClick();

        my_tra.FindChild("DeleGame_Creater/Text (1)").GetComponent<Text>().text = "游戏未开始解散房间不会扣除房卡";
        my_tra.FindChild("DeleGame_Creater").gameObject.SetActive(true);
    }

    /// <summary>
    /// The static room state is reset before loading Main, so the next table scene starts without
    /// old players or flags.
    /// </summary>
    public void Button_DeleGame_NoCreate()
    {
        MSystem.HaveDesk = false;

        playGame = false;
        playCard = false;
        payersArray.Clear();
        Application.LoadLevel("Main");
    }

    public void Button_DeleGame_Creater_OK()
    {
        my_tra.FindChild("DeleGame_Creater").gameObject.SetActive(false);

        ClientSendDataMgr.GetSingle().GetPlayCard().DeleGame();
    }

    public void Button_DeleGame_Creater_ESc()
    {
        my_tra.FindChild("DeleGame_Creater").gameObject.SetActive(false);
    }
    #endregion

    #region [修改说明 申请解散房间]
    public void Button_DeleGame_Gaming_Result_Suc()
    {
        my_tra.FindChild("DeleGame_Gaming_result").gameObject.SetActive(false);

        // When GameCurNum is 1, the approved dismissal leaves straight for Main with the statics
        // reset. Otherwise the GameAllOver summary is shown first.
        if (UI_DialogManage.GameCurNum == 1)
        {
            MSystem.HaveDesk = false;
            playGame = false;
            playCard = false;
            payersArray.Clear();
            Application.LoadLevel("Main");
        }
        else
        {

            my_tra.FindChild("GameAllOver").gameObject.SetActive(true);
        }
    }

    public void Button_DeleGame_Gaming_Result_Fail()
    {
        my_tra.FindChild("DeleGame_Gaming_result").gameObject.SetActive(false);
    }

    public void Button_GameAllOver_Quit()
    {
        // Leaving is blocked while a screenshot share is in progress.
        if (ShareIng)
            return;
        #region [修改大厅界面]
        Application.LoadLevel("Main");

        #endregion
    }
    /// <summary>
    /// Stores a downloaded head for the player at server position pos, in the slot's Image, in
    /// HeadSpriteViewArray and in Players.headSprite. The cached entry keeps addPlayers from
    /// putting the default head back. The loop stops at the first matching player.
    /// </summary>
    public void SetPlayerImage(Sprite spri, int pos)
    {
        foreach (KeyValuePair<int, Players> player in payersArray)
        {
            Players tempPlayer = player.Value;
            LogUtils.debug(tempPlayer.getPos() + "  " + m_dataManage.myPos + "  " + m_dataManage.secondPos + "  " + m_dataManage.thirdPos);
            if (tempPlayer.getPos() == pos)
            {
                if (tempPlayer.getPos() == m_dataManage.myPos)//自己
                {
                    imageViewArray[0].sprite = spri;
                    HeadSpriteViewArray[0] = spri;
                }
                else if (tempPlayer.getPos() == m_dataManage.secondPos)
                {
                    imageViewArray[1].sprite = spri;
                    HeadSpriteViewArray[1] = spri;
                }
                else if (tempPlayer.getPos() == m_dataManage.thirdPos)
                {
                    imageViewArray[2].sprite = spri;
                    HeadSpriteViewArray[2] = spri;
                }
                tempPlayer.headSprite = spri;
                break;
            }
        }
    }

    #endregion
    //------------------其他方法--------------

    private void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Each outcome shows its own toast. A failure also writes the error code and the full
        // result to the debug file.
        if (state == ResponseState.Success)
        {
            UI_Message.GetSingle().Mees("分享成功");
            print("share result :");
            print(MiniJSON.jsonEncode(result));

        }
        else if (state == ResponseState.Fail)
        {
            UI_Message.GetSingle().Mees("分享失败");
            print("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
            FileIO.Debug_Write("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
            FileIO.Debug_Write(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Cancel)
        {
            UI_Message.GetSingle().Mees("取消分享");
            print("cancel !");
        }
        // Every outcome ends the connecting message and clears ShareIng, which allows another
        // share or quit.
        UI_Message.GetSingle().SetEndConnectMsg();
        ShareIng = false;

    }
    #region [修改说明微信分享]
    /// <summary>
    /// Shares an invite link to WeChat with share type 4, AppConfig.url, a fixed title, the room
    /// text below and the image 90.png from StreamingAssets.
    /// </summary>
    public void Button_Invitefriend()
    {

        AudioManage.Getsinle().SetButtonClick();
        ShareContent content = new ShareContent();
        content.SetShareType(4);
        content.SetUrl(AppConfig.url);
        content.SetTitle("朋友圈跑得快");
        // The room label is [16张] for rooType 0, [15张] for 1 and [2人场] for 2. currentFlag 2
        // advertises 10 rounds; any other value advertises 20.
        content.SetText((rooType == 0 ? "[16张]" : rooType == 1 ? "[15张]" : "[2人场]") + " 房号[" + deskID + "]" + (0 == UI_GameMain.currentStateHei3 ? ",首局出黑桃3!" : "") + "速来一起[" + (UI_GameMain.currentFlag == 2 ? "10" : "20") + "局]跑得快啊!");
        content.SetImagePath(Application.streamingAssetsPath+"/90.png");
        ssdk.ShareContent(PlatformType.WeChat, content);
    }
    #endregion
    #region [修改说明 游戏结束分享]
    /// <summary>
    /// Captures the whole screen into an RGB24 texture, scales it to 580 × 330 by bilinear sampling
    /// and saves it as Screenshot.png. After 0.5 seconds it starts polling CheckImgExist every 0.5
    /// seconds, and Update stops that polling at shareTime.
    /// </summary>
    public void Button_GameAllOver_Share()
    {
        if (ShareIng)
            return;
        ShareIng = true;
        AudioManage.Getsinle().SetButtonClick();
        Texture2D texture2d = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture2d.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture2d.Apply();

        Texture2D result = new Texture2D(580, 330,texture2d.format, false);
        for (int i = 0; i < result.height; i++)
        {
            for (int j = 0; j < result.width; j++)
            {
                // Normalized sampling coordinates. For example, j = 290 and i = 165 sample the
                // centre of the screen at (0.5, 0.5).
                Color newColor = texture2d.GetPixelBilinear((float)j / 580, (float)i / 330);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        byte[] png = result.EncodeToPNG();
        // Both textures are destroyed once the PNG bytes exist; only the file is used after this.
        Destroy(texture2d);
        Destroy(result);
        string writePath = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(writePath, png);

        // Gives the poll 6.5 seconds, counted from the capture, to find the file and share it.
        shareTime = Time.realtimeSinceStartup + 6.5f;

        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(0.5f,()=>{
             InvokeRepeating("CheckImgExist", 0, 0.5f);
        });
    }

    /// <summary>
    /// Shares only a Screenshot.png whose write time is within 5 seconds of now, comparing seconds
    /// since the Unix epoch, so a file left from an earlier share is skipped on this tick. The
    /// difference is cut to an int first, so 5.9 seconds still passes. On a match, polling stops
    /// before the share starts.
    /// </summary>
    void CheckImgExist()
    {

        if (File.Exists(Application.persistentDataPath + "/Screenshot.png"))//5-6秒
        {
            double currentTime = (DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
            double fileTime = (File.GetLastWriteTimeUtc(Application.persistentDataPath + "/Screenshot.png") - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;

            if(Mathf.Abs((int)(currentTime-fileTime))>5)
            {
                return ;
            }
            CancelInvoke("CheckImgExist");
            ShareContent content = new ShareContent();
            content.SetShareType(ContentType.Image);
            content.SetText("房间号[" + deskID + "]牌局结算");
            content.SetImagePath(Application.persistentDataPath + "/Screenshot.png");
            ssdk.ShareContent(PlatformType.WeChat, content);
        }

    }
    #region 修改图片上传的问题

    /// <summary>
    /// Loads Screenshot.png, writes a 560 × 315 scaled copy as Screenshot2.png and shares that copy
    /// after 0.5 seconds. A scaling error is logged, and the share is still attempted.
    /// </summary>
    IEnumerator SetShareImg()
    {
        WWW file = new WWW("file://" + Application.persistentDataPath + "/Screenshot.png");
        yield return file;
        if(file.error!=null)
        {
            FileIO.Debug_Write("LoadShareImgError");
        }
        while(!file.isDone)
        {
            yield return null;
        }

        Texture2D texture2d = file.texture;
        try
        {
            Texture2D result = new Texture2D(560, 315,texture2d.format, false);
            for (int i = 0; i < result.height; i++)
            {
                for (int j = 0; j < result.width; j++)
                {
                    Color newColor = texture2d.GetPixelBilinear((float)j / 560, (float)i / 315);
                    result.SetPixel(j, i, newColor);
                }
            }
            result.Apply();
            byte[] png = result.EncodeToPNG();
            string writePath = Application.persistentDataPath + "/Screenshot2.png";
            File.WriteAllBytes(writePath, png);

        }
        catch (Exception e)
        {
            FileIO.Debug_Write("CreateShareImgError:" + e.ToString());
        }

        StartCoroutineOb.GetStartCoroutineOb().waitTodoFunction(0.5f, () =>
        {
            ShareContent content = new ShareContent();
            content.SetShareType(ContentType.Image);
            content.SetText("房间号[" + deskID + "]牌局结算");
            content.SetImagePath(Application.persistentDataPath + "/Screenshot2.png");
            ssdk.ShareContent(PlatformType.WeChat, content);
        });


    }
    #endregion

    #endregion

    #region [修改说明 申请解散房间 返回值]

    public void Button_SendAgreeDeleGame(int flag)
    {
        // Forwards this client's answer to a dismissal request. The flag values are passed on
        // unchanged.
        ClientSendDataMgr.GetSingle().GetPlayCard().DeleGameState(flag);
    }
    #endregion
    #region [修改说明 stepPlayGame]

    public void Button_StepGame_Quit()
    {
        // Opens the same step-mode quit dialog as Button_StepQuit_Open.
        GetSingle().Button_StepQuit_Open();
    }

    #endregion

    #region [修改说明 移动牌 一次选多张]

    List<Transform> selectCardTra = new List<Transform>();
    /// <summary>
    /// Builds a multi-card selection while the pointer passes over cards. The Contains check adds
    /// each card once and plays the select sound only the first time. Child 0 of the card is its
    /// highlight.
    /// </summary>
    public void SetSelectCard(Transform cardTra)
    {
        if (!selectCardTra.Contains(cardTra))
        {
            cardTra.GetChild(0).gameObject.SetActive(true);
            selectCardTra.Add(cardTra);
            AudioManage.Getsinle().SetAudio((int)AudioStruct.选中, 5);
        }
    }

    /// <summary>
    /// When the drag ends, each collected card's highlight is hidden and SetSelected is applied to
    /// it. The list is then cleared and SetPutCard rebuilds the play list. With no collected cards
    /// it returns without changes.
    /// </summary>
    public void SetEndOfSelectCard()
    {
        if (selectCardTra.Count == 0)
        {
            return;
        }

        foreach (Transform tra in selectCardTra)
        {
            tra.GetChild(0).gameObject.SetActive(false);
            tra.GetComponent<CardInfo>().mCardInfo.SetSelected();
        }
        selectCardTra.Clear();
        m_dataManage.SetPutCard();
    }

    /// <summary>
    /// Calls SetUnSelect on every card under SelfCard. Children without a CardInfo, or without card
    /// data, are skipped.
    /// </summary>
    public void ResetAllCardPos()
    {
        Transform cards = my_tra.FindChild("SelfCard");
        for (int i = 0; i < cards.childCount; i++)
        {
            CardInfo info = cards.GetChild(i).GetComponent<CardInfo>();
            if (info!=null&&info.mCardInfo != null)
            {
                info.mCardInfo.SetUnSelect();
            }

        }
    }

    #endregion

    #region [修改说明 功能需求]

    AudioClip audiClip = null;
    /// <summary>
    /// Mutes game audio, then records from the first microphone for up to 30 seconds at 44100 Hz
    /// without looping.
    /// </summary>
    public void StartRecordAudio()
    {
        AudioManage.Getsinle().SetButtonClick();
        string[] devices = Microphone.devices;
        AudioManage.Getsinle().Mute();

        audiClip = Microphone.Start(Microphone.devices[0], false, 30, 44100);
    }

    public void StopRecordAudio()
    {
        AudioManage.Getsinle().SetButtonClick();

        // Stops the recording on the same first device that StartRecordAudio used.
        Microphone.End(Microphone.devices[0]);

        float[] samples = new float[256];
        audiClip.GetData(samples, 0);

    }

    #endregion
}
