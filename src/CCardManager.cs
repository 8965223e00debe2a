/*
 * Sorts a set of played card indices into every pattern they can form and decides whether a play
 * beats the pattern already on the desk. Cards whose number equals the given wildcard number count
 * as wildcards. CheckCardMode sorts the indices from high to low, wraps them in CCard objects and
 * splits wildcards from natural cards. It then runs the Is* detectors that suit the card count;
 * each returns the pattern's top rank or CCard.NUMBER_NULL. Most detectors group naturals with
 * GetOneTowThreeFour and spend wildcards to fill gaps or lift groups, so they depend on that
 * descending order. CanBig compares the candidate modes with the desk mode by style, where styles
 * from card_style_bomb3 upward outrank the rest.
 */
using System.Collections.Generic;

public class CCardManager
{
	/// <summary>
	/// CanBig treats a desk mode with this style as an open lead that any recognized play beats.
	/// </summary>
	public const byte card_style_error = 0;

	public const byte card_style_single = 1;

	public const byte card_style_double = 2;

	public const byte card_style_three = 3;

	public const byte card_style_three_single = 4;

	public const byte card_style_three_double = 5;

	public const byte card_style_three_list = 6;

	public const byte card_style_three_list_single = 7;

	public const byte card_style_three_list_double = 8;

	public const byte card_style_bomb_and_single = 9;

	public const byte card_style_bomb_and_double = 10;

	public const byte card_style_single_list = 11;

	public const byte card_style_double_list = 12;

	/// <summary>
	/// Styles from here upward are bombs, and CanBig ranks them by style value. A rocket beats a
	/// four-wildcard bomb (bomb1), which beats a natural bomb (bomb2), which beats a mixed bomb
	/// (bomb3).
	/// </summary>
	public const byte card_style_bomb3 = 13;

	public const byte card_style_bomb2 = 14;

	public const byte card_style_bomb1 = 15;

	public const byte card_style_rocket = 16;

