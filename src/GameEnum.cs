public enum COLLIDERLAYER
{
    All,
    Card
}

public enum PlayGamePrompt
{
    Null,
    Jiaodizhu,
    Qiangdizhu,
    Bujiao,
    Buqiang,
    Buchu
}

public enum CardType
{
    c0, c1, c2, c3, c31, c32, c123, c1122, c411, c111222, c11122234, c1112223344, c422, c4, cxx
}

/// <summary>
/// Card.type: 3 to 10, J 11, Q 12, K 13, A 14, 2 15, small joker 16, big joker 17.
/// </summary>
public enum CardValue
{
    c3 = 3, c4, c5, c6, c7, c8, c9, c10, c11, c12, c13, c14, c15, c16, c17
}

/// <summary>
/// AudioManage.SetAudio ids: the plain name is the male ("_m") clip, "_女" the default one.
/// </summary>
public enum AudioStruct
{
    叫地主_女 = 0,
    发牌 = 3,
    抢地主_女 = 4,
    不叫_女 = 5,
    不抢_女 = 6,
    出牌 = 48,
    抢地主 = 62,
    叫地主 = 63,
    不叫 = 64,
    不抢 = 65,
    打牌 = 200,
    选中 = 200
}

public class LengthResult
{
    public const int Byte = 1;
    public const int Short = 2;
    public const int Int = 4;
}
