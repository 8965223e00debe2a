/*
 * Fills a three-tab task panel from a server reply and keeps the tab buttons and scroll views in
 * step. OnEnable requests the tasks, and the reply callback parses them into taskList by category.
 * The callback then arms a 100 ms timer and stores the UI refresh in mDoConnectResult. Once the
 * timer has passed, Update runs that refresh, which lays out each category's scroll view and shows
 * the open tab. Button_OpenIndex switches tabs by swapping the two affected button sprites and the
 * visible scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UI_Task : MonoBehaviour
{
    #region FirstMethod

    /// <summary>
    /// Set in Awake to the latest instance; Getsingle returns null until an Awake has run.
    /// </summary>
    private static UI_Task single;

    //服务器交互信息
    bool ConnectResult = false;
    /// <summary>
    /// The UTC moment after which Update runs mDoConnectResult; it is only read while ConnectResult
    /// is true.
    /// </summary>
    DateTime ConnectResultTime;
    private ServerTool.DoConnectResult mDoConnectResult;

    /// <summary>
    /// Lists 0 and 1 hold the tasks whose category byte is 0 or 1, and list 2 holds every other
    /// category.
    /// </summary>
    public List<List<Task>> taskList = new List<List<Task>>();         //分类任务集合

    //按钮信息
    public byte mOpenIndex;

    Transform m_myTra;

    UI_Task() { }

    public static UI_Task Getsingle()
    {
        return single;
    }

    void Awake()
    {
        single = this;
    }

    /// <summary>
    /// Arms the deferred refresh: a delay of 100 sets the time 100 ms from now, and the first
    /// Update past it runs mDoConnectResult once.
    /// </summary>
    void SetConnectResult(int delayTime)
    {
        ConnectResult = true;

        ConnectResultTime = DateTime.UtcNow.AddMilliseconds(delayTime);
    }
    #endregion


    void Start()
    {
        m_myTra = transform;

        // The parser and SetTypeInfo index taskList[0] to taskList[2], so these three lists must
        // exist before either of them runs.
        taskList.Add(new List<Task>());
        taskList.Add(new List<Task>());
        taskList.Add(new List<Task>());

    }

    void Update()
    {
        if (ConnectResult)
        {
            if (DateTime.UtcNow > ConnectResultTime)
            {
                // The flag is cleared before the callback is invoked, so each SetConnectResult
                // fires it only once.
                ConnectResult = false;      //情况 停止检测

                if (mDoConnectResult != null)
                    mDoConnectResult();
            }
        }
    }

    /// <summary>
    /// 按钮选择
    /// </summary>
    /// <param name="index">0 日常 1 新手 2 成就</param>
    public void Button_OpenIndex(int index)
    {
        // Reselecting the tab that is already open changes nothing.
        if (index == mOpenIndex)
            return;

        // Only the previous tab is reset to normal and the new one set to pressed: going from 0 to
        // 2 resets LeftBtn, presses RightBtn and shows Scroll View2. An index outside 0 to 2
        // changes no sprite, but it is still stored and hides all three views.
        if (mOpenIndex == 0)
        {
            m_myTra.FindChild("Upbg/LeftBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(false, mOpenIndex);
        }
        else if (mOpenIndex == 1)
        {
            m_myTra.FindChild("Upbg/CenterBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(false, mOpenIndex);
        }
        else if (mOpenIndex == 2)
        {
            m_myTra.FindChild("Upbg/RightBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(false, mOpenIndex);
        }

        if (index == 0)
        {
            m_myTra.FindChild("Upbg/LeftBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(true, (byte)index);
        }
        else if (index == 1)
        {
            m_myTra.FindChild("Upbg/CenterBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(true, (byte)index);
        }
        else if (index == 2)
        {
            m_myTra.FindChild("Upbg/RightBtn").GetComponent<Image>().sprite = LoadRes.GetShowIndex(true, (byte)index);
        }

        mOpenIndex = (byte)index;

        SetTypeShow(mOpenIndex);
    }

    /// <summary>
    /// 唤醒执行查询
    /// </summary>
    void OnEnable()
    {
        MSystem.getTask(delegate
            {
                if (MSystem.GetConnectToResult != null
                    && MSystem.GetConnectToResult.isSuccess())    //成功
                {
                    // Reply layout: a 4-byte count, then per task id(4), index(1), state(1),
                    // gold(4), data1(4), data2(4), infoLength(4) and infoLength bytes of UTF-8.
                    // That is 22 fixed bytes plus the text, so a 6-byte info moves start by 28.
                    int count = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, 0, 4));
                    LogUtils.debug("getTask", "count=" + count);
                    // page records whether the reply held any tasks at all.
                    if (count == 0)
                        MSystem.GetConnectToResult.page = false;
                    else
                        MSystem.GetConnectToResult.page = true;
                    // The offset of the first task, just past the 4-byte count.
                    int start = 4;
                    // Each opening reads the tasks anew.
                    foreach (List<Task> list in taskList) list.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        int tempId = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 4));

                        start += 4;

                        byte tempIndex = Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 1)[0];

                        start += 1;

                        byte tempState = Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 1)[0];

                        start += 1;

                        int tempGold = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 4));

                        start += 4;

                        int tempData1 = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 4));

                        start += 4;

                        int tempData2 = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 4));

                        start += 4;

                        int tempInfoLength = Util.lBytesToInt(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, 4));

                        start += 4;

                        string tempInfo = ServerTool.GetUTF8(Util.getPartOfBytes(MSystem.GetConnectToResult.data, start, tempInfoLength));

                        start += tempInfoLength;

                        // The category byte picks the list, and any value other than 0 or 1 lands
                        // in list 2. Task takes data2 before the text and id, and data1 last,
                        // which differs from the order on the wire.
                        if (tempIndex == 0)
                        {
                            taskList[0].Add(new Task(tempIndex, tempState, tempGold, tempData2, tempInfo, tempId, tempData1));
                        }
                        else if (tempIndex == 1)
                        {
                            taskList[1].Add(new Task(tempIndex, tempState, tempGold, tempData2, tempInfo, tempId, tempData1));
                        }
                        else
                        {
                            taskList[2].Add(new Task(tempIndex, tempState, tempGold, tempData2, tempInfo, tempId, tempData1));
                        }
                    }

                    // The panel is redrawn from Update rather than here. The timer is armed and
                    // the refresh is stored, and Update calls it about 100 ms later.
                    SetConnectResult(100);

                    mDoConnectResult = delegate()
                    {
                        SetTaskInfo();

                        SetTypeShow(mOpenIndex);
                    };
                }
                else
                {
                    Debug.Log("获取任务记录失败");
                }
            });
    }

    /// <summary>
    /// 查询设置
    /// </summary>
    public void SetTaskInfo()
    {
        // Each category is laid out in its own scroll view, Scroll View0 to Scroll View2.
        SetTypeInfo(0);
        SetTypeInfo(1);
        SetTypeInfo(2);
    }


    void SetTypeShow(int index)
    {
        // Exactly one view is shown for an index from 0 to 2, and any other index hides all three.
        m_myTra.FindChild("Scroll View0").gameObject.SetActive(index == 0);
        m_myTra.FindChild("Scroll View1").gameObject.SetActive(index == 1);
        m_myTra.FindChild("Scroll View2").gameObject.SetActive(index == 2);
    }

    void SetTypeInfo(int index)
    {
        // With no tasks, the early return keeps the content size and rows from the last layout.
        if (taskList[index].Count == 0)
            return;
        //设置列表数值
        float height = 150 * taskList[index].Count;     //每个高度 150 个数  总共的高度

        // Rows are cloned from the template child Achievement1 until there are as many children as
        // tasks. Children beyond the task count are left as they are.
        if (m_myTra.FindChild("Scroll View" + index + "/Viewport/Content").childCount < taskList[index].Count)
        {
            //添加
            int addNum = taskList[index].Count - m_myTra.FindChild("Scroll View" + index + "/Viewport/Content").childCount;
            for (int i = 0; i < addNum; i++)
            {
                GameObject tempAch = Instantiate(m_myTra.FindChild("Scroll View" + index + "/Viewport/Content/Achievement1").gameObject);
                tempAch.transform.SetParent(m_myTra.FindChild("Scroll View" + index + "/Viewport/Content"));
                tempAch.transform.localScale = Vector3.one;
            }
        }

        RectTransform tempContent = m_myTra.FindChild("Scroll View" + index + "/Viewport/Content").GetComponent<RectTransform>();

        tempContent.sizeDelta = new Vector2(tempContent.sizeDelta.x, height);

        // Rows are 150 high and placed from the top: with 4 tasks the content is 600 high, and the
        // rows sit at 225, 75, -75 and -225.
        float nextY = height * 0.5f - 75f;      //起始值

        for (int i = 0; i < taskList[index].Count; i++)
        {
            RectTransform tempAch = m_myTra.FindChild("Scroll View" + index + "/Viewport/Content").GetChild(i).GetComponent<RectTransform>();

            tempAch.anchoredPosition = new Vector2(-8.5f, nextY);
            nextY -= 150f;

            tempAch.FindChild("btText").GetComponent<Text>().text = taskList[index][i].getInfo();

            tempAch.FindChild("jindutiao/jinduxians/Num1").GetComponent<Text>().text = taskList[index][i].getData1().ToString();
            tempAch.FindChild("jindutiao/jinduxians/Num2").GetComponent<Text>().text = taskList[index][i].getData2().ToString();

            // Progress is data1 over data2, so 3 of 5 gives 0.6; a data2 of 0 gives infinity or
            // NaN rather than an exception.
            tempAch.FindChild("jindutiao").GetComponent<Slider>().value = (float)taskList[index][i].getData1() / (float)taskList[index][i].getData2();

            tempAch.FindChild("GoldImg/GoldNum").GetComponent<Text>().text = taskList[index][i].getGold().ToString();

            // The state (0, 1 or 2) picks the claim-button sprite. Only state 1 makes the button
            // clickable.
            tempAch.FindChild("NoBtn").GetComponent<Image>().sprite = LoadRes.GetButtonIndex(taskList[index][i].getState());

            tempAch.FindChild("NoBtn").GetComponent<Button>().enabled = taskList[index][i].getState() == 1;

        }
    }
}
