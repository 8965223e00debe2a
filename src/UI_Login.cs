/*
 * Runs the login screen: Start downloads a newline-separated server config into AppConfig, decides
 * whether guest mode is forced, and logs in automatically when a user id and token are saved.
 * Authorized logins pass through the ShareSDK handlers into DownLoadIP(usid, token), and guest
 * logins go through DownLoadIP(id). Both call MSystem.Login, whose callback arms a delayed
 * LoginResult through ConnectResult, ConnectResultTime and mDoConnectResult, which Update polls
 * every frame. ConnectTime coroutines act as watchdogs that report failure unless connectRetruen
 * is set first or StopAllCoroutines cancels them. The match-record data classes and their two list
 * views follow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.IO;
using cn.sharesdk.unity3d;
using System.Runtime.InteropServices;

public class UI_Login : MonoBehaviour
{
    /// <summary>
    /// Created on the first Start only and kept across scene loads with DontDestroyOnLoad, so later
    /// loads of this scene reuse the same AppManage.
    /// </summary>
    public static AppManage AppManageSingle;
    [DllImport("__Internal", EntryPoint = "_PlatformInit")]
    static extern void _PlatformInit();
    /// <summary>
    /// Assigned in Start, so GetSingle returns null until this component has started.
    /// </summary>
    private static UI_Login single;
    public ShareSDK ssdk;
    public static UI_Login GetSingle()
    {
        return single;
    }

    /// <summary>
    /// The string "null" marks "no credential", the same sentinel compared against FileIO.usID and
    /// written by FileIO.SaveLogin("null", "null") to clear a saved login.
    /// </summary>
    private string tempUserID = "null";
    private string tempToken = "null";

    public Transform my_tra;

    /// <summary>
    /// ConnectResult, ConnectResultTime and mDoConnectResult form a deferred call: SetConnectResult
    /// arms it, and Update invokes mDoConnectResult once when the time has passed.
    /// </summary>
    bool ConnectResult;
    DateTime ConnectResultTime;
    ServerTool.DoConnectResult mDoConnectResult;

    /// <summary>
    /// True when the downloaded hide value matches this version or an update is available; while
    /// set, neither auto-login nor ErrerAutoLogin retries run.
    /// </summary>
    bool tourist;//游客
    /// <summary>
    /// Set once an authorization or user-info request succeeds; ErrerAutoLogin then logs in again
    /// with tempUserID and tempToken instead of authorizing again.
    /// </summary>
    bool accredit;
    /// <summary>
    /// Cleared at the start of every ConnectTime and set by each login callback; if it is still
    /// false when a watchdog expires, ConnectError runs.
    /// </summary>
    bool connectRetruen = false;

    // Use this for initialization
    void Start()
    {
        Debug.logger.logEnabled = false;
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on while the app runs.
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = 30;
         FileIO.ReadFileOption();
        single = this;

        if (AppManageSingle == null)
        {
            GameObject AppPre = new GameObject("AppManageSingle");
            AppManageSingle = AppPre.AddComponent<AppManage>();

            DontDestroyOnLoad(AppPre);
        }

        my_tra = transform;

        // Only an initial value; Update ignores it until SetConnectResult sets ConnectResult and a
        // real deadline.
        ConnectResultTime = DateTime.Now.AddHours(5);

        my_tra.FindChild("version").GetComponent<Text>().text = "v" + AppConfig.version + ".0";
        // Both handlers end in the same DownLoadIP(usid, token) login path on success.
        ssdk.authHandler = AuthResultHandler;
        ssdk.showUserHandler = GetUserInfoResultHandler;
        AudioManage.Getsinle().SetBackGroundAudio(1);

        // Calls StartLocation on the current Android activity; LoginResult later calls
        // DestroyLocation after a successful login.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("StartLocation");
        
        //连接服务器
        UI_Message.GetSingle().SetConnectMsg("检测更新...");
         // Uses the parameterless overload, which parses the full config and may start auto-login.
         StartCoroutine(DownLoadIP());
    }

    public void IOSCallLocation()
    {
        // Calls the natively linked _PlatformInit through the "__Internal" entry point, which is
        // how iOS statically linked plugins are bound.
        _PlatformInit();
    }

    private IEnumerator SetIconPic()
    {
        // Copies 90.png from streaming assets to persistent data by decoding it into a Texture2D
        // and encoding it back to PNG.
        WWW file = new WWW(Application.streamingAssetsPath + "/90.png");

        yield return file;
        if (file.error != null)
        {
            Debug.Log(file.error);
        }
        while (!file.isDone)
        {
            yield return null;
        }
        Texture2D texture2d = file.texture;
        byte[] byt = texture2d.EncodeToPNG();

        string filePath = Application.persistentDataPath + "/90.png";

        File.WriteAllBytes(filePath, byt);
    }

    void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            UI_Message.GetSingle().SetConnectMsg("授权成功正在连接...");
            accredit = true;
            // The platform auth info is serialized to JSON so that Common.Get_ID_token can fill
            // tempUserID and tempToken by ref; LoginResult saves these pair values after a
            // successful login.
            Hashtable dic = ssdk.GetAuthInfo(PlatformType.WeChat);

            string Jsondic = MiniJSON.jsonEncode(dic);

            Common.Get_ID_token(Jsondic, ref tempUserID, ref tempToken);

            StartCoroutine(DownLoadIP(tempUserID, tempToken));

            print("authorize success !");
        }
        else if (state == ResponseState.Fail)
        {
            // Fail and Cancel behave the same way: the connecting message is dropped and a
            // three-second failure notice is shown.
            UI_Message.GetSingle().SetEndConnectMsg();
            UI_Message.GetSingle().Mees("授权失败", 3);
            print("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            UI_Message.GetSingle().SetEndConnectMsg();
            UI_Message.GetSingle().Mees("授权失败", 3);
            print("cancel !");
        }
    }

    /// <summary>
    /// This is the handler that WechatAppLogin reaches through ssdk.GetUserInfo; on success it runs
    /// the same steps as AuthResultHandler, while on failure it only logs and shows nothing.
    /// </summary>
    void GetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            accredit = true;
            Hashtable dic = ssdk.GetAuthInfo(PlatformType.WeChat);

            string Jsondic = MiniJSON.jsonEncode(dic);

            Common.Get_ID_token(Jsondic, ref tempUserID, ref tempToken);

            StartCoroutine(DownLoadIP(tempUserID, tempToken));
        }
        else if (state == ResponseState.Fail)
        {
            FileIO.Debug_Write("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

	/// <summary>
	/// 微信登陆
	/// </summary>
	public void WechatAppLogin()
	{
		// A saved id that is not the "null" sentinel skips authorization and logs in with the
		// stored credentials; otherwise user info is requested, which triggers
		// GetUserInfoResultHandler.
		if (!FileIO.usID.Equals("null"))
		{
			StartCoroutine(DownLoadIP(FileIO.usID, FileIO.Token));
		}
		else
		{
        ssdk.GetUserInfo(PlatformType.WeChat);
        Debug.Log("授权成功--------");
		    UI_Message.GetSingle().SetConnectMsg("正在申请微信授权...");
		}

        AudioManage.Getsinle().SetButtonStrClick();
      
    }

    void Update()
    {
        #region==============消息管理
        // Pumps the client network manager every frame while this screen is active.
        if (MyGameConnect.ClientNetMgr.GetSingle() != null)
        {
            MyGameConnect.ClientNetMgr.GetSingle().Update();
        }
        #endregion

        #region==============处理结果延迟出来显示区(时间 结果  区分)
        // Example: SetConnectResult(500) called at time t sets the deadline to t + 0.5 s; the
        // first Update after that clears the flag and invokes the callback exactly once.
        if (ConnectResult == true)
        {
            if (DateTime.Now > ConnectResultTime)
            {
                ConnectResult = false;
                if (mDoConnectResult != null)
                {
                    mDoConnectResult();
                }
            }
        }
        #endregion
    }

    void SetConnectResult(int delayTime)
    {
        ConnectResultTime = DateTime.Now.AddMilliseconds(delayTime);
        ConnectResult = true;
    }

    /// <summary>
    /// Watchdog: waits the given number of seconds, then reports errorType to ConnectError unless
    /// connectRetruen was set. Every caller passes type 3. Several can run at once, and
    /// StopAllCoroutines cancels them all.
    /// </summary>
    IEnumerator ConnectTime(float time, byte type)//倒数时间
    {
        connectRetruen = false;
        yield return new WaitForSeconds(time);
        if (!connectRetruen)
        {
            UI_Message.GetSingle().SetEndConnectMsg();
            ConnectError(type);//错误处理
        }
    }

    #region-------------------检测连接
    /// <summary>
    /// Expects at least eight lines in this order: host, port, url, version, hide, Android url, iOS
    /// url and Android version, plus an optional ninth activity url. A shorter file exits silently
    /// and the six-second watchdog then reports an error. Non-numeric port or version lines make
    /// int.Parse throw.
    /// </summary>
    IEnumerator DownLoadIP()
    {
        StartCoroutine(ConnectTime(6, 3));
        WWW www = new WWW("http://cdn.example/server_pdk.txt");
        yield return www;
        string[] lines = www.text.Split('\n');
        if (lines.Length < 8)
        {
            yield break;
        }
        AppConfig.host = lines[0].Trim();
        AppConfig.port = int.Parse(lines[1].Trim());
        AppConfig.url = lines[2].Trim();
        int version = int.Parse(lines[3].Trim());
        AppConfig.hide = lines[4].Trim();
        AppConfig.urlandroid = lines[5].Trim();
        AppConfig.urlios = lines[6].Trim();
        int versionAndroid = int.Parse(lines[7].Trim());
        if (lines.Length == 9)
        {
            AppConfig.activityurl = lines[8].Trim();
        }
        // Cancels the watchdog started above, together with every other coroutine on this
        // component, and only after parsing has succeeded.
        StopAllCoroutines();
        // Guest mode is chosen when hide equals "0" followed by the app version; for example,
        // version 12 matches "012".
        tourist = AppConfig.hide.Equals("0" + AppConfig.version);
        my_tra.FindChild("Login/startyouke").gameObject.SetActive(false);
        my_tra.FindChild("Login/start").gameObject.SetActive(true);
        // A newer published version shows the update panel and forces guest mode, which also
        // blocks auto-login.
        if (AppConfig.version < versionAndroid)
        {
            my_tra.FindChild("update").gameObject.SetActive(true);
            tourist = true;
        }
        UI_Message.GetSingle().SetEndConnectMsg();
        if (!FileIO.usID.Equals("null") && !tourist)
        {
            #region 新版处理方式
            // The saved credentials are copied into the temp fields so that LoginResult saves them
            // again on success.
            tempUserID = FileIO.usID;
            tempToken = FileIO.Token;
            WechatAppLogin();
            #endregion
        }
    }
    public void Button_GotoDownload()
    {
        Debug.Log("这里是安卓设备^_^");
        Application.OpenURL(AppConfig.urlandroid);
        AudioManage.Getsinle().SetButtonStrClick();
    }
    /// <summary>
    /// Downloads the same config again but uses only the first three lines, then logs in as
    /// "wechat" with the given token. The five-second watchdog keeps running and does nothing only
    /// if the login callback sets connectRetruen first.
    /// </summary>
    IEnumerator DownLoadIP(string usid, string token)
    {
        StartCoroutine(ConnectTime(5, 3));
        WWW www = new WWW("http://cdn.example/server_pdk.txt");
        yield return www;
        string[] lines = www.text.Split('\n');
        // At least three lines are needed for host, port and url.
        if (www != null && www.isDone && string.IsNullOrEmpty(www.error) && lines.Length > 2)
        {
            AppConfig.host = lines[0].Trim();
            AppConfig.port = int.Parse(lines[1].Trim());
            AppConfig.url = lines[2].Trim();
            if (www.progress >= 1f)
            {
                AppConfig.host = lines[0].Trim();
                AppConfig.port = int.Parse(lines[1].Trim());
                UI_Message.GetSingle().SetConnectMsg("正在连接...");

                MSystem.Login(usid, "wechat", token, "1", () =>
                {
                    print("连接成功正在申请进入房间");
                    connectRetruen = true;
                    mDoConnectResult = LoginResult;
                    // LoginResult runs from Update 500 ms later instead of inside the login
                    // callback.
                    SetConnectResult(500);
                });

                yield break;
            }
        }

        // A download error shows its message; any other failure, such as a short file, clears the
        // saved login before asking the user to authorize again.
        if (!string.IsNullOrEmpty(www.error))
        {
            UI_Message.GetSingle().SetEndConnectMsg();
            UI_Message.GetSingle().Mees(www.error,3);
        }
        else
        {
            FileIO.SaveLogin("null", "null");
            UI_Message.GetSingle().SetEndConnectMsg();
            UI_Message.GetSingle().Mees("登录失败，请重授权登录",3);
        }
    }
    /// <summary>
    /// Guest login: sends the id with the "local" type and a fixed token. Non-empty text is
    /// required, but the line count is not checked before lines[1] is read.
    /// </summary>
    IEnumerator DownLoadIP(string id)
    {
        StartCoroutine(ConnectTime(5, 3));
        WWW www = new WWW("http://cdn.example/server_pdk.txt");
        yield return www;
        if (www != null)
        {
            if (www.progress >= 1f && string.IsNullOrEmpty(www.error) && www.text.Length > 0)
            {
                string[] lines = www.text.Split('\n');
                AppConfig.host = lines[0].Trim();
                AppConfig.port = int.Parse(lines[1].Trim());
                UI_Message.GetSingle().SetConnectMsg("正在连接...");

                MSystem.Login(id, "local", "1", "1", () =>
                {
                    print("连接成功正在申请进入房间");
                    connectRetruen = true;
                    mDoConnectResult = LoginResult;
                    SetConnectResult(500);
                });

                yield break;
            }
        }
        UI_Message.GetSingle().SetEndConnectMsg();
        UI_Message.GetSingle().Mees("登录失败，请重授权登录",3);
    }

    void ConnectError(byte errorType)
    {
        // The saved login is cleared for every error type, all three types show the same message,
        // and ErrerAutoLogin then retries unless guest mode is on.
        FileIO.SaveLogin("null", "null");
        switch (errorType)
        {
            case 1:
                UI_Message.GetSingle().Mees("登录失败，请重授权登录",3);
                break;
            case 2:
                UI_Message.GetSingle().Mees( "登录失败，请重授权登录",3);
                break;
            case 3:
                UI_Message.GetSingle().Mees( "登录失败，请重授权登录",3);
                break;
        }
        ErrerAutoLogin();
    }

    #endregion

    public void Button_Back()
    {
        AudioManage.Getsinle().SetButtonClick();
        AppManageSingle.SetDownEsc();
        AudioManage.Getsinle().SetButtonStrClick();
    }


    #region-------------------------协议
    public void Button_Mess_Open()
    {
        my_tra.FindChild("Login/Mess").gameObject.SetActive(true);
        Debug.Log("-------1-------DownLoadfile");
        // Opens the agreement panel first, then fills its text when the download completes.
        StartCoroutine(DownLoadfile());
        Debug.Log("-------2-------DownLoadfile");
        AudioManage.Getsinle().SetButtonStrClick();
    }

    IEnumerator DownLoadfile()
    {
        Debug.Log("--------------DownLoadfile");
        StartCoroutine(ConnectTime(5, 3));
        WWW www = new WWW("http://cdn.example/agreement_pdk.txt");
        yield return www;
        string str = www.text;
        // Also cancels the watchdog and any login coroutine that is still running on this
        // component.
        StopAllCoroutines();
        Debug.Log(str + "--------------text");
        if (str != null && str.Length > 0)
        {
            my_tra.FindChild("Login/Mess/Scroll View/Viewport/Content/Text").GetComponent<Text>().text = str;
        }
        else
        {
            // An empty download shows a fixed "no new agreement" text instead.
            my_tra.FindChild("Login/Mess/Scroll View/Viewport/Content/Text").GetComponent<Text>().text = "没有新协议";
        }
    }
    public void Button_Mess_Close()
    {
        my_tra.FindChild("Login/Mess").gameObject.SetActive(false);
        AudioManage.Getsinle().SetButtonStrClick();
    }
    #endregion

    #region------------游客登陆
    /// <summary>
    /// Guest login button: this adds a second five-second watchdog on top of the one started inside
    /// DownLoadIP(id). The InputField overload below does the same with the field's text.
    /// </summary>
    public void Button_Login(string id)
    {
        AudioManage.Getsinle().SetButtonStrClick();
        StartCoroutine(DownLoadIP(id));
        UI_Message.GetSingle().SetConnectMsg("正在连接...");

        StartCoroutine(ConnectTime(5, 3));
    }
    public void Button_Login(InputField id)
    {
        AudioManage.Getsinle().SetButtonClick();
        StartCoroutine(DownLoadIP(id.text));
        UI_Message.GetSingle().SetConnectMsg("正在连接...");

        StartCoroutine(ConnectTime(5, 3));
    }
    #endregion

    /// <summary>
    /// Runs through the deferred call from Update. Code 0 completes the login; code 2 only shows an
    /// md5 message and keeps the saved credentials; every other code, and a missing or failed
    /// result, clears the saved login and goes to ErrerAutoLogin.
    /// </summary>
    void LoginResult()
    {
        UI_Message.GetSingle().SetEndConnectMsg();
        if (MSystem.GetConnectToResult != null && MSystem.GetConnectToResult.isSuccess())
        {
            switch (MSystem.GetConnectToResult.errorCodeID)
            {
                case 0:
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("DestroyLocation");
                    FileIO.SaveLogin(tempUserID, tempToken);
                    // A fresh watchdog, which resets connectRetruen, guards the gate connection
                    // and room join that follow.
                    StartCoroutine(ConnectTime(5, 3));
                    // Handlers are registered and attached to the net manager before StartConnect,
                    // so the connection starts with its handlers already in place.
                    CHandleMgr.GetSingle().RegistAllHandle();
                    MyGameConnect.ClientNetMgr.GetSingle().SetClientSendDataMgr(ClientSendDataMgr.GetSingle(), CHandleMgr.GetSingle());
                    MyGameConnect.ClientNetMgr.GetSingle().StartConnect(MSystem.gateIp, MSystem.gatePort);
                    UI_Message.GetSingle().SetConnectMsg("正在登陆...");
                    ClientSendDataMgr.GetSingle().GetMain().JionRoom();
                    break;
                case 1:
                    FileIO.SaveLogin("null", "null");
                    ErrerAutoLogin();
                    break;
                case 2:
                    UI_Message.GetSingle().Mees("md5错误", 3);
                    break;
                case 3:
                    FileIO.SaveLogin("null", "null");
                    ErrerAutoLogin();
                    break;
                case 4:
                    FileIO.SaveLogin("null", "null");
                    ErrerAutoLogin();
                    break;
                default:
                    FileIO.SaveLogin("null", "null");
                    ErrerAutoLogin();
                    break;
            }
        }
        else
        {
            FileIO.SaveLogin("null", "null");
            ErrerAutoLogin();
        }
    }

    void ErrerAutoLogin()
    {
        // Nothing is retried in guest mode. After a successful authorization the temp credentials
        // are reused directly; otherwise WechatAppLogin runs and, because the saved id was just
        // cleared, requests user info again.
        if (!tourist)
        {
            if (accredit)
            {
                MSystem.Login(tempUserID, "wechat", tempToken, "1", () =>
                {
                    print("连接成功正在申请进入房间");
                    connectRetruen = true;
                    mDoConnectResult = LoginResult;
                    SetConnectResult(500);
                });
            }
            else
            {
                WechatAppLogin();
            }
        }
    }

    //-----------------------------------------------定位回调


    public void LocationSuc(string str)
    {
        // Expects a semicolon-separated string with at least seven fields. Fields 3 and 4 are
        // joined unless they are equal, then fields 5 and 6 are appended, followed by "*****". For
        // example, "a;b;c;X;X;Y;Z" gives "XYZ*****".
        string[] parts = str.Split(';');
        MSystem.locationPath = (parts[3].Equals(parts[4]) ? parts[3] : parts[3] + parts[4]) + parts[5] + parts[6] + "*****";
    }
    public void LocationErr(string str)
    {

    }


    //-----------------------------------------------定位回调
}

/// <summary>
/// Holds one match: its time, its room (deskId), per-player id, score and nkie arrays read by index
/// 0 to 2 in the views, and the list of Batch rounds.
/// </summary>
public class MatchInfo
{
    public int time;
    public int deskId;
    public int[] id;
    public int[] score;
    public string[] nkie;

    public List<Batch> info;

    public MatchInfo(int time, int deskId, int[] id, int[] score, string[] nkie, List<Batch> info)
    {
        this.time = time;
        this.deskId = deskId;
        this.id = id;
        this.score = score;
        this.nkie = nkie;
        this.info = info;

    }
}

/// <summary>
/// Builds the match list from the static matchList. It reuses existing rows and clones the child
/// named "1" when more are needed, and rows beyond the current count are left unchanged.
/// </summary>
public class UI_Main_Record : MonoBehaviour
{
    public static List<MatchInfo> matchList = new List<MatchInfo>();

    void Start()
    {
    }

    public void SetInfo()
    {
        Transform my_tra = transform;
        if (matchList.Count == 0)
        {
            my_tra.FindChild("Scroll View").gameObject.SetActive(false);
            my_tra.FindChild("NoRecord").gameObject.SetActive(true);
            return;
        }
        else
        {
            my_tra.FindChild("Scroll View").gameObject.SetActive(true);
            my_tra.FindChild("NoRecord").gameObject.SetActive(false);
        }
        // Each row is 170 units high. Example: with 3 matches the height is 510, so rows are
        // placed at 170, 0 and −170, centred in the content.
        float height = 170 * matchList.Count;

        if (matchList.Count > my_tra.FindChild("Scroll View/Viewport/Content").childCount)
        {
            int num = matchList.Count - my_tra.FindChild("Scroll View/Viewport/Content").childCount;
            for (int i = 0; i < num; i++)
            {
                GameObject gamo = Instantiate(my_tra.FindChild("Scroll View/Viewport/Content/1").gameObject);
                gamo.transform.SetParent(my_tra.FindChild("Scroll View/Viewport/Content"));
                gamo.transform.localScale = Vector3.one;
            }
        }

        RectTransform content = my_tra.FindChild("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(content.sizeDelta.x, height);

        float posY = height * 0.5f - 170f * 0.5f;
        for (int i = 0; i < matchList.Count; i++)
        {
            RectTransform rest = my_tra.FindChild("Scroll View/Viewport/Content").GetChild(i).GetComponent<RectTransform>();
            rest.anchoredPosition = new Vector2(0, posY);
            posY -= 170f;

            rest.FindChild("index").GetComponent<Text>().text = (i + 1).ToString();
            rest.FindChild("RoomID").GetComponent<Text>().text = matchList[i].deskId.ToString() + "号房间";
            rest.FindChild("Time").GetComponent<Text>().text = "对战时间" + Common.GetTime(matchList[i].time);
            // Exactly three players are assumed for both names and scores.
            for (int j = 0; j < 3; j++)
            {
                rest.FindChild("Name").GetChild(j).GetComponent<Text>().text = matchList[i].nkie[j];
            }
            for (int j = 0; j < 3; j++)
            {
                rest.FindChild("Score").GetChild(j).GetComponent<Text>().text = matchList[i].score[j].ToString();
            }
        }
    }
}

/// <summary>
/// Holds one round of a match: its time, three player scores and a video id.
/// </summary>
public class Batch
{
    public int time;
    public int[] score;
    public int videoId;
    public Batch(int time, int[] score, int videoId)
    {
        this.time = time;
        this.score = score;
        this.videoId = videoId;
    }
}

public class UI_Main_RecordInfo : MonoBehaviour
{
    /// <summary>
    /// Stores the selected match as a 0-based index, while SetInfo receives it 1-based.
    /// </summary>
    public static int currentIndex = 0;
    void Start()
    {

    }

    public void SetInfo(int index)
    {
        currentIndex = index - 1;
        List<Batch> batchList = UI_Main_Record.matchList[index - 1].info;
        Transform my_tra = transform.FindChild("backGround2");

        // Rows are 88.2 units high. Example: 2 rounds give a height of 176.4, so rows sit at 44.1
        // and −44.1. Surplus rows are hidden rather than destroyed, and the loop below reactivates
        // the rows it uses.
        float height = 88.2f * batchList.Count;
        if (batchList.Count > my_tra.FindChild("Scroll View/Viewport/Content").childCount)
        {
            int num = batchList.Count - my_tra.FindChild("Scroll View/Viewport/Content").childCount;
            for (int i = 0; i < num; i++)
            {
                GameObject gamo = Instantiate(my_tra.FindChild("Scroll View/Viewport/Content/1").gameObject);
                gamo.transform.SetParent(my_tra.FindChild("Scroll View/Viewport/Content"));
                gamo.transform.localScale = Vector3.one;
            }
        }
        else
        {
            int num = my_tra.FindChild("Scroll View/Viewport/Content").childCount - batchList.Count;
            for (int i = 0; i < num; i++)
            {
                my_tra.FindChild("Scroll View/Viewport/Content").GetChild(i + batchList.Count).gameObject.SetActive(false);
            }
        }

        my_tra.FindChild("Name/1").GetComponent<Text>().text = UI_Main_Record.matchList[index - 1].nkie[0];
        my_tra.FindChild("Name/2").GetComponent<Text>().text = UI_Main_Record.matchList[index - 1].nkie[1];
        my_tra.FindChild("Name/3").GetComponent<Text>().text = UI_Main_Record.matchList[index - 1].nkie[2];

        RectTransform content = my_tra.FindChild("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(content.sizeDelta.x, height);

        float posY = height * 0.5f - 88.2f * 0.5f;
        for (int i = 0; i < batchList.Count; i++)
        {
            RectTransform rest = my_tra.FindChild("Scroll View/Viewport/Content").GetChild(i).GetComponent<RectTransform>();
            rest.gameObject.SetActive(true);
            rest.anchoredPosition = new Vector2(0, posY);
            posY -= 88.2f;

            rest.FindChild("index").GetComponent<Text>().text = (i + 1).ToString();
            rest.FindChild("luxiang").GetComponent<Text>().text = batchList[i].videoId + "";
            rest.FindChild("time").GetComponent<Text>().text = Common.GetShortTime(batchList[i].time);
            rest.FindChild("score1").GetComponent<Text>().text = batchList[i].score[0].ToString();
            rest.FindChild("score2").GetComponent<Text>().text = batchList[i].score[1].ToString();
            rest.FindChild("score3").GetComponent<Text>().text = batchList[i].score[2].ToString();

        }
    }
}
