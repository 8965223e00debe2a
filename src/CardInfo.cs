/*
 * Sits on a card's view object so that a raycast hit can reach its Card; SetCardInfo links that
 * Card back to this view.
 */
using UnityEngine;



/// <summary>
/// 卡牌信息类挂载在卡牌视图中，用于检查到卡牌类
/// 用于射线检测选择卡牌，和卡牌逻辑连接
/// </summary>
public class CardInfo : MonoBehaviour 
{
    public Card mCardInfo;//卡牌信息

    public bool up;

    public void SetCardInfo(Card info)
    {
        mCardInfo = info;
        info.SetCardTraInfo(this);
    }
}
