/*
 * Drives the main lobby screen once a player has logged in. Start fills the header and profile
 * panel from the logged-in player's data and reopens replay records when returning from a step
 * replay. Update pumps the network manager, runs deferred server-reply actions and keeps the
 * heartbeat and reconnect loop going. The button handlers open and close sub-panels and send room,
 * record and video requests. Server calls for trade records, support chat and chat sending don't
 * touch the UI directly: their callbacks hand a delegate to SetConnectResult/mDoConnectResult, and
 * Update runs it after a short delay.
 */
#define DEBUG
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using MyGameConnect;
using System;
using LitJson;
using static ServerTool;
using cn.sharesdk.unity3d;
/// <summary>
/// Lobby controller attached to the root of the main scene; other screens reach it through
/// GetSinlge once Start has run.
/// </summary>
public class UI_GameMain : MonoBehaviour
{
    public Transform my_Tra;
    Transform my_MainTra;
    /// <summary>
    /// Filled outside this class; ButtonOpenShopRecord only reads it, building one 165-unit row per
    /// entry.
    /// </summary>
    public static List<Pay> payList = new List<Pay>();//交易订单列表
    /// <summary>
    /// Read by GetTalk, which builds one 100-unit row per entry and treats the last entry as the
    /// newest message for the red-dot check.
    /// </summary>
    public static List<Pay> payTalkList = new List<Pay>();//客服记录列表
    public static int roomType = 0;//roomType为0：普通房间   roomType为1：癞皮房间
    /// <summary>
    /// Set by Toggle_SetFlag and reset to 2 by Button_CreateGame; sent as the first argument of
    /// CreateGame.
    /// </summary>
    public static int currentFlag = 2;//2、只能打2家  3只能打3家
    /// <summary>
    /// Toggle_SetState stores only 0 or 1 here; index 2 opens an error panel and leaves the value
    /// unchanged.
    /// </summary>
    public static int currentState = 0;//0：3分加倍 1：3分不加倍  2.点数玩  换牌 
    /// <summary>
    /// Toggle_SetHei3 links this to the checkmark: shown means 0, hidden means 1.
    /// </summary>
    public static int currentStateHei3 = 0;//0黑3不可放走  1黑3可放走
    public static bool isGet = true;
    /// <summary>
    /// Assigned in Start, so GetSinlge returns null before the lobby's Start has run.
    /// </summary>
    static UI_GameMain single;
    /// <summary>
    /// Assigned outside this script; Button_Invitefriend uses it to share to WeChat and hooks
    /// ShareResultHandler to it.
    /// </summary>
    public ShareSDK ssdk;

    /// <summary>
    /// 断线重连***********************************
    /// </summary>
    bool ConnectResult = false;
    DateTime ConnectResultTime;
    /// <summary>
    /// Arms a one-shot deferred action delayTime milliseconds from now, using UTC. A second call
    /// before it fires moves the deadline, and the delegate that runs is whichever one was last
    /// assigned to mDoConnectResult. Each caller here passes 100 and assigns mDoConnectResult right
    /// after this call.
    /// </summary>
    void SetConnectResult(int delayTime)
    {
        ConnectResult = true;
        ConnectResultTime = DateTime.UtcNow.AddMilliseconds(delayTime);
    }
    /// <summary>
    /// The action Update runs when the deferred deadline passes; each server callback in this class
    /// replaces it with its own UI-building delegate.
    /// </summary>
    DoConnectResult mDoConnectResult;
    /// <summary>
    /// *************************************************
    /// </summary>
    public static UI_GameMain GetSinlge()
    {
        return single;
    }

