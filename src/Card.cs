/*
 * Holds one hand card's data and moves its linked CardInfo view up or down by 30 local units to
 * show that it is selected. The link is set by CardInfo.SetCardInfo, which must run before
 * SetSelected or SetUnSelect.
 */
using UnityEngine;
using UnityEngine.UI;


public class Card
{
    public string name; //名称 

    public string smallname;  //小的卡牌
    public bool clicked;


    public int count;
    public int index;
    public int onclikCount = 0;//点击次数

    public bool isAdd = false;//是否添加

    public bool isLaizi = false;//癞子

    public int type;

    private Text context;    
    //---------------
    CardInfo cardTra;//卡牌对应的视图
    /// <summary>
    /// True while the card is raised. SetSelected copies it to the view's own up flag on each call.
    /// </summary>
    public bool up;//抬起高度

    public bool rear=true;


    public Card(int count, Text context, string name, string smallName ,int type)
    {
        this.type = type;
        this.count = count;
        this.context = context;
        this.name = name;//色值
        this.smallname = smallName;
    }
    //卡名 
    public void setName(string name)
    {
        this.name = name;
    }

    //获得滚动动画初始位置
    public Rect getSRC()
    {
        // getSRC, getDST and getTempDST each return a zero-sized rectangle at the origin.
        return new Rect(0, 0, 0, 0);
    }

    //获得滚动动画目的位置
    public Rect getDST()
    {
        return new Rect(0, 0, 0, 0);
    }

    public Rect getTempDST()
    {
        return new Rect(0, 0, 0, 0);
    }

    //卡牌花色
    public void setType(int i)
    {
        type = i;
    }

    /*
     * 点击取牌
    */
    public int getOnclikCount()
    {
        return onclikCount;
    }

    public void setOnclikCount(int onclikCount)
    {
        this.onclikCount = onclikCount;
    }

    public bool getIsLaizi()//是否赖子
    {
        return isLaizi;
    }

    public void setIsLaizi(bool isLaizi)
    {
        this.isLaizi = isLaizi;
    }


    public void SetCardTraInfo(CardInfo tra)
    {
        cardTra = tra;
    }


    /// <summary>
    /// Toggles the card. A lowered card moves up 30 and a raised one moves down 30, so two calls
    /// put it back where it started.
    /// </summary>
    public void SetSelected()//点击
    {
        if (cardTra == null)
        {
            Debug.LogError("该卡牌没有对应的TRA");
        }
        if (up)
        {
            cardTra.transform.localPosition -= new Vector3(0, 30, 0);
        }
        else
        {
            cardTra.transform.localPosition += new Vector3(0, 30, 0);

        }
        //卡牌描述状态转换
        up = !up;
        cardTra.up = up;
    }

    /// <summary>
    /// Only lowers, and only when the card is raised, so calling it on a lowered card leaves the
    /// view where it is.
    /// </summary>
    public void SetUnSelect()
    {
        if (cardTra == null)
        {
            Debug.LogError("该卡牌没有对应的TRA");
        }
        if (up)
        {
            cardTra.transform.localPosition -= new Vector3(0, 30, 0);

        }

        up = false;
    }
}
