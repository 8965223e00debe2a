/// <summary>
/// Models one card of a 54-card deck from a byte index, deriving its rank and suit, and tracks a
/// laizi flag with its own laizi rank. Call SetIndex first, because it also resets the laizi rank
/// to the card's rank.
/// </summary>
public class CCard
{
    public static byte NUMBER_NULL = 0;
    public static byte NUMBER_3 = 1;
    public static byte NUMBER_4 = 2;
    public static byte NUMBER_5 = 3;
    public static byte NUMBER_6 = 4;
    public static byte NUMBER_7 = 5;
    public static byte NUMBER_8 = 6;
    public static byte NUMBER_9 = 7;
    public static byte NUMBER_10 = 8;
    public static byte NUMBER_J = 9;
    public static byte NUMBER_Q = 10;
    public static byte NUMBER_K = 11;
    public static byte NUMBER_A = 12;
    public static byte NUMBER_2 = 13;

    public static byte NUMBER_SJ = 14;
    public static byte NUMBER_BJ = 15;

    public static byte COLOR_SQUAL = 1;
    public static byte COLOR_FLOOR = 2;
    public static byte COLOR_RED = 3;
    public static byte COLOR_BLACK = 4;

    byte nIndex = NUMBER_NULL;
    byte nNumber = NUMBER_NULL;
    byte nColor = 0;
    bool bIsLaizi = false;
    byte nLaiziNumber = NUMBER_NULL;

    public void SetIndex(byte index)
    {
        nIndex = index;
        // Jokers get rank 14 or 15 and keep their current color, which is 0 for a new card.
        if (index == 52)
        {
            nNumber = NUMBER_SJ;
        }
        else if (index == 53)
        {
            nNumber = NUMBER_BJ;
        }
        else
        {
            // Four consecutive indices share a rank. For example, index 7 gives rank 2 (NUMBER_4)
            // and color 4.
            nNumber = (byte)(index / 4 + 1);
            nColor = (byte)(index % 4 + 1);
        }
        // The laizi rank defaults to the real rank until SetLaiziNumber overrides it.
        nLaiziNumber = nNumber;
    }

    public byte GetIndex()
    {
        return nIndex;
    }
    public byte GetNumber()
    {
        return nNumber;
    }

    public byte GetColor()
    {
        return nColor;
    }

    public void SetLaizi(bool bValue)
    {
        bIsLaizi = bValue;
        // Setting or clearing the flag resets the laizi rank, so any override must come
        // afterwards.
        SetLaiziNumber(GetNumber());
    }

    public bool GetLaizi()
    {
        return bIsLaizi;
    }

    public void SetLaiziNumber(byte bValue)
    {
        nLaiziNumber = bValue;
    }

    public byte GetLaiziNumber()
    {
        return nLaiziNumber;
    }
}
