/*
 * Shows the player's profile from MSystem fields in Start and sends sex and name changes to the
 * server through MSystem.GetSex and MSystem.GetName. Their callbacks do not touch the UI directly;
 * they arm SetConnectResult(100) and set mDoConnectResult, which Update runs about 100 ms later.
 * The logout and back buttons hand off to UI_DialogManage, and Button_Exit_Enter loads the Login
 * scene directly.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UI_MyInfo : MonoBehaviour
{

    private Transform my_Tra;

    bool ConnectResult;
    DateTime ConnectResultTime;
    ServerTool.DoConnectResult mDoConnectResult;

    private Transform my_HeadTra;

    //--------单例
    private UI_MyInfo() { }
    /// <summary>
    /// Assigned in Awake, so Getsingle works from any other component's Start.
    /// </summary>
    private static UI_MyInfo single;
    public static UI_MyInfo Getsingle()
    {
        return single;
    }
    void Awake()
    {
        single = this;
    }
    // Use this for initialization
    void Start()
    {
        my_Tra = transform;
        my_HeadTra = my_Tra;
        my_HeadTra.FindChild("userText/userNumText").GetComponent<Text>().text = MSystem.playerId.ToString();
        my_HeadTra.FindChild("userNameImag/nameText").GetComponent<Text>().text = MSystem.nikeName;
        my_HeadTra.FindChild("sexImag/sexChoose/manToggle").GetComponent<Toggle>().isOn = MSystem.sex == 1 ? true : false;
        my_HeadTra.FindChild("sexImag/sexChoose/womanToggle").GetComponent<Toggle>().isOn = MSystem.sex == 1 ? false : true;
        my_HeadTra.FindChild("goldImag/nameText").GetComponent<Text>().text = MSystem.gold.ToString();
        my_HeadTra.FindChild("levelImag/nameText").GetComponent<Text>().text = Util.getLevelString(MSystem.exp);
        my_HeadTra.FindChild("fightImag/fightText").GetComponent<Text>().text = MSystem.winTime.ToString() + "胜" + (MSystem.sumTime - MSystem.winTime).ToString() + "负";
        // With no games played this shows "0" without dividing by zero. Example: 1 win out of 4
        // gives 0.25, rounded to two places and multiplied by 100, which shows "25%".
        my_HeadTra.FindChild("winImag/winText").GetComponent<Text>().text = MSystem.sumTime == 0 ? "0" : (Math.Round(((float)MSystem.winTime / (float)MSystem.sumTime), 2) * 100).ToString() + "%";

    }
    // Update is called once per frame
    void Update()
    {
        #region==============处理结果延迟出来显示区(时间 结果  区分)
        if (ConnectResult == true)
        {
            // Uses UtcNow, matching SetConnectResult in this class.
            if (DateTime.UtcNow > ConnectResultTime)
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
        ConnectResult = true;
        ConnectResultTime = DateTime.UtcNow.AddMilliseconds(delayTime);
    }

    #region-------------------------信息先关
    public void Button_Back()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.CloseHeadInfo();
    }
    public void Button_ClickHeadImg()
    {
        Debug.Log("点击头像");
    }
    #endregion

    #region-------------------------退出账号

    public void Button_Exit()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.QuitToLogin_Main(true);
    }
	public void Button_Exit_Esc()
	{
		AudioManage.Getsinle().SetButtonClick();
		UI_DialogManage.QuitToLogin_Main(false);
	}
    public void Button_Exit_Enter()
    {
        Application.LoadLevel("Login");
    }
    #endregion

    #region-------------------------修改用户性别昵称
    public void Button_ChangeName()
    {
        AudioManage.Getsinle().SetButtonClick();
        UI_DialogManage.ChangeName();
    }
    public void Button_ChangeSex(int sex)
    {
        AudioManage.Getsinle().SetButtonClick();
        if (MSystem.sex == sex)  //值一样就不向服务器请求
        {
            return;
        }
        else
        {
            UI_Message.GetSingle().SetConnectMsg("正在修改性别");
            // The server callback only decides which follow-up to run; the UI change happens later
            // through Update.
            MSystem.GetSex((byte)sex, () =>
            {
                if (MSystem.GetConnectToResult == null || !MSystem.GetConnectToResult.isSuccess())
                {
                    Debug.Log("连接错误");
                    SetConnectResult(100);
                    mDoConnectResult = () =>
                    {
                        UI_Message.GetSingle().SetEndConnectMsg();
                        UI_Message.GetSingle().Mees("连接错误", 3.0f);
                    };
                    return;
                }
                SetConnectResult(100);
                mDoConnectResult = () =>
                {

                    UI_Message.GetSingle().SetEndConnectMsg();
                    // The head image is chosen by the new sex and also applied to the header
                    // button in the sibling Main_Game hierarchy.
                    my_HeadTra.FindChild("Img_head").GetComponent<Image>().sprite = LoadRes.GetHeadImage(1, sex == 1, false, false);

                    //右上角的头像
                    my_HeadTra.parent.FindChild("Main_Game/upground/userHeadBtn").GetComponent<Image>().sprite = LoadRes.GetHeadImage(1, sex == 1, false, false);
                    Debug.Log("修改成功");
                };
            });
        }
    }

    public void GetChangeName(string name)
    {
        AudioManage.Getsinle().SetButtonClick();
        Debug.Log(my_HeadTra);
        Debug.Log(my_HeadTra.FindChild("UI_Main/NameChange/Image/InputField"));

        Debug.Log(name);
        // Accepted names are 2 to 8 characters long; null is rejected.
        if (name == null || name.Length < 2 || name.Length > 8)
        {
            Debug.Log(name);

            UI_Message.GetSingle().Mees("名字长度不规范", 2);
        }
        else if (name.Equals(MSystem.nikeName))
        {
            UI_Message.GetSingle().Mees("和更改前一样的名字", 2);
        }
        else
        {
            UI_Message.GetSingle().SetConnectMsg("正在修改");
            MSystem.GetName(name, () =>
            {
                if (MSystem.GetConnectToResult == null || !MSystem.GetConnectToResult.isSuccess())
                {
                    Debug.Log("连接错误");
                    SetConnectResult(100);
                    mDoConnectResult = () =>
                    {
                        UI_Message.GetSingle().SetEndConnectMsg();
                        UI_Message.GetSingle().Mees("连接错误", 3.0f);
                    };
                    return;
                }
                SetConnectResult(100);
                mDoConnectResult = () =>
                {

                    // Updates both this panel and the main screen's name label once the server
                    // confirms.
                    my_HeadTra.FindChild("userNameImag/nameText").GetComponent<Text>().text = name;
                    my_HeadTra.parent.FindChild("Main_Game/upground/userNameText").GetComponent<Text>().text = name;
                    UI_Message.GetSingle().SetEndConnectMsg();
                };
            });
        }
    }
    #endregion

    public void Button_Recharge()
    {
    }
}
