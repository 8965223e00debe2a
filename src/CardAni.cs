/*
 * Shows the cards a seat has just played, and the effect for their card type, under a scene
 * object. Its first three children are seat slots, each holding a row of card images with an
 * Animator, and it also has an "Effect" child. SetCardAni converts the seat to a local view
 * position, lays out the row for that side, fills in the sprites, plays the slot animation, then
 * starts a bomb, straight, chain-of-pairs, plane or rocket effect. ClearCard and CloseEffect hide
 * the rows and the delayed straight and pair effects again. The instance registered in Awake is
 * reached through GetSingle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 出牌动画：卡牌动画 只在出牌的时候调用
/// </summary>
public class CardAni : MonoBehaviour
{
    
    /// <summary>
    /// Set in Awake, so GetSingle returns null until this component's object has awoken.
    /// </summary>
    private static CardAni single;

    private CardAni()
    { }

    public static CardAni GetSingle()
    {
        return single;
    }

    void Awake()
    {
        single = this;
    }

    public void ClearCard(byte pos)//pos 上的玩家数据都要清空
    { 
           //清空数据
        if (pos == 4)//出牌界面清空
	    {
             for (int i = 0; i < 3; i++)
	        {
		        transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
     	    }

            GetSingle().CloseEffect(0);
            GetSingle().CloseEffect(1);
            GetSingle().CloseEffect(2);
	    }
        else
        {
            int LocalPos = Common.GetLocalPos(pos);//本地UI视图位置转换

            transform.GetChild(LocalPos).GetChild(0).GetComponent<Animator>().Play("NulllAni");
            transform.GetChild(LocalPos).GetChild(0).gameObject.SetActive(false);
        }
    
               
    }

    /// <param name="pos">本地视图位置</param>
    /// <param name="cardList"></param>
    /// <param name="cardType"></param>
    public void SetCardAni(int pos, List<LaiziCard> cardList,  CardType cardType)
    {
        pos = Common.GetLocalPos(pos);//转换本地UI视图的位置

        Transform aniTra = transform.GetChild(pos).GetChild(0);
        aniTra.gameObject.SetActive(true);

        float CaredWidth;
        // Local 0 is this player's row, centred. Row 1 is laid out to end at x 0 and row 2 to
        // start at x 0. Each layout returns the row width, which is used to place the effects.
        if (pos == 0)
        {
            CaredWidth = SetMyCardPos(aniTra, cardList.Count);
            aniTra.GetComponent<Animator>().Play("SelfAni");
        }
        else if (pos == 1)
        {
            CaredWidth = SetSecondCardPos(aniTra, cardList.Count);
            aniTra.GetComponent<Animator>().Play("SecondAni");
        }
        else
        {
            CaredWidth = SetThirCardPos(aniTra, cardList.Count);
            aniTra.GetComponent<Animator>().Play("ThirdAni");
        }

        SetCardImage(aniTra, cardList);

        switch (cardType)
        {
            case CardType.c4:
                transform.FindChild("Effect/bomb").GetChild(pos).GetComponent<Animator>().Play("bomb");
                break;
            case CardType.c123:
                Transform straight = transform.FindChild("Effect/straight").GetChild(pos);

                //改变其坐标
                if (pos == 1)
                {
                    Debug.Log(-CaredWidth * 0.5f);
                    straight.GetChild(0).localPosition = new Vector3(-CaredWidth * 0.5f, 0, 0);
                    Debug.Log(straight.GetChild(0).localPosition);

                }
                else if (pos == 2)
                {
                    Debug.Log(CaredWidth * 0.5f);
                    straight.GetChild(0).localPosition = new Vector3(CaredWidth *0.5f, 0, 0);
                    Debug.Log(straight.GetChild(0).localPosition);
                }

                // The straight appears 0.3 seconds after the slot animation starts and stays on
                // until CloseEffect hides it.
                StartCoroutine(waitToSHow(straight.gameObject));
                break;
            case CardType.c1122:
                Transform chainpairs = transform.FindChild("Effect/chainpairs").GetChild(pos);

                if (pos == 1)
                {
                    Debug.Log(-CaredWidth * 0.5f);
                    chainpairs.GetChild(0).localPosition = new Vector3(-CaredWidth * 0.5f, 0, 0);
                    Debug.Log(chainpairs.GetChild(0).localPosition);

                }
                else if (pos == 2)
                {
                    Debug.Log(CaredWidth * 0.5f);
                    chainpairs.GetChild(0).localPosition = new Vector3(CaredWidth * 0.5f, 0, 0);
                    Debug.Log(chainpairs.GetChild(0).localPosition);
                }
                StartCoroutine(waitToSHow(chainpairs.gameObject));
                break;
            // All three plane types share one effect. Seat 1 uses the left plane "Effect/plane/2",
            // and seats 0 and 2 share "Effect/plane/1".
            case CardType.c111222:
            case CardType.c11122234:
            case CardType.c1112223344:
                //播放飞机的特效
                if (pos == 1)
                {
                    //播放左面飞机效果
                    transform.FindChild("Effect/plane/2").GetComponent<Animator>().Play("plane1");

                }
                else//如果是 0和2 一样播放
                { 
                  transform.FindChild("Effect/plane/1").GetComponent<Animator>().Play("plane0");
                }
                break;
            case CardType.cxx:
                transform.FindChild("Effect/rocket").GetComponent<Animator>().Play("rocket");
                break;
        }


    }
    /// <summary>
    /// Runs as a coroutine on this component, so deactivating its object stops the pending show.
    /// </summary>
    IEnumerator waitToSHow(GameObject ob)
    {
        yield return new WaitForSeconds(0.3f);
        ob.SetActive(true);

    }

    //  关闭特效
    public void CloseEffect(int pos)
    {
        pos = Common.GetLocalPos(pos);
        transform.FindChild("Effect/straight").GetChild(pos).gameObject.SetActive(false);
        transform.FindChild("Effect/chainpairs").GetChild(pos).gameObject.SetActive(false);
    }


    /// <summary>
    /// Centres the row with 60-unit spacing and a 105-wide card. For 3 cards the width is
    /// 2*60+105=225 and the x positions are -52.5, 7.5 and 67.5.
    /// </summary>
    private float SetMyCardPos(Transform aniTra, int CardNum)//设置出牌卡牌的位置
    {
        //获取牌的张数

        float CardWidth = (CardNum - 1) * 60 + 105;//

        float addPos = -0.5f * CardWidth + 60;//-+



        for (int i = 0; i < CardNum; i++)
        {

            Debug.Log ("!!!!!!!出的牌的坐标 "+ addPos);
            aniTra.GetChild(i).localPosition = new Vector3(addPos, 0, 0);
            addPos += 60;
        }

        return CardWidth;

    }
    //从右边开始
    private float SetSecondCardPos(Transform aniTra, int CardNum)//设置出牌卡牌的位置
    {
        //获取牌的张数

        float CardWidth = (CardNum - 1) * 60;//

        float addPos = -CardWidth;//-+

        for (int i = 0; i < CardNum; i++)
        {

            Debug.Log("!!!!!!!出的牌的坐标 " + addPos);
            aniTra.GetChild(i).localPosition = new Vector3(addPos, 0, 0);
            addPos += 60;

        }

        return  CardWidth + 105;
    }

    //从左边开始
    private float SetThirCardPos(Transform aniTra, int CardNum)//设置出牌卡牌的位置
    {
        //获取牌的张数


        float addPos = 0;//-+

        for (int i = 0; i < CardNum; i++)
        {

            Debug.Log("!!!!!!!出的牌的坐标 " + addPos);
            aniTra.GetChild(i).localPosition = new Vector3(addPos, 0, 0);
            addPos += 60;

        }

        return (CardNum - 1) * 60  + 105;
    }



    /// <summary>
    /// Turns on one image child for each played card and hides the rest, so the slot needs at least
    /// as many children as there are cards. Laizi cards keep whatever sprite the child already had.
    /// </summary>
    private void SetCardImage( Transform aniTra, List<LaiziCard> cardList)
    {
        
        for (int i = 0; i < aniTra.childCount; i++)
        {
            if (i >= cardList.Count)
            {
                aniTra.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                aniTra.GetChild(i).gameObject.SetActive(true);
         
                if (cardList[i].getIsLaizi()== 1)
                {
                    continue;
                }
                else
                    aniTra.GetChild(i).GetComponent<Image>().sprite = LoadRes.GetCardSprite("Small/b_" + cardList[i].getSrcCard() + "_" + Common.GetTypeOfCard(cardList[i].getSrcCard()));
            }
        }
    }
   
}
