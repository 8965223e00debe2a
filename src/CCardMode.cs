using UnityEngine;
using UnityEngine.UI;
public class CCardMode//牌面
{
    public byte cCardStyle;//花色
    public byte cCardCount;//数目
    /// <summary>
    /// Starts as the "no card" value.
    /// </summary>
    public byte cCardNumber = CCard.NUMBER_NULL;//牌面值

}
