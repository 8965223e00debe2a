/// <summary>
/// The card styles HelpManager switches on, the same values as CCardManager.card_style_*.
/// </summary>
public class CCardStyle
{
    /// <summary>
    /// Each is a compile-time copy of the CCardManager constant, so it can label a switch case and
    /// holds the same value after a rebuild.
    /// </summary>
    public const byte CCS_Single = CCardManager.card_style_single;
    public const byte CCS_Double = CCardManager.card_style_double;
    public const byte CCS_Three = CCardManager.card_style_three;
    public const byte CCS_Three_Single = CCardManager.card_style_three_single;
    public const byte CCS_Three_Double = CCardManager.card_style_three_double;
    public const byte CCS_Three_List = CCardManager.card_style_three_list;
    public const byte CCS_Three_ListSingle = CCardManager.card_style_three_list_single;
    public const byte CCS_Three_ListDouble = CCardManager.card_style_three_list_double;
    public const byte CCS_Bomb_Single = CCardManager.card_style_bomb_and_single;
    public const byte CCS_Bomb_Double = CCardManager.card_style_bomb_and_double;
    public const byte CCS_Single_List = CCardManager.card_style_single_list;
    public const byte CCS_Double_List = CCardManager.card_style_double_list;
    public const byte CCS_Bomb_Three = CCardManager.card_style_bomb3;
    public const byte CCS_Bomb_Two = CCardManager.card_style_bomb2;
    public const byte CCS_Bomb_One = CCardManager.card_style_bomb1;
}