	/// <summary>
	/// Returns true when at least one reading of the played cards beats the desk mode. If
	/// CheckCardMode finds no pattern, the loop never runs and the result is false, even against an
	/// open desk.
	/// </summary>
	public static bool CanBig(byte[] byteCard, byte laiziCard, CCardMode deskMode)
	{
		List<CCardMode> modes = CCardManager.CheckCardMode(byteCard, laiziCard);
		for (int i = 0; i < modes.Count; i++)
		{
			CCardMode cCardMode = modes[i];
			// An open desk (style 0) accepts any recognized pattern.
			if (deskMode.cCardStyle == 0)
			{
				return true;
			}
			// The same style and length with a higher top rank wins. This also settles two bombs
			// of one style, since every bomb has count 4 and the rocket has count 2.
			if (cCardMode.cCardStyle == deskMode.cCardStyle && cCardMode.cCardCount == deskMode.cCardCount && cCardMode.cCardNumber > deskMode.cCardNumber)
			{
				return true;
			}
			// Any bomb or rocket beats a non-bomb, whatever its length or rank.
			if (deskMode.cCardStyle < card_style_bomb3 && cCardMode.cCardStyle >= card_style_bomb3)
			{
				return true;
			}
			// Between bombs a higher style value wins outright, so a bomb2 (14) beats any bomb3
			// (13).
			if (deskMode.cCardStyle >= card_style_bomb3 && cCardMode.cCardStyle > deskMode.cCardStyle)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns every pattern the cards can form, so one hand may yield several modes. For example,
	/// three equal naturals plus one wildcard give both a bomb3 and a three_single entry, and
	/// CanBig accepts the hand if any of them wins. The sort reorders the caller's array in place.
	/// </summary>
	public static List<CCardMode> CheckCardMode(byte[] byteCard, byte laiziCard)
	{
		// The sort is descending, so the natural and wildcard lists built below keep high-to-low
		// order and every detector reads index 0 as the top card.
		CCardManager.Sort(ref byteCard);
		List<CCardMode> modes = new List<CCardMode>();
		List<CCard> cards = new List<CCard>();
		List<CCard> laizi = new List<CCard>();
		List<CCard> normal = new List<CCard>();
		for (int i = 0; i < byteCard.Length; i++)
		{
			CCard cCard = new CCard();
			cCard.SetIndex(byteCard[i]);
			// A card becomes a wildcard by its number alone, so every card with that number
			// counts.
			if (cCard.GetNumber() == laiziCard)
			{
				cCard.SetLaizi(true);
			}
			cards.Add(cCard);
		}
		// laizi receives the wildcards and normal the natural cards. The helpers below take
		// (natural, wildcard) in that order.
		CCardManager.GetLaiziNormal(ref cards, ref laizi, ref normal);
		// Counts with no case, such as 0, 13, 17, 19 or above 20, leave the list empty.
		switch (cards.Count)
		{
		case 1:
		{
			CCardMode mode = new CCardMode
			{
				cCardCount = 1,
				cCardNumber = cards[0].GetNumber(),
				cCardStyle = card_style_single
			};
			modes.Add(mode);
			break;
		}
		case 2:
		{
			// IsRocket gets all cards rather than the natural/wildcard split.
			byte number = CCardManager.IsRocket(cards);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 2,
					cCardNumber = number,
					cCardStyle = card_style_rocket
				};
				modes.Add(mode);
			}
			number = CCardManager.IsDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 2,
					cCardNumber = number,
					cCardStyle = card_style_double
				};
				modes.Add(mode);
			}
			break;
		}
		case 3:
		{
			byte number = CCardManager.IsThree(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 3,
					cCardNumber = number,
					cCardStyle = card_style_three
				};
				modes.Add(mode);
			}
			break;
		}
		case 4:
		{
			// The three bomb detectors exclude one another by wildcard count: four wildcards, no
			// wildcards with four equal naturals, or one to three wildcards completing the
			// naturals.
			byte number = CCardManager.IsBomb1(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 4,
					cCardNumber = number,
					cCardStyle = card_style_bomb1
				};
				modes.Add(mode);
			}
			number = CCardManager.IsBomb2(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 4,
					cCardNumber = number,
					cCardStyle = card_style_bomb2
				};
				modes.Add(mode);
			}
			number = CCardManager.IsBomb3(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 4,
					cCardNumber = number,
					cCardStyle = card_style_bomb3
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 4,
					cCardNumber = number,
					cCardStyle = card_style_three_single
				};
				modes.Add(mode);
			}
			break;
		}
		case 5:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 5,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 5,
					cCardNumber = number,
					cCardStyle = card_style_three_double
				};
				modes.Add(mode);
			}
			break;
		}
		case 6:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 6,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 6,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 6,
					cCardNumber = number,
					cCardStyle = card_style_three_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsFourSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 6,
					cCardNumber = number,
					cCardStyle = card_style_bomb_and_single
				};
				modes.Add(mode);
			}
			break;
		}
		// Seven and eleven cards can only be a straight; the count comes from the input length,
		// which equals cards.Count.
		case 7:
		case 11:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = (byte)byteCard.Length,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			break;
		}
		case 8:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 8,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 8,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 8,
					cCardNumber = number,
					cCardStyle = card_style_three_list_single
				};
				modes.Add(mode);
			}
			number = CCardManager.IsFourDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 8,
					cCardNumber = number,
					cCardStyle = card_style_bomb_and_double
				};
				modes.Add(mode);
			}
			break;
		}
		case 9:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 9,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 9,
					cCardNumber = number,
					cCardStyle = card_style_three_list
				};
				modes.Add(mode);
			}
			break;
		}
		case 10:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 10,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 10,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 10,
					cCardNumber = number,
					cCardStyle = card_style_three_list_double
				};
				modes.Add(mode);
			}
			break;
		}
		case 12:
		{
			byte number = CCardManager.IsSingleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 12,
					cCardNumber = number,
					cCardStyle = card_style_single_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 12,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 12,
					cCardNumber = number,
					cCardStyle = card_style_three_list_single
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 12,
					cCardNumber = number,
					cCardStyle = card_style_three_list
				};
				modes.Add(mode);
			}
			break;
		}
		case 14:
		{
			byte number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 14,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			break;
		}
		case 15:
		{
			byte number = CCardManager.IsThreeList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 15,
					cCardNumber = number,
					cCardStyle = card_style_three_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 15,
					cCardNumber = number,
					cCardStyle = card_style_three_list_double
				};
				modes.Add(mode);
			}
			break;
		}
		case 16:
		{
			byte number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 16,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 16,
					cCardNumber = number,
					cCardStyle = card_style_three_list_single
				};
				modes.Add(mode);
			}
			break;
		}
		case 18:
		{
			byte number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 18,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 18,
					cCardNumber = number,
					cCardStyle = card_style_three_list
				};
				modes.Add(mode);
			}
			break;
		}
		case 20:
		{
			byte number = CCardManager.IsDoubleList(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 20,
					cCardNumber = number,
					cCardStyle = card_style_double_list
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListSingle(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 20,
					cCardNumber = number,
					cCardStyle = card_style_three_list_single
				};
				modes.Add(mode);
			}
			number = CCardManager.IsThreeListDouble(normal, laizi);
			if (number != CCard.NUMBER_NULL)
			{
				CCardMode mode = new CCardMode
				{
					cCardCount = 20,
					cCardNumber = number,
					cCardStyle = card_style_three_list_double
				};
				modes.Add(mode);
			}
			break;
		}
		}
		return modes;
	}

	private static byte IsRocket(List<CCard> cardAarr)
	{
		if (cardAarr[0].GetNumber() == CCard.NUMBER_BJ && cardAarr[1].GetNumber() == CCard.NUMBER_SJ)
		{
			return CCard.NUMBER_BJ;
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// With one wildcard the lone natural sets the rank; with two wildcards they pair on their own
	/// number.
	/// </summary>
	private static byte IsDouble(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (laizi.Count == 0)
		{
			if (cardAarr[0].GetNumber() == cardAarr[1].GetNumber())
			{
				return cardAarr[0].GetNumber();
			}
		}
		else
		{
			if (laizi.Count == 1)
			{
				return cardAarr[0].GetNumber();
			}
			if (laizi.Count == 2)
			{
				return laizi[0].GetNumber();
			}
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// With no wildcards, the first and third sorted naturals must match, which forces the middle
	/// one too. One wildcard needs the two naturals equal, two wildcards take the lone natural's
	/// rank, and three wildcards form the triple on their own number.
	/// </summary>
	private static byte IsThree(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (laizi.Count == 0)
		{
			if (cardAarr[0].GetNumber() == cardAarr[2].GetNumber())
			{
				return cardAarr[0].GetNumber();
			}
		}
		else if (laizi.Count == 1)
		{
			if (cardAarr[0].GetNumber() == cardAarr[1].GetNumber())
			{
				return cardAarr[0].GetNumber();
			}
		}
		else
		{
			if (laizi.Count == 2)
			{
				return cardAarr[0].GetNumber();
			}
			return laizi[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	private static byte IsBomb1(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (laizi.Count == 4)
		{
			return laizi[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	private static byte IsBomb2(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (cardAarr.Count == 4 && cardAarr[0].GetNumber() == cardAarr[3].GetNumber())
		{
			return cardAarr[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Mixed bomb: wildcards fill up three, two or one equal naturals. With three wildcards the
	/// lone natural must be at most NUMBER_2, which rules out the cards GetJokeNumber2 would place
	/// in its joke list.
	/// </summary>
	private static byte IsBomb3(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (laizi.Count == 1)
		{
			if (cardAarr[0].GetNumber() == cardAarr[2].GetNumber())
			{
				return cardAarr[0].GetNumber();
			}
		}
		else if (laizi.Count == 2)
		{
			if (cardAarr[0].GetNumber() == cardAarr[1].GetNumber())
			{
				return cardAarr[0].GetNumber();
			}
		}
		else if (laizi.Count == 3 && cardAarr[0].GetNumber() <= CCard.NUMBER_2)
		{
			return cardAarr[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Four cards as a triple plus one kicker, returning the triple's rank.
	/// </summary>
	private static byte IsThreeSingle(List<CCard> cardAarr, List<CCard> laizi)
	{
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		List<CCard> jokers = new List<CCard>();
		List<CCard> twos = new List<CCard>();
		List<CCard> belowTwo = new List<CCard>();
		// Cards above NUMBER_2 go to jokers and are ignored here. The NUMBER_2 cards are
		// regrouped by hand below, because only cards below NUMBER_2 are grouped by
		// GetOneTowThreeFour.
		CCardManager.GetJokeNumber2(ref cardAarr, ref jokers, ref twos, ref belowTwo);
		CCardManager.GetOneTowThreeFour(ref belowTwo, ref singles, ref pairs, ref triples, ref quads);
		// Twos are added to the group matching their count. Four twos return NUMBER_NULL here,
		// because IsBomb2 reports that hand.
		if (twos.Count != 1)
		{
			if (twos.Count != 2)
			{
				if (twos.Count != 3)
				{
					if (twos.Count == 4)
					{
						return CCard.NUMBER_NULL;
					}
				}
				else
				{
					triples.AddRange(twos);
				}
			}
			else
			{
				pairs.AddRange(twos);
			}
		}
		else
		{
			singles.AddRange(twos);
		}
		// The group lists count cards, so triples.Count == 3 means one triple and pairs.Count == 2
		// means one pair.
		if (laizi.Count == 0)
		{
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
		}
		else if (laizi.Count == 1)
		{
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
			// One pair plus the wildcard makes the triple, and the other natural is the kicker.
			if (pairs.Count == 2)
			{
				return pairs[0].GetNumber();
			}
		}
		else if (laizi.Count == 2 && singles.Count != 0)
		{
			// Two wildcards lift the first single, which is the highest, to a triple; the other
			// natural is the kicker.
			return singles[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Five cards as a triple plus a pair; a top natural above NUMBER_2 rejects the hand. When
	/// wildcards let either group become the triple, the higher rank is returned. For example,
	/// naturals 9,9,5 with two wildcards give pairs [9,9] and singles [5], and the result is 9: a
	/// triple of 9s plus a pair of 5s.
	/// </summary>
	private static byte IsThreeDouble(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (cardAarr[0].GetNumber() > CCard.NUMBER_2)
		{
			return CCard.NUMBER_NULL;
		}
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		CCardManager.GetOneTowThreeFour(ref cardAarr, ref singles, ref pairs, ref triples, ref quads);
		if (laizi.Count == 0)
		{
			if (triples.Count == 3 && pairs.Count == 2)
			{
				return triples[0].GetNumber();
			}
		}
		else if (laizi.Count == 1)
		{
			// Two natural pairs: one wildcard lifts the higher pair to the triple.
			if (pairs.Count == 4)
			{
				return pairs[0].GetNumber();
			}
			if (triples.Count == 3 && singles.Count == 1)
			{
				return triples[0].GetNumber();
			}
		}
		else if (laizi.Count == 2)
		{
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
			if (pairs.Count == 2 && singles.Count == 1)
			{
				return (singles[0].GetNumber() <= pairs[0].GetNumber()) ? pairs[0].GetNumber() : singles[0].GetNumber();
			}
		}
		else if (laizi.Count == 3)
		{
			if (pairs.Count == 2)
			{
				return (laizi[0].GetNumber() <= pairs[0].GetNumber()) ? pairs[0].GetNumber() : laizi[0].GetNumber();
			}
			if (singles.Count == 2)
			{
				return singles[0].GetNumber();
			}
		}
		else
		{
			// Four wildcards leave one natural single, and the triple goes to the higher of that
			// single and the wildcards' own number.
			return (laizi[0].GetNumber() <= singles[0].GetNumber()) ? singles[0].GetNumber() : laizi[0].GetNumber();
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Six cards as four of a kind plus two kickers. Unlike IsThreeSingle, four twos are kept as a
	/// quad. Jokers are set aside, so they can only serve as kickers.
	/// </summary>
	private static byte IsFourSingle(List<CCard> cardAarr, List<CCard> laizi)
	{
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		List<CCard> jokers = new List<CCard>();
		List<CCard> twos = new List<CCard>();
		List<CCard> belowTwo = new List<CCard>();
		CCardManager.GetJokeNumber2(ref cardAarr, ref jokers, ref twos, ref belowTwo);
		CCardManager.GetOneTowThreeFour(ref belowTwo, ref singles, ref pairs, ref triples, ref quads);
		if (twos.Count != 1)
		{
			if (twos.Count != 2)
			{
				if (twos.Count != 3)
				{
					if (twos.Count == 4)
					{
						quads.AddRange(twos);
					}
				}
				else
				{
					triples.AddRange(twos);
				}
			}
			else
			{
				pairs.AddRange(twos);
			}
		}
		else
		{
			singles.AddRange(twos);
		}
		// Each branch looks for the group needing the fewest wildcards to reach four, preferring
		// quads, then triples, then the highest pair or single. Any leftover naturals and
		// wildcards act as kickers.
		if (laizi.Count == 0)
		{
			if (quads.Count == 4)
			{
				return quads[0].GetNumber();
			}
		}
		else if (laizi.Count == 1)
		{
			if (quads.Count == 4)
			{
				return quads[0].GetNumber();
			}
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
		}
		else if (laizi.Count == 2)
		{
			if (quads.Count == 4)
			{
				return quads[0].GetNumber();
			}
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
			if (pairs.Count != 0)
			{
				return pairs[0].GetNumber();
			}
		}
		else if (laizi.Count == 3)
		{
			if (triples.Count == 3)
			{
				return triples[0].GetNumber();
			}
			if (pairs.Count == 2)
			{
				if (singles.Count == 1)
				{
					return (pairs[0].GetNumber() <= singles[0].GetNumber()) ? singles[0].GetNumber() : pairs[0].GetNumber();
				}
				return pairs[0].GetNumber();
			}
			else if (singles.Count != 0)
			{
				return singles[0].GetNumber();
			}
		}
		else
		{
			// Four or more wildcards: the quad is built on whichever is higher, the natural group
			// or the wildcards' own number.
			if (pairs.Count != 0)
			{
				return (pairs[0].GetNumber() <= laizi[0].GetNumber()) ? laizi[0].GetNumber() : pairs[0].GetNumber();
			}
			if (singles.Count != 0)
			{
				return (singles[0].GetNumber() <= laizi[0].GetNumber()) ? laizi[0].GetNumber() : singles[0].GetNumber();
			}
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Eight cards as four of a kind plus two pairs, with the top natural at most NUMBER_2. The
	/// group lists count cards, so pairs.Count == 4 means two pairs.
	/// </summary>
	private static byte IsFourDouble(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (cardAarr[0].GetNumber() > CCard.NUMBER_2)
		{
			return CCard.NUMBER_NULL;
		}
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		CCardManager.GetOneTowThreeFour(ref cardAarr, ref singles, ref pairs, ref triples, ref quads);
		if (laizi.Count == 0)
		{
			if (quads.Count == 4 && pairs.Count == 4)
			{
				return quads[0].GetNumber();
			}
		}
		else
		{
			if (laizi.Count == 1)
			{
				// One wildcard either turns a single into the second pair beside a quad, or lifts
				// a triple to the quad beside two pairs.
				if (quads.Count == 4)
				{
					if (singles.Count == 1 && pairs.Count == 2)
					{
						return quads[0].GetNumber();
					}
				}
				else if (triples.Count == 3 && pairs.Count == 4)
				{
					return triples[0].GetNumber();
				}
				return CCard.NUMBER_NULL;
			}
			if (laizi.Count == 2)
			{
				if (quads.Count == 4)
				{
					return quads[0].GetNumber();
				}
				if (triples.Count == 3 && singles.Count == 1)
				{
					return triples[0].GetNumber();
				}
				// Three natural pairs: two wildcards lift the highest pair to four.
				if (pairs.Count == 6)
				{
					return pairs[0].GetNumber();
				}
				return CCard.NUMBER_NULL;
			}
			else if (laizi.Count == 3)
			{
				if (quads.Count == 4)
				{
					return quads[0].GetNumber();
				}
				if (triples.Count == 3)
				{
					return triples[0].GetNumber();
				}
				if (pairs.Count == 4 && singles.Count == 1)
				{
					return (pairs[0].GetNumber() <= singles[0].GetNumber()) ? singles[0].GetNumber() : pairs[0].GetNumber();
				}
				return CCard.NUMBER_NULL;
			}
			else
			{
				// With four or more wildcards the result is the higher of the candidate ranks
				// compared in each branch.
				if (triples.Count == 3)
				{
					return (triples[0].GetNumber() <= laizi[0].GetNumber()) ? laizi[0].GetNumber() : triples[0].GetNumber();
				}
				if (pairs.Count == 2 && singles.Count == 2)
				{
					return (pairs[0].GetNumber() <= singles[0].GetNumber()) ? singles[0].GetNumber() : pairs[0].GetNumber();
				}
				if (pairs.Count == 4)
				{
					return (pairs[0].GetNumber() <= laizi[0].GetNumber()) ? laizi[0].GetNumber() : pairs[0].GetNumber();
				}
			}
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Consecutive triples with no wings. Each natural single needs two wildcards and each natural
	/// pair needs one; pairs.Count / 2 turns the card count into a pair count. Every group's rank
	/// must then join one run of consecutive ranks.
	/// </summary>
	private static byte IsThreeList(List<CCard> cardAarr, List<CCard> laizi)
	{
		if (cardAarr[0].GetNumber() > CCard.NUMBER_A)
		{
			return CCard.NUMBER_NULL;
		}
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		CCardManager.GetOneTowThreeFour(ref cardAarr, ref singles, ref pairs, ref triples, ref quads);
		// Four of a kind can't be split into the chain.
		if (quads.Count != 0)
		{
			return CCard.NUMBER_NULL;
		}
		int laiziLeft = laizi.Count;
		if (laiziLeft < singles.Count * 2 + pairs.Count / 2)
		{
			return CCard.NUMBER_NULL;
		}
		laiziLeft -= singles.Count * 2 + pairs.Count / 2;
		List<byte> ranks = new List<byte>();
		for (int i = 0; i < singles.Count; i++)
		{
			ranks.Add(singles[i].GetNumber());
		}
		for (int i = 0; i < pairs.Count; i += 2)
		{
			ranks.Add(pairs[i].GetNumber());
		}
		for (int i = 0; i < triples.Count; i += 3)
		{
			ranks.Add(triples[i].GetNumber());
		}
		CCardManager.Sort(ref ranks);
		if (!CCardManager.CheckContinue(ranks))
		{
			return CCard.NUMBER_NULL;
		}
		// Exactly three spare wildcards form one more triple above the top, unless the top is
		// NUMBER_A. For example, naturals 8,8,8,7,7 with four wildcards (9 cards): one wildcard
		// completes the 7s, three remain, and the result is 9 when 8 is below NUMBER_A.
		byte top = ranks[0];
		if (laiziLeft == 3 && top < CCard.NUMBER_A)
		{
			top += 1;
		}
		return top;
	}

	/// <summary>
	/// Chain of triples, each with one single kicker, where chainLength = total cards / 4 is the
	/// number of triples. Only ranks below NUMBER_2 are grouped, so only they can join the chain.
	/// The result is the highest triple rank, found by trying which natural groups the wildcards
	/// can lift to triples.
	/// </summary>
	private static byte IsThreeListSingle(List<CCard> cardAarr, List<CCard> laizi)
	{
		int chainLength = (cardAarr.Count + laizi.Count) / 4;
		int count = laizi.Count;
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		List<CCard> jokers = new List<CCard>();
		List<CCard> twos = new List<CCard>();
		List<CCard> belowTwo = new List<CCard>();
		CCardManager.GetJokeNumber2(ref cardAarr, ref jokers, ref twos, ref belowTwo);
		CCardManager.GetOneTowThreeFour(ref belowTwo, ref singles, ref pairs, ref triples, ref quads);
		List<byte> singleRanks = new List<byte>();
		List<byte> pairRanks = new List<byte>();
		List<byte> tripleRanks = new List<byte>();
		for (int i = 0; i < triples.Count; i += 3)
		{
			tripleRanks.Add(triples[i].GetNumber());
		}
		for (int i = 0; i < pairs.Count; i += 2)
		{
			pairRanks.Add(pairs[i].GetNumber());
		}
		for (int i = 0; i < singles.Count; i++)
		{
			singleRanks.Add(singles[i].GetNumber());
		}
		CCardManager.Sort(ref singleRanks);
		CCardManager.Sort(ref pairRanks);
		CCardManager.Sort(ref tripleRanks);
		// If the natural triples alone already form the full consecutive chain, every other card
		// is a kicker.
		if (CCardManager.CheckContinue(tripleRanks) && tripleRanks.Count == chainLength)
		{
			return triples[0].GetNumber();
		}
		// One wildcard can only lift a pair, so each pair is tried in turn as the missing link.
		// For example, naturals 8,8,8,7,7,4,3 with one wildcard give chainLength 2, tripleRanks
		// [8] and pairRanks [7]; chain [8,7] is consecutive, so 8 is returned.
		if (count == 1)
		{
			if (tripleRanks.Count + 1 == chainLength)
			{
				for (int i = 0; i < pairRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
		}
		else if (count == 2)
		{
			// Two wildcards lift one single, or one pair with the spare wildcard as a kicker, or
			// two pairs. For two pairs only neighbouring entries of the sorted pairRanks are
			// tried.
			if (tripleRanks.Count + 1 == chainLength)
			{
				for (int i = 0; i < singleRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(singleRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
				for (int i = 0; i < pairRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
			if (tripleRanks.Count + 2 == chainLength)
			{
				for (int i = 0; i < pairRanks.Count - 1; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					chain.Add(pairRanks[i + 1]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
		}
		else if (count == 3)
		{
			// Three wildcards may lift three pairs, a pair and a single, or two pairs. They may
			// also supply one missing triple from a single, a pair, or the wildcards alone.
			if (tripleRanks.Count + 3 == chainLength)
			{
				for (int i = 0; i < pairRanks.Count - 2; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					chain.Add(pairRanks[i + 1]);
					chain.Add(pairRanks[i + 2]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
			else if (tripleRanks.Count + 2 == chainLength)
			{
				for (int i = 0; i < pairRanks.Count; i++)
				{
					for (int j = 0; j < singleRanks.Count; j++)
					{
						List<byte> chain = new List<byte>();
						chain.AddRange(tripleRanks);
						chain.Add(pairRanks[i]);
						chain.Add(singleRanks[j]);
						CCardManager.Sort(ref chain);
						if (CCardManager.CheckContinue(chain))
						{
							return chain[0];
						}
					}
				}
				for (int i = 0; i < pairRanks.Count - 1; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					chain.Add(pairRanks[i + 1]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
			else if (tripleRanks.Count + 1 == chainLength)
			{
				for (int i = 0; i < singleRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(singleRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
				for (int i = 0; i < pairRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
				// All three wildcards form a new triple on the rank above the chain. When the top
				// is already NUMBER_A, the top is returned unchanged.
				if (CCardManager.CheckContinue(tripleRanks))
				{
					byte top = tripleRanks[0];
					if (top < CCard.NUMBER_A)
					{
						top += 1;
					}
					return top;
				}
			}
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Chain of triples, each carrying a pair. Jokers or more than two twos reject the hand. Twos
	/// never join a triple: two twos form a kicker pair, and a lone two takes one wildcard
	/// (twos.Count % 2). Each natural single also takes one wildcard and joins pairRanks as a pair.
	/// </summary>
	private static byte IsThreeListDouble(List<CCard> cardAarr, List<CCard> laizi)
	{
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		List<CCard> jokers = new List<CCard>();
		List<CCard> twos = new List<CCard>();
		List<CCard> belowTwo = new List<CCard>();
		CCardManager.GetJokeNumber2(ref cardAarr, ref jokers, ref twos, ref belowTwo);
		CCardManager.GetOneTowThreeFour(ref belowTwo, ref singles, ref pairs, ref triples, ref quads);
		int chainLength = (cardAarr.Count + laizi.Count) / 5;
		int laiziLeft = laizi.Count;
		if (twos.Count > 2 || laiziLeft < singles.Count + twos.Count % 2 || jokers.Count != 0)
		{
			return CCard.NUMBER_NULL;
		}
		List<byte> tripleRanks = new List<byte>();
		List<byte> pairRanks = new List<byte>();
		for (int i = 0; i < triples.Count; i += 3)
		{
			tripleRanks.Add(triples[i].GetNumber());
		}
		for (int i = 0; i < pairs.Count; i += 2)
		{
			pairRanks.Add(pairs[i].GetNumber());
		}
		for (int i = 0; i < singles.Count; i++)
		{
			pairRanks.Add(singles[i].GetNumber());
		}
		laiziLeft -= singles.Count + twos.Count % 2;
		CCardManager.Sort(ref pairRanks);
		CCardManager.Sort(ref tripleRanks);
		// From here laiziLeft must exactly equal what the missing triples need: one per lifted
		// pair, or three for a triple made of wildcards alone.
		if (tripleRanks.Count == chainLength)
		{
			if (CCardManager.CheckContinue(tripleRanks))
			{
				return tripleRanks[0];
			}
		}
		else if (tripleRanks.Count + 1 == chainLength)
		{
			// For example, naturals 9,9,9,8,8,5,5,4 with two wildcards (10 cards): the 4 takes
			// one, leaving laiziLeft 1 and pairRanks [8,5,4]. Lifting 8 gives chain [9,8], so 9 is
			// returned.
			if (laiziLeft == 1)
			{
				for (int i = 0; i < pairRanks.Count; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
			else if (laiziLeft == 3 && CCardManager.CheckContinue(tripleRanks))
			{
				if (tripleRanks[0] < CCard.NUMBER_A)
				{
					return (byte)(tripleRanks[0] + 1);
				}
				return tripleRanks[0];
			}
		}
		else if (tripleRanks.Count + 2 == chainLength)
		{
			if (laiziLeft == 2)
			{
				for (int i = 0; i < pairRanks.Count - 1; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					chain.Add(pairRanks[i + 1]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
		}
		else if (tripleRanks.Count + 3 == chainLength)
		{
			if (laiziLeft == 3)
			{
				for (int i = 0; i < pairRanks.Count - 2; i++)
				{
					List<byte> chain = new List<byte>();
					chain.AddRange(tripleRanks);
					chain.Add(pairRanks[i]);
					chain.Add(pairRanks[i + 1]);
					chain.Add(pairRanks[i + 2]);
					CCardManager.Sort(ref chain);
					if (CCardManager.CheckContinue(chain))
					{
						return chain[0];
					}
				}
			}
		}
		else if (tripleRanks.Count + 4 == chainLength && laiziLeft == 4)
		{
			for (int i = 0; i < pairRanks.Count - 3; i++)
			{
				List<byte> chain = new List<byte>();
				chain.AddRange(tripleRanks);
				chain.Add(pairRanks[i]);
				chain.Add(pairRanks[i + 1]);
				chain.Add(pairRanks[i + 2]);
				chain.Add(pairRanks[i + 3]);
				CCardManager.Sort(ref chain);
				if (CCardManager.CheckContinue(chain))
				{
					return chain[0];
				}
			}
		}
		return CCard.NUMBER_NULL;
	}

	/// <summary>
	/// Consecutive pairs; any triple or quad rejects the hand, and each natural single takes one
	/// wildcard to pair. For example, naturals 9,9,7,7,6 with three wildcards: the 6 takes one, the
	/// gap at 8 takes two, none remain, and the result is 9.
	/// </summary>
	private static byte IsDoubleList(List<CCard> cardAarr, List<CCard> laizi)
	{
		byte number = cardAarr[0].GetNumber();
		if (number > CCard.NUMBER_A)
		{
			return CCard.NUMBER_NULL;
		}
		int laiziLeft = laizi.Count;
		List<CCard> singles = new List<CCard>();
		List<CCard> pairs = new List<CCard>();
		List<CCard> triples = new List<CCard>();
		List<CCard> quads = new List<CCard>();
		CCardManager.GetOneTowThreeFour(ref cardAarr, ref singles, ref pairs, ref triples, ref quads);
		if (laiziLeft < singles.Count || triples.Count != 0 || quads.Count != 0)
		{
			return CCard.NUMBER_NULL;
		}
		laiziLeft -= singles.Count;
		List<byte> pairRanks = new List<byte>();
		for (int i = 0; i < pairs.Count; i += 2)
		{
			pairRanks.Add(pairs[i].GetNumber());
		}
		for (int i = 0; i < singles.Count; i++)
		{
			pairRanks.Add(singles[i].GetNumber());
		}
		CCardManager.Sort(ref pairRanks);
		byte previous = pairRanks[0];
		for (int i = 1; i < pairRanks.Count; i++)
		{
			// previous - current - 1 is the number of missing ranks between them, and each needs a
			// whole pair of wildcards.
			byte needed = (byte)((previous - pairRanks[i] - 1) * 2);
			if (needed == 0)
			{
				previous = pairRanks[i];
			}
			else
			{
				if (needed > laiziLeft)
				{
					return CCard.NUMBER_NULL;
				}
				laiziLeft -= needed;
				previous = pairRanks[i];
			}
		}
		// Leftover wildcards extend the chain upward two at a time, stopping at NUMBER_A.
		while (0 < laiziLeft && number < CCard.NUMBER_A)
		{
			number += 1;
			laiziLeft -= 2;
		}
		return number;
	}

	/// <summary>
	/// Straight of distinct ranks up to NUMBER_A. Each missing rank between neighbouring naturals
	/// uses one wildcard, and leftovers raise the top. For example, naturals 9,8,6,5 with two
	/// wildcards: the gap at 7 uses one, and the other lifts the result to 10 when 9 is below
	/// NUMBER_A.
	/// </summary>
	private static byte IsSingleList(List<CCard> cardAarr, List<CCard> laizi)
	{
		byte number = cardAarr[0].GetNumber();
		if (number > CCard.NUMBER_A)
		{
			return CCard.NUMBER_NULL;
		}
		int laiziLeft = laizi.Count;
		byte previous = number;
		for (int i = 1; i < cardAarr.Count; i++)
		{
			byte current = cardAarr[i].GetNumber();
			if (previous == current)
			{
				return CCard.NUMBER_NULL;
			}
			// The decrement runs before the test, so previous ends equal to current, and one
			// wildcard is taken for each rank strictly between them.
			while ((previous -= 1) > current)
			{
				if (laiziLeft == 0)
				{
					return CCard.NUMBER_NULL;
				}
				laiziLeft--;
			}
		}
		while (0 < laiziLeft && number < CCard.NUMBER_A)
		{
			number += 1;
			laiziLeft--;
		}
		return number;
	}

	/// <summary>
	/// Splits cards by the wildcard flag, keeping input order in both lists. It only appends, so
	/// the caller passes empty lists.
	/// </summary>
	public static void GetLaiziNormal(ref List<CCard> cardAarr, ref List<CCard> laizi, ref List<CCard> normal)
	{
		for (int i = 0; i < cardAarr.Count; i++)
		{
			if (cardAarr[i].GetLaizi())
			{
				laizi.Add(cardAarr[i]);
			}
			else
			{
				normal.Add(cardAarr[i]);
			}
		}
	}

	/// <summary>
	/// Splits by comparison with NUMBER_2: lower ranks go to other, NUMBER_2 to number and anything
	/// higher to joke, keeping order.
	/// </summary>
	public static void GetJokeNumber2(ref List<CCard> cardAarr, ref List<CCard> joke, ref List<CCard> number, ref List<CCard> other)
	{
		for (int i = 0; i < cardAarr.Count; i++)
		{
			if (cardAarr[i].GetNumber() < CCard.NUMBER_2)
			{
				other.Add(cardAarr[i]);
			}
			else if (cardAarr[i].GetNumber() == CCard.NUMBER_2)
			{
				number.Add(cardAarr[i]);
			}
			else
			{
				joke.Add(cardAarr[i]);
			}
		}
	}

	/// <summary>
	/// Groups adjacent equal cards into runs and appends each run's cards to the list for its
	/// length; a run longer than four goes to none. Input must be sorted so equal cards sit
	/// together. The lists hold cards, not groups, in input order. For example, 9,9,7,7,7,5 gives
	/// two [9,9], three [7,7,7] and one [5].
	/// </summary>
	public static void GetOneTowThreeFour(ref List<CCard> cardAarr, ref List<CCard> one, ref List<CCard> two, ref List<CCard> three, ref List<CCard> four)
	{
		if (cardAarr.Count == 0)
		{
			return;
		}
		int i = 0;
		int runLength = 1;
		byte number = cardAarr[0].GetNumber();
		i = 1;
		while (i < cardAarr.Count)
		{
			// A run continues while the next card's GetLaiziNumber equals the run's number; a
			// differing card flushes the run that ended at i - 1.
			if (cardAarr[i].GetLaiziNumber() == number)
			{
				runLength++;
			}
			else
			{
				if (runLength == 1)
				{
					one.Add(cardAarr[i - 1]);
				}
				else if (runLength == 2)
				{
					two.Add(cardAarr[i - 1]);
					two.Add(cardAarr[i - 2]);
				}
				else if (runLength == 3)
				{
					three.Add(cardAarr[i - 1]);
					three.Add(cardAarr[i - 2]);
					three.Add(cardAarr[i - 3]);
				}
				else if (runLength == 4)
				{
					four.Add(cardAarr[i - 1]);
					four.Add(cardAarr[i - 2]);
					four.Add(cardAarr[i - 3]);
					four.Add(cardAarr[i - 4]);
				}
				number = cardAarr[i].GetNumber();
				runLength = 1;
			}
			i++;
		}
		// Flushes the last run, which the loop never closes.
		if (runLength == 1)
		{
			one.Add(cardAarr[i - 1]);
		}
		else if (runLength == 2)
		{
			two.Add(cardAarr[i - 1]);
			two.Add(cardAarr[i - 2]);
		}
		else if (runLength == 3)
		{
			three.Add(cardAarr[i - 1]);
			three.Add(cardAarr[i - 2]);
			three.Add(cardAarr[i - 3]);
		}
		else if (runLength == 4)
		{
			four.Add(cardAarr[i - 1]);
			four.Add(cardAarr[i - 2]);
			four.Add(cardAarr[i - 3]);
			four.Add(cardAarr[i - 4]);
		}
	}

	/// <summary>
	/// True when each element is exactly one below the one before, a descending run of consecutive
	/// ranks. An empty array gives false and a single element gives true, so callers sort
	/// descending first.
	/// </summary>
	public static bool CheckContinue(byte[] number)
	{
		if (number.Length == 0)
		{
			return false;
		}
		byte previous = number[0];
		for (int i = 1; i < number.Length; i++)
		{
			if (number[i] + 1 != previous)
			{
				return false;
			}
			previous = number[i];
		}
		return true;
	}

	public static bool CheckContinue(List<byte> number)
	{
		if (number.Count == 0)
		{
			return false;
		}
		byte previous = number[0];
		for (int i = 1; i < number.Count; i++)
		{
			if (number[i] + 1 != previous)
			{
				return false;
			}
			previous = number[i];
		}
		return true;
	}

	/// <summary>
	/// Bubble sort into descending order on the passed array itself. The swap also fires on equal
	/// values, so equal neighbours trade places, which leaves byte contents unchanged.
	/// </summary>
	public static void Sort(ref byte[] arr)
	{
		for (int i = 0; i < arr.Length; i++)
		{
			for (int j = 0; j < arr.Length - i - 1; j++)
			{
				if (arr[j] <= arr[j + 1])
				{
					byte temp = arr[j];
					arr[j] = arr[j + 1];
					arr[j + 1] = temp;
				}
			}
		}
	}

	public static void Sort(ref List<byte> arr)
	{
		for (int i = 0; i < arr.Count; i++)
		{
			for (int j = 0; j < arr.Count - i - 1; j++)
			{
				if (arr[j] <= arr[j + 1])
				{
					byte temp = arr[j];
					arr[j] = arr[j + 1];
					arr[j + 1] = temp;
				}
			}
		}
	}

	/// <summary>
	/// Bubble sorts cards into descending key order, and equal keys also swap. A plain card's key
	/// is its index, while a wildcard's key is GetLaiziNumber() * 4 - 4 (20 for laizi number 6).
	/// Wildcards therefore sort by that number instead of their own index.
	/// </summary>
	public static void SordCard(ref List<CCard> des)
	{
		for (int i = 0; i < des.Count; i++)
		{
			for (int j = 0; j < des.Count - i - 1; j++)
			{
				CCard first = des[j];
				CCard second = des[j + 1];
				int firstKey;
				if (first.GetLaizi())
				{
					firstKey = first.GetLaiziNumber() * 4 - 4;
				}
				else
				{
					firstKey = first.GetIndex();
				}
				int secondKey;
				if (second.GetLaizi())
				{
					secondKey = second.GetLaiziNumber() * 4 - 4;
				}
				else
				{
					secondKey = second.GetIndex();
				}
				if (firstKey <= secondKey)
				{
					des[j] = second;
					des[j + 1] = first;
				}
			}
		}
	}

	/// <summary>
	/// Removes from des every card whose index matches any card in src, including repeated matches.
	/// The j-- after each removal stops the element that shifted into slot j from being skipped.
	/// </summary>
	public static void EarseCard(ref List<CCard> des, ref List<CCard> src)
	{
		for (int i = 0; i < src.Count; i++)
		{
			for (int j = 0; j < des.Count; j++)
			{
				if (des[j].GetIndex() == src[i].GetIndex())
				{
					des.Remove(des[j]);
					j--;
				}
			}
		}
	}
}
