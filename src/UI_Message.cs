/*
 * Shows short fading text messages, and a panel while connecting, using the children "mesBox" and
 * "Connect". Mees sets the text and records the time. Each Update fades the text and box together
 * and hides them once the duration has passed. The instance registered in Awake is reached through
 * GetSingle.
 */
using UnityEngine;
using UnityEngine.UI;

//调节与服务器断开的message
public class UI_Message : MonoBehaviour
{
    private static UI_Message single;

    private GameObject messageBox;

    private Text mesBoxText;
    private Image mesBoxImage;

    Transform my_Tra;

    private bool m_enable;
    private float showTime = 0.0f;
    private float showingTime = 0.0f;

    public static UI_Message GetSingle()
    {
        return single;
    }

    void Awake()
    {
        single = this;
        my_Tra = transform;
        mesBoxText = my_Tra.FindChild("mesBox/mesBoxText").GetComponent<Text>();
        messageBox = my_Tra.FindChild("mesBox").gameObject;
        mesBoxImage = messageBox.GetComponent<Image>();
    }

	void Start () 
    {
	
	}
	public void Mees(string str, float time = 1.5f)
    {
        if(my_Tra==null)
        {
            return;
        }
        //过滤系统id
        if (str.Contains("System"))
        {
            return;
        }
        mesBoxText.text = str;
        messageBox.SetActive(true);
        // Each message resets the position, start time and duration, so a new message replaces the
        // one showing.
        messageBox.transform.localPosition = new Vector3(0, -112, 0);
        Debug.Log(str);
        showTime = Time.time;   //记录时间
        showingTime = time;   //持续时间
        m_enable = true;
	}
	// Update is called once per frame
	void Update () 
    {
        if (m_enable)
        {
            SetColor();                 
            if(Time.time-showTime>showingTime)    //差时器大于时间轴，就停止
            {
                m_enable = false;
                messageBox.SetActive(false);
            }
        }
	}

    void SetColor()
    {
        // Falls linearly from 1 to 0 over the duration: with 1.5 seconds, alpha is 0.5 after 0.75
        // seconds.
        float alpha = (showingTime + showTime - Time.time) / showingTime;
        mesBoxText.color = new Color(1, 1, 1, alpha);
        mesBoxImage.color = new Color(1, 1, 1, alpha);
    }

    #region 网络连接加载显示
    public void SetConnectMsg(string str)
    {
        if(my_Tra==null)
        {
            return;
        }
        my_Tra.FindChild("Connect/background/Text").GetComponent<Text>().text = str;
        my_Tra.FindChild("Connect").gameObject.SetActive(true);

    }
    public void SetEndConnectMsg()
    {
        if (my_Tra == null)
        {
            return;
        }
        my_Tra.FindChild("Connect").gameObject.SetActive(false);
    }
    #endregion
}