    // 初始化
    void Start()
    {
        // Resets the escape flag so the quit dialog clears saved login unless something sets it
        // back to true.
        isEscQuit = false;
        UI_PlayGame.playGame = false;
        UI_PlayGame.playCard = false;
        // Registers this instance before any other setup so code reached from Start can already
        // use GetSinlge.
        single = this;
        my_Tra = this.transform;
        my_MainTra = my_Tra.FindChild("Main_Game");

        AppManage.CurrentGameView = GameView.Main;
        // isNew of 0 marks a just-registered account: the bonus popup is shown once, and setting
        // it to 1 stops it showing again on the next lobby load.
        if (MSystem.isNew == 0)
        {//玩家刚刚注册
            my_Tra.FindChild("NewPlayer/NewText").GetComponent<Text>().text = "新账户送钻石:" + MSystem.isNewCard1 + "颗";
            my_Tra.FindChild("NewPlayer").gameObject.SetActive(true);
            MSystem.isNew = 1;
        }
        my_MainTra.FindChild("upground/userNameText").GetComponent<Text>().text = MSystem.nikeName;
        my_MainTra.FindChild("upground/useridText").GetComponent<Text>().text = "ID:" + MSystem.playerId;
        my_MainTra.FindChild("upground/goldNumText").GetComponent<Text>().text = MSystem.card1Num + string.Empty;
        Debug.Log("这里是安卓设备^_^");
        UI_DialogManage.Init(my_Tra);
        UI_DialogManage.Init(my_Tra);

        my_MainTra.FindChild("middleground/Mess/GameObject/callboardText").GetComponent<Text>().text = MSystem.messa;
        // Grows the notice text box to fit the message, 27 units per character plus 50 of padding;
        // a 10-character notice gives a width of 320 and height 36.
        my_MainTra.FindChild("middleground/Mess/GameObject/callboardText").GetComponent<RectTransform>().sizeDelta = new Vector2((MSystem.messa.Length * 27) + 50, 36);

        if (MSystem.ConnectError == 1)
        {
            UI_Message.GetSingle().Mees("登录房间异常", 4.0f);
        }
        // Starts the heartbeat timer from now; Update sends a heartbeat whenever Time.time passes
        // this value.
        MSystem.heatTime = Time.time;
        // When the player already holds a desk, one lobby room button is swapped for its
        // alternative, picking the pair by seat: seat 0 swaps room1 for room3, any other seat
        // swaps room2 for room4.
        if (MSystem.HaveDesk)
        {
            if (MSystem.SelfPos == 0)
            {
                my_MainTra.FindChild("middleground/room1").gameObject.SetActive(false);
                my_MainTra.FindChild("middleground/room3").gameObject.SetActive(true);
            }
            else
            {
                my_MainTra.FindChild("middleground/room2").gameObject.SetActive(false);
                my_MainTra.FindChild("middleground/room4").gameObject.SetActive(true);
            }
        }
        my_Tra.FindChild("HeadMainInfo/Name").GetComponent<Text>().text = MSystem.nikeName;
        my_Tra.FindChild("HeadMainInfo/ID").GetComponent<Text>().text = "ID:  " + MSystem.playerId.ToString();
        my_Tra.FindChild("HeadMainInfo/IP").GetComponent<Text>().text = "IP:  " + MSystem.SelfIP;
        // Only sex values 1 and 2 show an icon; any other value hides both.
        my_Tra.FindChild("HeadMainInfo/sex1").gameObject.SetActive(MSystem.sex == 1);
        my_Tra.FindChild("HeadMainInfo/sex2").gameObject.SetActive(MSystem.sex == 2);
        my_Tra.FindChild("AddCard/Text").GetComponent<Text>().text = MSystem.buyInfo;

        // Uses a sprite already cached for this URL; if there is none and the URL is longer than 2
        // characters, starts an async download that fills both head images.
        if (AudioManage.GetWWWSprite(MSystem.headImgURL) != null)
        {
            my_MainTra.FindChild("upground/userHeadBtn").GetComponent<Image>().sprite = AudioManage.GetWWWSprite(MSystem.headImgURL);
            my_Tra.FindChild("HeadMainInfo/head").GetComponent<Image>().sprite = AudioManage.GetWWWSprite(MSystem.headImgURL);
        }
        else
        {
            if (MSystem.headImgURL.Length > 2)
            {
                Image[] images = new Image[2];
                images[0] = my_MainTra.FindChild("upground/userHeadBtn").GetComponent<Image>();
                images[1] = my_Tra.FindChild("HeadMainInfo/head").GetComponent<Image>();

                AudioManage.Getsinle().GetWWWSprite(images, MSystem.headImgURL);
            }
        }

        // Starts lobby background music track 1.
        AudioManage.Getsinle().SetBackGroundAudio(1);


        // Coming back from a step-by-step replay reopens the record detail view when the records
        // hold that match, and the flag is cleared so this happens only once.
        if (StepPlayGame.isStepPlayGame && UI_Main_RecordInfo.currentIndex < UI_Main_Record.matchList.Count)
        {
            my_Tra.FindChild("GameRecord").GetComponent<UI_Main_Record>().SetInfo();
            my_Tra.FindChild("GameRecordInfo").GetComponent<UI_Main_RecordInfo>().SetInfo(UI_Main_RecordInfo.currentIndex + 1);
            my_Tra.FindChild("GameRecordInfo").gameObject.SetActive(true);
        }
        StepPlayGame.isStepPlayGame = false;
        // Counts the 30-second no-heartbeat window in Update from lobby entry, so a stale time
        // from the previous screen doesn't trigger an instant reconnect.
        UI_PlayGame.reseiveHeatTime = System.DateTime.Now;
    }
    // 轮询
    void Update()
    {

        // Pumps the network manager every frame; incoming messages and server callbacks are
        // handled through this call.
        MyGameConnect.ClientNetMgr.GetSingle().Update();


        #region 处理链接结果
        // Runs the deferred action at most once per SetConnectResult: the flag is cleared before
        // the call, so an action that arms a new one is not lost.
        if (ConnectResult && DateTime.UtcNow > ConnectResultTime)
        {
            ConnectResult = false;
            if (mDoConnectResult != null)
            {
                mDoConnectResult();
            }
        }
        #endregion

        #region 心跳循环
        // In reconnect mode, each attempt waits 3 seconds after ReconnectTime and needs 30 seconds
        // without a heartbeat reply.
        if (MSystem.Reconnecting)
        {
			if (System.DateTime.Now > MSystem.ReconnectTime.AddSeconds (3)) {
				if (System.DateTime.Now > UI_PlayGame.reseiveHeatTime.AddSeconds (30))
				{
					UI_Message.GetSingle().SetConnectMsg("正在重连");
					ClientNetMgr.GetSingle().reConnectServer();
					ClientSendDataMgr.GetSingle().GetMain().JionRoom();
					// Backdates the last-reply time by 25 seconds, so if nothing arrives the
					// 30-second check passes again after about 5 seconds; an attempt at time T
					// retries at about T+5.
					UI_PlayGame.reseiveHeatTime = System.DateTime.Now.AddSeconds(-25);
					ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
				}
			}
        }
        else
        {
            // Normal mode: a heartbeat is sent once Time.time passes MSystem.heatTime, each call
            // passing a time ten seconds ahead.
            if (Time.time > MSystem.heatTime)
            {
                ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
            }
			// No heartbeat reply for 30 seconds switches into reconnect mode; the actual reconnect
			// happens in the branch above on later frames.
			if (System.DateTime.Now > UI_PlayGame.reseiveHeatTime.AddSeconds(30))
			{
				UI_Message.GetSingle().SetConnectMsg("正在重连");
				MSystem.SetReconnect();
				ClientSendDataMgr.GetSingle().GetMain().SendHeat(Time.time + 10);
			}
        }
        #endregion

    }




