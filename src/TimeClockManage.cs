/*
 * Shows a countdown clock under this object, where child i is the clock for pos i. Awake stores
 * the instance for GetSingle, and Start stores the transform, so setShowClock needs Start to have
 * run. Each call cancels any running countdown; pos 0 to 2 then restarts it from server_time on
 * that child and hides the other two.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeClockManage : MonoBehaviour
{
    private Transform my_tra;
    private Text time_Text;
    public byte server_time;
    private int timeNum;
    private static TimeClockManage single;
    private int currentPos;
    private TimeClockManage()
    {
    }
    public static TimeClockManage GetSingle()
    {
        return TimeClockManage.single;
    }
    private void Awake()
    {
        TimeClockManage.single = this;
    }
    private void Start()
    {
        this.my_tra = transform;
    }
    public void setShowClock(int pos)
    {
        // During a replay the clocks are left as they are.
        if (StepPlayGame.isStepPlayGame)
        {
            return;
        }
        UnityEngine.Debug.Log("！！！！！！！闹钟" + pos);
        CancelInvoke("SetTimeText");
        // Pos 4 hides every child and starts no countdown.
        if (pos == 4)
        {
            foreach (Transform child in this.my_tra)
            {
                child.gameObject.SetActive(false);
            }
            return;
        }
        UnityEngine.Debug.Log("！！！！！！！闹钟" + pos);
        for (int i = 0; i < 3; i++)
        {
            if (pos == i)
            {
                this.timeNum = this.server_time;
                this.time_Text = this.my_tra.GetChild(i).FindChild("Time").GetComponent<Text>();
                InvokeRepeating("SetTimeText", 0f, 1f);
                UI_PlayGame.GetSingle().m_dataManage.nextCountdownText = false;
                this.my_tra.GetChild(i).gameObject.SetActive(true);
                this.currentPos = pos;
            }
            else
            {
                this.my_tra.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    private void SetTimeText()
    {
        // Worked example: server_time 3 shows 3, 2 and 1 with sound and vibration for pos 0, then
        // 0 silently, and stays at 0 because timeNum is clamped.
        if (this.currentPos == 0 && this.timeNum < 4 && this.timeNum > 0)
        {
            AudioManage.Getsinle().SetAudio(49, 5f);
            Handheld.Vibrate();
        }
        this.time_Text.text = this.timeNum.ToString();
        this.timeNum--;
        if (this.timeNum < 0)
        {
            this.timeNum = 0;
        }
    }
}