    /// <summary>
    /// more
    /// </summary>
    public void Button_More()
    {
        AudioManage.Getsinle().SetButtonClick();
        // Toggles the "more" popup: each click flips its active state.
        my_MainTra.FindChild("moreImag").gameObject.SetActive(!my_MainTra.FindChild("moreImag").gameObject.activeSelf);
    }

    public void Button_HeadInfo()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("HeadMainInfo").gameObject.SetActive(true);
    }
    public void Button_HeadInfo_Close()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("HeadMainInfo").gameObject.SetActive(false);
    }
    /// <summary>
    /// 玩家姓名修改 结束修改button
    /// </summary>
    public void Button_EndChangeName()
    {
        AudioManage.Getsinle().SetButtonClick();
        Debug.Log(my_Tra.FindChild("NameChange/Image/InputField"));
        // Reads the new name from the input field and passes it on unchecked; empty text is
        // forwarded as is.
        string name = my_Tra.FindChild("NameChange/Image/InputField").GetComponent<InputField>().text;
        UI_MyInfo.Getsingle().GetChangeName(name);
        UI_DialogManage.EndChangeName();
    }
    /// <summary>
    ///玩家姓名修改 放弃 button
    /// </summary>
    public void Button_ChangeName_Quit()
    {
        UI_DialogManage.EndChangeName();
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 加入房间 按钮
    /// </summary>
    public void Button_JoinRoom(int type)
    {
        AudioManage.Getsinle().SetButtonClick();

    }
    /// <summary>
    /// 进入商城 按钮
    /// </summary>
    public void ButtonOpenShop()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Shopping").gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭商城 按钮
    /// </summary>
    public void ButtonCloseShop()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Shopping").gameObject.SetActive(false);
    }

    public void ButtonOpenTask()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Achievement").gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭任务 按钮
    /// </summary>
    public void ButtonCloseTask()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Achievement").gameObject.SetActive(false);
    }

    /// <summary>
    /// 进入交易记录 按钮
    /// </summary>
    public void ButtonOpenShopRecord()
    {
        // Hides the list while loading so old rows aren't shown; it is shown again only after the
        // deferred build runs.
        my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content").gameObject.SetActive(false);
        UI_Message.GetSingle().SetConnectMsg("正在读取...");
        // Requests the pay records; the callback checks MSystem.GetConnectToResult and, on
        // success, defers the list build 100 ms to Update.
        MSystem.getPayRecord(delegate ()
        {
            if (MSystem.GetConnectToResult == null || !MSystem.GetConnectToResult.isSuccess())
            {

                UI_Message.GetSingle().Mees("连接错误", 3.0f);
                Debug.Log("连接错误");
            }
            else
            {
                SetConnectResult(100);
                mDoConnectResult = delegate ()
                {
                    int payListCount = payList.Count;
                    // With no records, only the template row is hidden and the panel still opens
                    // empty.
                    if (payListCount == 0)
                    {
                        my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content/Trade").gameObject.SetActive(false);
                    }
                    else
                    {
                        // Row objects are reused between openings: only the shortfall is cloned
                        // from the template row named Trade.
                        int contentChildCount = my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content").childCount;
                        // Content height is 165 units per record.
                        int tempY = 165 * payListCount;

                        if (contentChildCount < payListCount)
                        {//不够生成交易记录条目   需要生成
                            int dif = payListCount - contentChildCount;
                            for (int i = 0; i < dif; i++)
                            {
                                GameObject ob = GameObject.Instantiate(my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content/Trade").gameObject);

                                ob.transform.SetParent(my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content"));
                                ob.GetComponent<RectTransform>().localScale = Vector3.one;
                            }
                        }
                        RectTransform tempRec = my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content").GetComponent<RectTransform>();
                        tempRec.sizeDelta = new Vector2(tempRec.sizeDelta.x, tempY);

                        // Places the first row's centre half a row below the top edge, assuming
                        // the content pivot is centred: with 3 records tempY is 495, so rows sit
                        // at y 165, 0 and -165.
                        float firstPosY = tempY * 0.5f - 82.5f;
                        for (int i = 0; i < payListCount; i++)
                        {
                            RectTransform rec = my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content").GetChild(i).GetComponent<RectTransform>();

                            rec.gameObject.SetActive(true);
                            rec.anchoredPosition = new Vector2(15, firstPosY);
                            firstPosY -= 165;

                            rec.FindChild("JinbiNum").GetComponent<Text>().text = payList[i].getGold().ToString();
                            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                            // The order time is in seconds; appending seven zeros multiplies by
                            // 10^7, which gives .NET ticks, so 60 seconds becomes 600,000,000
                            // ticks. The result is added to the epoch taken in local time.
                            long lTime = long.Parse(payList[i].getOrderTime() + "0000000");
                            TimeSpan toNow = new TimeSpan(lTime);
                            dtStart.Add(toNow);
                            rec.FindChild("JinbiTime2").GetComponent<Text>().text = dtStart.Add(toNow).ToString();

                            // State 1 marks a paid order; any other value shows the
                            // waiting-for-payment label.
                            if (payList[i].getState() == 1)
                            {//已支付
                                rec.FindChild("TradeText").GetComponent<Text>().text = "已付款";
                            }
                            else
                            {
                                rec.FindChild("TradeText").GetComponent<Text>().text = "等待付款";
                            }

                        }




                    }




                    my_Tra.FindChild("Trade/TradeCont/Scroll View/Viewport/Content").gameObject.SetActive(true);
                    my_Tra.FindChild("Trade").gameObject.SetActive(true);
                    UI_Message.GetSingle().SetEndConnectMsg();
                };
            }
        });




        // The click sound plays right after the request is sent, not after the reply.
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 关闭交易记录 按钮
    /// </summary>
    public void ButtonCloseShopRecord()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Trade").gameObject.SetActive(false);
    }


    /// <summary>
    /// Order time of the newest chat message seen while the chat was open; -1 means the chat hasn't
    /// been opened yet, and then the red dot logic is skipped.
    /// </summary>
    public static int TalkOrderTime = -1;//客服记录中最后一次生成时间
    static bool talkRedPoint = false;
    /// <summary>
    /// Setting this also pushes the value to the dialog manager, so the red dot on screen follows
    /// each assignment.
    /// </summary>
    public static bool TalkRedPoint
    {
        get { return talkRedPoint; }
        set
        {
            talkRedPoint = value;
            UI_DialogManage.SetTalkRedPoing(talkRedPoint);
        }
    }

    public static bool PlayerOpenTalk = false;
    /// <summary>
    /// 进入客服聊天 按钮
    /// </summary>
    public void ButtonOpenTalk()
    {
        AudioManage.Getsinle().SetButtonClick();
        // Marks the chat as open before fetching, so the deferred build clears the red dot and
        // records the newest message time.
        PlayerOpenTalk = true;
        GetTalk();
        my_Tra.FindChild("ServiceChat").gameObject.SetActive(true);
    }
    /// <summary>
    /// 客服记录
    /// </summary>
    void GetTalk()
    {
        // Fetches the chat history. On success the rows are built in a delegate that Update runs
        // 100 ms later; on failure only a log line is written and the panel stays as it was.
        MSystem.GetTalk(delegate ()
        {

            if (MSystem.GetConnectToResult == null || !MSystem.GetConnectToResult.isSuccess())
            {

                Debug.Log("连接错误");
            }
            else
            {
                SetConnectResult(100);
                mDoConnectResult = delegate ()
                {
                    int payTalkListCount = payTalkList.Count;
                    if (payTalkListCount == 0)
                    {
                        my_Tra.FindChild("ServiceChat/Talk/Scroll View/Viewport/Content/TalkCont").gameObject.SetActive(false);
                    }
                    else
                    {
                        RectTransform content = my_Tra.FindChild("ServiceChat/Talk/Scroll View/Viewport/Content").GetComponent<RectTransform>();
                        int contentChildCount = content.childCount;
                        // Each message takes a 100-unit row; rows are cloned from the TalkCont
                        // template only when there are more messages than child objects.
                        int tempY = 100 * payTalkListCount;

                        if (payTalkListCount > contentChildCount)
                        {//不够生成交易记录条目   需要生成
                            int dif = payTalkListCount - contentChildCount;
                            for (int i = 0; i < dif; i++)
                            {
                                GameObject ob = GameObject.Instantiate(my_Tra.FindChild("ServiceChat/Talk/Scroll View/Viewport/Content/TalkCont").gameObject);

                                ob.transform.SetParent(content);
                                ob.GetComponent<RectTransform>().localScale = Vector3.one;
                            }
                        }
                        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, tempY);

                        // First row centre is half a row below the top: with 4 messages tempY is
                        // 400 and rows sit at y 150, 50, -50 and -150.
                        float firstPosY = tempY * 0.5f - 50;
                        for (int i = 0; i < payTalkListCount; i++)
                        {
                            RectTransform rec = content.GetChild(i).GetComponent<RectTransform>();
                            rec.gameObject.SetActive(true);
                            rec.anchoredPosition = new Vector2(10, firstPosY);
                            firstPosY -= 100;

                            rec.FindChild("talkTime").GetComponent<Text>().text = Common.GetTime(payTalkList[i].getOrderTime());

                            string str = payTalkList[i].getContent();

                            // State 1 is a support reply shown on the support side with its name
                            // label; other states are the player's own message. Each row fills one
                            // side and clears the other, because rows are reused.
                            if (payTalkList[i].getState() == 1)
                            {//客服回复
                                rec.FindChild("KefuName").gameObject.SetActive(true);
                                rec.FindChild("KefuCont").gameObject.SetActive(true);
                                rec.FindChild("KefuCont").GetComponent<Text>().text = str;
                                rec.FindChild("talkSelf").gameObject.SetActive(false);
                                rec.FindChild("talkSelf").GetComponent<Text>().text = string.Empty;
                            }
                            else
                            {//玩家发送
                                rec.FindChild("KefuName").gameObject.SetActive(false);
                                rec.FindChild("KefuCont").gameObject.SetActive(false);
                                rec.FindChild("KefuCont").GetComponent<Text>().text = string.Empty;
                                rec.FindChild("talkSelf").gameObject.SetActive(true);
                                rec.FindChild("talkSelf").GetComponent<Text>().text = str;
                            }
                        }

                        // Scrolls to the bottom by offsetting the content by its height minus the
                        // viewport height, so the newest message is in view.
                        content.anchoredPosition = new Vector2(0, content.sizeDelta.y - my_Tra.FindChild("ServiceChat/Talk/Scroll View").GetComponent<RectTransform>().sizeDelta.y);
                    }
                    //客服记录红点逻辑


                    if (PlayerOpenTalk)
                    {
                        TalkRedPoint = false;
                        if (payTalkList.Count > 0)
                        {
                            TalkOrderTime = payTalkList[payTalkList.Count - 1].getOrderTime();
                        }
                    }
                    else
                    {
                        if (TalkOrderTime != -1 && payTalkList.Count > 0)
                        {
                            if (TalkOrderTime != payTalkList[payTalkList.Count - 1].getOrderTime())
                            {//换了客服的最后一句话
                                if (payTalkList[payTalkList.Count - 1].getState() == 1)
                                {
                                    TalkRedPoint = true;
                                }
                            }
                        }
                    }
                };
            }
        });



    }


    bool connectRetruen = false;
    /// <summary>
    /// Timeout watchdog: after time seconds, unless connectRetruen is true, it ends the connecting
    /// message and shows the error for type. DownLoadfile stops it with StopAllCoroutines once text
    /// arrives.
    /// </summary>
    IEnumerator ConnectTime(float time, byte type)
    {
        connectRetruen = false;
        yield return new WaitForSeconds(time);
        if (connectRetruen == false)
        {
            UI_Message.GetSingle().SetEndConnectMsg();
            ConnectError(type);
        }
    }
    void ConnectError(byte errorType)
    {
        // Types 1 to 3 each show the same message; any other type shows nothing.
        switch (errorType)
        {
            case 1:
                UI_Message.GetSingle().Mees("连接异常", 3f);//交易记录读取失败
                break;
            case 2:
                UI_Message.GetSingle().Mees("连接异常", 3f);//客服聊天记录读取失败
                break;
            case 3:
                UI_Message.GetSingle().Mees("连接异常", 3f);//消息文件读取失败
                break;
        }
    }
    /// <summary>
    /// 进入消息界面 按钮
    /// </summary>
    public void Button_Mess_Open()
    {

        my_Tra.FindChild("Message").gameObject.SetActive(true);
        Debug.Log("-------1-------DownLoadfile");
        // The download runs as a coroutine, so the panel opens first and its text fills in later.
        StartCoroutine(DownLoadfile());
        Debug.Log("-------2-------DownLoadfile");
        AudioManage.Getsinle().SetButtonClick();
    }

    IEnumerator DownLoadfile()
    {
        Debug.Log("--------------DownLoadfile");
        // Starts a 5-second watchdog with error type 3. On a download error this method exits
        // early, so the watchdog is what reports the failure.
        StartCoroutine(ConnectTime(5f, 3));
        WWW www = new WWW("http://files.example/message_pdk.txt");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        string str = www.text;
        // Stops every coroutine on this component, including the watchdog; the rest of this method
        // has no further yield, so it still runs to the end.
        StopAllCoroutines();
        Debug.Log(str + "--------------text");
        // Empty downloaded text is replaced with the no-new-messages text.
        if (str != null && str.Length > 0)
        {
            my_Tra.FindChild("Message/ScrollView/Viewport/Content/Text").GetComponent<Text>().text = str;
        }
        else
        {
            my_Tra.FindChild("Message/ScrollView/Viewport/Content/Text").GetComponent<Text>().text = "没有新消息";
        }

    }
    /// <summary>
    /// 关闭消息界面 按钮
    /// </summary>
    public void Button_Mess_Close()
    {
        my_Tra.FindChild("Message").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 发送信息给客服
    /// </summary>
    public void SendTalk(InputField field)
    {
        AudioManage.Getsinle().SetButtonClick();
        // Empty input is ignored and no request is sent.
        if (field.text.Length == 0)
        {
            return;
        }
        UI_Message.GetSingle().SetConnectMsg("正在发送");
        MSystem.SendTalk(field.text, delegate ()
        {
            if (MSystem.GetConnectToResult == null || !MSystem.GetConnectToResult.isSuccess())
            {
                UI_Message.GetSingle().Mees("发送失败", 3.0f);
            }
            else
            {
                SetConnectResult(100);
                // On success, the deferred action ends the sending message and reopens the chat,
                // which fetches the history again so the sent line shows up.
                mDoConnectResult = delegate ()
                {
                    UI_Message.GetSingle().SetEndConnectMsg();
                    ButtonOpenTalk();
                };
            }
        });
        // Clears the field right after the request is queued, not when the reply comes; the text
        // was already passed to SendTalk.
        field.text = string.Empty;
    }
    /// <summary>
    /// 关闭客服界面 按钮
    /// </summary>
    public void ButtonCloseTalk()
    {
        // Clearing this makes later chat fetches use the red-dot comparison instead of clearing
        // it.
        PlayerOpenTalk = false;
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("ServiceChat").gameObject.SetActive(false);
    }
    /// <summary>
    /// 进入排行榜 按钮
    /// </summary>
    public void ButtonOpenRank()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Ranking").gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭排行榜 按钮
    /// </summary>
    public void ButtonCloseRank()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("Ranking").gameObject.SetActive(false);
    }
    /// <summary>
    /// 进入帮助 按钮
    /// </summary>
    public void ButtonOpenHelp()
    {
        AudioManage.Getsinle().SetButtonClick();
    }

    public void refreshGold()
    {

    }
    public static bool isEscQuit = false;
    /// <summary>
    /// 退出
    /// </summary>
    public void OpenButton_Quit()
    {
        isEscQuit = false;
        UI_DialogManage.Quit_Main(true);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Button_Quit_OK()
    {
        // The escape path quits and keeps the saved login; the quit-button path overwrites it with
        // placeholder values first, so the next launch needs a fresh login.
        if (isEscQuit)
        {
            Application.Quit();
        }
        else
        {
            FileIO.SaveLogin("null", "null");
            Application.Quit();
        }
    }
    /// <summary>
    /// 取消退出
    /// </summary>
    public void Button_Quit_Exit()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.Quit_Main(false);
    }
    public void Button_Quit_CheckVideo_Hide()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("checkvideo").gameObject.SetActive(false);
    }
    public void Button_Quit_CheckVideo()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("checkvideo").gameObject.SetActive(false);
        // Text that isn't a valid integer is turned into 0, and 0 is rejected with a prompt, so no
        // request goes out for bad input.
        int videoId = 0;
        try
        {
            videoId = Convert.ToInt32(my_Tra.FindChild("checkvideo/accountPass/Text").GetComponent<Text>().text);
        }
        catch (Exception)
        {
            videoId = 0;
        }
        if (videoId == 0)
        {
            UI_Message.GetSingle().Mees("请输入正确的录像ID", 3.0f);
            return;
        }

        ClientSendDataMgr.GetSingle().GetMain().LookVD(videoId);
    }
    public void Button_Quit_CheckVideo_Show()
    {
        AudioManage.Getsinle().SetButtonClick();
        my_Tra.FindChild("checkvideo").gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置flag
    /// </summary>
    public void Toggle_SetFlag(int index)
    {
        currentFlag = index;
        // Only indices 2 and 3 have checkmarks; any other index is still stored in currentFlag but
        // both marks are hidden.
        my_Tra.FindChild("CreateGame/Text/Toggle/Background/Checkmark").gameObject.SetActive(index == 2);
        my_Tra.FindChild("CreateGame/Text/Toggle2/Background/Checkmark").gameObject.SetActive(index == 3);
    }

    public void Toggle_SetHei3()
    {
        // The checkmark's visibility is the toggle state: visible flips to 1 and hides it, hidden
        // flips to 0 and shows it. The first log line prints the value before the change, the
        // second after it.
        if (my_Tra.FindChild("CreateGame/Text3/Toggle/Background/Checkmark").gameObject.active)
        {
            LogUtils.debug("currentStateHei3--0-=" + currentStateHei3);
            currentStateHei3 = 1;
            my_Tra.FindChild("CreateGame/Text3/Toggle/Background/Checkmark").gameObject.SetActive(false);
        }
        else
        {
            currentStateHei3 = 0;
            LogUtils.debug("currentStateHei3--1=" + currentStateHei3);
            my_Tra.FindChild("CreateGame/Text3/Toggle/Background/Checkmark").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// 设置狀態
    /// </summary>
    public void Toggle_SetState(int index)
    {
        // Index 2 only opens the error panel; currentState and the checkmarks keep their previous
        // values.
        if (index == 2)
        {//癞皮房间正在维护中*******************************
            my_Tra.FindChild("CreateGame/ErrorMess").gameObject.SetActive(true);
        }
        else
        {
            currentState = index;
            my_Tra.FindChild("CreateGame/Text2/Toggle1/Background/Checkmark").gameObject.SetActive(index == 0);
            my_Tra.FindChild("CreateGame/Text2/Toggle2/Background/Checkmark").gameObject.SetActive(index == 1);
        }
    }
    /// <summary>
    /// 关闭错误信息
    /// </summary>
    public void Button_selectGame_Close()
    {
        my_Tra.FindChild("CreateGame/ErrorMess").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 广告
    /// </summary>
    public void Button_openWeb()
    {
        // An empty activity URL shows a no-activity notice; otherwise the player's ID is appended
        // as an extra query parameter.
        if (!AppConfig.activityurl.Equals(string.Empty))
        {
            Application.OpenURL(AppConfig.activityurl + "&id=" + MSystem.playerId);
        }
        else
        {
            UI_Message.GetSingle().Mees("还没有活动哦", 3.0f);
        }

        AudioManage.Getsinle().SetButtonClick();
    }

    public void Button_fankui()
    {
        Application.OpenURL("http://kefu.easemob.com/webim/im.html?tenantId=YOUR_TENANT_ID");
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 创建房间
    /// </summary>
    public void Button_CreateGame()
    {
        // Each opening of the create panel resets the flag, state and Hei3 options to 2, 0 and 0,
        // and sets the flag and Hei3 checkmarks to match.
        currentState = 0;
        currentStateHei3 = 0;
        currentFlag = 2;
        my_Tra.FindChild("CreateGame/Text/Toggle/Background/Checkmark").gameObject.SetActive(true);
        my_Tra.FindChild("CreateGame/Text/Toggle2/Background/Checkmark").gameObject.SetActive(false);
        my_Tra.FindChild("CreateGame/Text3/Toggle/Background/Checkmark").gameObject.SetActive(true);
        my_Tra.FindChild("CreateGame").gameObject.SetActive(true);
        AudioManage.Getsinle().SetButtonClick();
    }
    public void Button_CreateGame_Ok()
    {
        UI_Message.GetSingle().SetConnectMsg("正在创建");
        // Sends the three static options as they stand; the reply is handled outside this method.
        ClientSendDataMgr.GetSingle().GetMain().CreateGame(currentFlag, currentState,currentStateHei3);
        AudioManage.Getsinle().SetButtonClick();
    }
    public void Button_CreateGame_Exit()
    {
        my_Tra.FindChild("CreateGame").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 返回房间
    /// </summary>
    public void Button_BackToGame()
    {
        // Rejoins the desk whose ID UI_PlayGame.deskID holds.
        ClientSendDataMgr.GetSingle().GetMain().JionGame(UI_PlayGame.deskID);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 加入房间
    /// </summary>
    public void Button_JionGame()
    {
        // Starts a new 5-digit desk number: clears the buffer and all five digit slots before
        // showing the keypad.
        tempDeskID = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            my_Tra.FindChild("JionGame/Num").GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        my_Tra.FindChild("JionGame").gameObject.SetActive(true);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 加入房间关闭
    /// </summary>
    public void Button_JionGame_Close()
    {
        my_Tra.FindChild("JionGame").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    string tempDeskID = string.Empty;
    /// <summary>
    /// 加入桌号
    /// </summary>
    public void Button_JionGame_Button(int num)
    {
        // Ignores further digits once five have been entered.
        if (tempDeskID.Length > 4)
        {
            return;
        }
        tempDeskID += num;
        // Shows the digit in the slot matching its position, so the first digit goes into child 0.
        my_Tra.FindChild("JionGame/Num").GetChild(tempDeskID.Length - 1).GetComponent<Text>().text = num.ToString();
        // The fifth digit sends the join request at once; entering 1, 2, 3, 4, 5 sends desk 12345.
        // A leading 0 disappears in int.Parse.
        if (tempDeskID.Length == 5)
        {
            UI_Message.GetSingle().SetConnectMsg("正在进入");
            ClientSendDataMgr.GetSingle().GetMain().JionGame(int.Parse(tempDeskID));
        }
        AudioManage.Getsinle().SetButtonStrClick();
    }
    /// <summary>
    /// 加入桌号 退格
    /// </summary>
    public void Button_JionGame_Dele()
    {
        // Backspace on an empty buffer does nothing; otherwise it clears the last slot and drops
        // the last digit, so five digits can be edited and resent.
        if (tempDeskID.Length == 0)
        {
            return;
        }
        my_Tra.FindChild("JionGame/Num").GetChild(tempDeskID.Length - 1).GetComponent<Text>().text = string.Empty;
        tempDeskID = tempDeskID.Remove(tempDeskID.Length - 1, 1);
    }
    /// <summary>
    /// 打开首冲获得房卡提示
    /// </summary>
    /// <param name="str"></param>
    public void OpenMessAddCard(string str)
    {
        my_Tra.FindChild("NewPlayer/NewText").GetComponent<Text>().text = str;
        my_Tra.FindChild("NewPlayer").gameObject.SetActive(true);
    }

    public void ReSetCardNum()
    {
        // Refreshes the header count from MSystem.card1Num.
        my_MainTra.FindChild("upground/goldNumText").GetComponent<Text>().text = string.Empty + MSystem.card1Num;
    }
    /// <summary>
    /// 关闭首冲获得房卡提示
    /// </summary>
    public void Button_CloseNewPlayer()
    {
        my_Tra.FindChild("NewPlayer").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }

    /// <summary>
    /// 查看战绩
    /// </summary>
    public void Button_GameRecord()
    {
        UI_Message.GetSingle().SetConnectMsg("正在请求");
        ClientSendDataMgr.GetSingle().GetMain().Record();
    }
    /// <summary>
    /// 玩法
    /// </summary>
    public void Button_GamePlay()
    {
        my_Tra.FindChild("GamePlay").gameObject.SetActive(true);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 玩法
    /// </summary>
    public void Button_GamePlay_Close()
    {
        my_Tra.FindChild("GamePlay").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 查看战绩
    /// </summary>
    public void SetMatchList()
    {
        // Ends the requesting message started by Button_GameRecord; SetInfo then fills the list
        // before it is shown.
        UI_Message.GetSingle().SetEndConnectMsg();
        my_Tra.FindChild("GameRecord").GetComponent<UI_Main_Record>().SetInfo();
        my_Tra.FindChild("GameRecord").gameObject.SetActive(true);
    }
    /// <summary>
    /// 查看战绩关闭
    /// </summary>
    public void Button_GameRecord_Close()
    {
        my_Tra.FindChild("GameRecord").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 查看某一局
    /// </summary>
    public void Button_Record_OpenInfo(GameObject index)
    {
        my_Tra.FindChild("GameRecord").gameObject.SetActive(false);
        Debug.Log(index.name);
        // The clicked object's Text holds the number passed to SetInfo; Start passes currentIndex
        // + 1 to this method for the same view.
        my_Tra.FindChild("GameRecordInfo").GetComponent<UI_Main_RecordInfo>().SetInfo(int.Parse(index.GetComponent<Text>().text));
        my_Tra.FindChild("GameRecordInfo").gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭查看某一局
    /// </summary>
    public void Button_Record_CloseInfo()
    {
        my_Tra.FindChild("GameRecord").gameObject.SetActive(true);
        my_Tra.FindChild("GameRecordInfo").gameObject.SetActive(false);
    }
    /// <summary>
    /// 加入房间失败
    /// </summary>
    public void JionGameError(string str)
    {
        my_Tra.FindChild("JionGame/ErrorMess/Text").GetComponent<Text>().text = str;
        // Calls Button_JionGame first so the buffer and digit slots are reset, then shows the
        // error text above the keypad.
        this.Button_JionGame();
        this.my_Tra.FindChild("JionGame/ErrorMess").gameObject.SetActive(true);
    }
    public void Button_JionGameError_Close()
    {
        this.my_Tra.FindChild("JionGame/ErrorMess").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 打开查看如何获得房卡
    /// </summary>
    public void Button_AddCard()
    {
        Debug.Log("这里是安卓设备^_^");
        my_Tra.FindChild("AddCard").gameObject.SetActive(true);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 关闭查看如何获得房卡
    /// </summary>
    public void Button_AddCard_Close()
    {
        my_Tra.FindChild("AddCard").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonClick();
    }
    /// <summary>
    /// 查看录像
    /// </summary>
    public void Button_LookVD(GameObject indexOb)
    {
        // Stops when the selected match is no longer in the record list.
        if (UI_Main_RecordInfo.currentIndex >= UI_Main_Record.matchList.Count)
        {
            return;
        }
        // The clicked object's Text holds a 1-based round number; subtracting 1 gives the index
        // into that match's info list.
        Debug.Log(UI_Main_Record.matchList[UI_Main_RecordInfo.currentIndex].info[int.Parse(indexOb.GetComponent<Text>().text) - 1].videoId);
        ClientSendDataMgr.GetSingle().GetMain().LookVD(UI_Main_Record.matchList[UI_Main_RecordInfo.currentIndex].info[int.Parse(indexOb.GetComponent<Text>().text) - 1].videoId);
    }
    public void Button_Mess()
    {
    }
    public void Button_Invitefriend()
    {
        // The result handler is set before each share so ShareResultHandler gets the outcome.
        ssdk.shareHandler = ShareResultHandler;
        AudioManage.Getsinle().SetButtonClick();
        ShareContent content = new ShareContent();
        // Shares a link with title, text and an image from StreamingAssets to WeChat; share type 4
        // is passed as is.
        content.SetShareType(4);
        content.SetUrl(AppConfig.url);
        content.SetTitle("朋友圈跑得快");
        content.SetText("发现一个经典好玩的跑得快游戏，赶快加入吧!");
        content.SetImagePath(UnityEngine.Application.streamingAssetsPath + "/90.png");
        ssdk.ShareContent(PlatformType.WeChat, content);

        AudioManage.Getsinle().SetButtonClick();
    }

    private bool ShareIng = false;

    /// <summary>
    /// Shows a short message for success, failure or cancel. On failure the error_code and
    /// error_msg fields, plus the whole result as JSON, are also written through
    /// FileIO.Debug_Write.
    /// </summary>
    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            UI_Message.GetSingle().Mees("分享成功", 1.5f);
            print("share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            UI_Message.GetSingle().Mees("分享失败", 1.5f);
            print("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
            FileIO.Debug_Write("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
            FileIO.Debug_Write(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Cancel)
        {
            UI_Message.GetSingle().Mees("取消分享", 1.5f);
            print("cancel !");
        }

        // Ends any connecting message whatever the outcome, including states other than the three
        // handled above.
        UI_Message.GetSingle().SetEndConnectMsg();
        ShareIng = false;

    }
}
