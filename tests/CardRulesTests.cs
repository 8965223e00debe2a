/*
 * Checks the card rules on small hand-built selections. C and Cards turn ranks into card bytes,
 * and Styles collects every style CheckCardMode reads from them. CanBig compares a selection
 * against a table mode built by Desk, and HelpManager.Help lists the groups from a hand that beat
 * that table. The second argument of these calls is the wild card's number: 0 where no card is
 * wild, and 2 where fours are. Each test builds its own cards and shares no state.
 */
using System.Linq;
using Xunit;

/// <summary>The card rules the game rests on: CCardManager's style and CanBig, HelpManager.Help.</summary>
public class CardRulesTests
{
    // Card bytes: rank 3..15 (A = 14, 2 = 15), suit 1..4 (4 = spade); 52/53 the jokers.
    static byte C(int rank, int suit = 1) { return (byte)((rank - 3) * 4 + suit - 1); }
    /// <summary>
    /// Suits cycle 1 to 4 by position, so repeated ranks get distinct bytes. Cards(9, 9) gives
    /// suits 1 and 2, and a fifth card starts over at suit 1.
    /// </summary>
    static byte[] Cards(params int[] ranks) { return ranks.Select((r, i) => C(r, i % 4 + 1)).ToArray(); }
    /// <summary>
    /// The rank is stored as rank - 2, the numbering the wild argument and GetLaiziNumber also use.
    /// Rank 9 becomes 7 and rank 4 becomes 2.
    /// </summary>
    static CCardMode Desk(byte style, byte count, int rank) { return new CCardMode { cCardStyle = style, cCardCount = count, cCardNumber = (byte)(rank - 2) }; }
    /// <summary>
    /// Keeps every reading CheckCardMode returns with no wild card, so a test passes when the
    /// expected style is among several readings.
    /// </summary>
    static byte[] Styles(byte[] cards) { return CCardManager.CheckCardMode(cards, 0).Select(m => m.cCardStyle).ToArray(); }

    [Theory]
    [InlineData(new[] { 9 }, CCardManager.card_style_single)]
    [InlineData(new[] { 9, 9 }, CCardManager.card_style_double)]
    [InlineData(new[] { 9, 9, 9 }, CCardManager.card_style_three)]
    [InlineData(new[] { 9, 9, 9, 4 }, CCardManager.card_style_three_single)]
    [InlineData(new[] { 9, 9, 9, 4, 4 }, CCardManager.card_style_three_double)]
    [InlineData(new[] { 3, 4, 5, 6, 7 }, CCardManager.card_style_single_list)]
    [InlineData(new[] { 3, 3, 4, 4, 5, 5 }, CCardManager.card_style_double_list)]
    [InlineData(new[] { 6, 6, 6, 7, 7, 7 }, CCardManager.card_style_three_list)]
    [InlineData(new[] { 6, 6, 6, 7, 7, 7, 3, 9 }, CCardManager.card_style_three_list_single)]
    [InlineData(new[] { 8, 8, 8, 8, 3, 4 }, CCardManager.card_style_bomb_and_single)]
    [InlineData(new[] { 8, 8, 8, 8 }, CCardManager.card_style_bomb2)]
    public void StyleOfASelection(int[] ranks, byte style)
    {
        Assert.Contains(style, Styles(Cards(ranks)));
    }

    [Theory]
    [InlineData(52, 14)]
    [InlineData(53, 15)]
    public void AJokerCountsAsItsOwnNumber(byte index, byte number)
    {
        CCard card = new CCard();
        card.SetIndex(index);
        Assert.Equal(number, card.GetLaiziNumber());
    }

    [Fact]
    public void CardsThatFormNoStyleHaveNone()
    {
        Assert.Empty(Styles(Cards(3, 5)));
        // The gap at 7 breaks the run.
        Assert.Empty(Styles(Cards(3, 4, 5, 6, 8)));
        // A run may not go on through the 2 (rank 15) and wrap back to 3.
        Assert.Empty(Styles(Cards(12, 13, 14, 15, 3)));
    }

    [Fact]
    public void AnyStyleLeadsOnAnEmptyTable()
    {
        Assert.True(CCardManager.CanBig(Cards(4), 0, new CCardMode()));
        // A selection with no style cannot lead, even though the default, empty CCardMode leaves
        // nothing to beat.
        Assert.False(CCardManager.CanBig(Cards(3, 5), 0, new CCardMode()));
    }

    [Fact]
    public void TheSameStyleNeedsAHigherRankAndTheSameCount()
    {
        Assert.True(CCardManager.CanBig(Cards(10), 0, Desk(1, 1, 9)));
        Assert.False(CCardManager.CanBig(Cards(9), 0, Desk(1, 1, 9)));
        // The same style also needs the same count, so a pair cannot answer a single.
        Assert.False(CCardManager.CanBig(Cards(10, 10), 0, Desk(1, 1, 9)));
        Assert.True(CCardManager.CanBig(Cards(4, 5, 6, 7, 8), 0, Desk(11, 5, 7)));
        // A six-card run does not answer a five-card one, even though it ends higher.
        Assert.False(CCardManager.CanBig(Cards(4, 5, 6, 7, 8, 9), 0, Desk(11, 5, 7)));
    }

    [Fact]
    public void ABombBeatsAnyNonBombAndOnlyAHigherBombBeatsIt()
    {
        Assert.True(CCardManager.CanBig(Cards(3, 3, 3, 3), 0, Desk(12, 6, 14)));
        Assert.True(CCardManager.CanBig(Cards(3, 3, 3, 3), 0, Desk(1, 1, 15)));
        // Against a table bomb of fours (number 4 is rank 6), a bomb of threes is lower and fails,
        // while fives pass.
        Assert.False(CCardManager.CanBig(Cards(3, 3, 3, 3), 0, Desk(14, 4, 4)));
        Assert.True(CCardManager.CanBig(Cards(5, 5, 5, 5), 0, Desk(14, 4, 4)));
        // A table of style 15 holds even against four aces, so that style ranks above a four of a
        // kind of any rank.
        Assert.False(CCardManager.CanBig(Cards(14, 14, 14, 14), 0, Desk(15, 4, 4)));
    }

    [Fact]
    public void ALaiziCardStandsInForTheMissingOne()
    {
        // Fours are wild (number 2): 9 9 4 makes a triple of nines.
        byte four = 2;
        Assert.Contains(CCardManager.card_style_three, CCardManager.CheckCardMode(Cards(9, 9, 4), four).Select(m => m.cCardStyle));
        // With a five in place of the four, the three cards form nothing.
        Assert.Empty(CCardManager.CheckCardMode(Cards(9, 9, 5), four));
        // Three fours make a soft bomb with a nine, but not with a joker.
        Assert.Contains(CCardManager.card_style_bomb3, CCardManager.CheckCardMode(Cards(9, 4, 4, 4), four).Select(m => m.cCardStyle));
        // The joker, byte 52, does not count toward the soft bomb that three wild fours make with
        // a nine.
        Assert.DoesNotContain(CCardManager.card_style_bomb3, CCardManager.CheckCardMode(new byte[] { 52, C(4, 1), C(4, 2), C(4, 3) }, four).Select(m => m.cCardStyle));
    }

    [Fact]
    public void HelpFindsTheGroupsThatBeatTheTable()
    {
        byte[] hand = Cards(3, 5, 9, 9, 12, 14);
        // Single requires each suggestion to be exactly one card. The check below recovers each
        // card's rank as byte / 4 + 3 and needs it above eight.
        var singles = HelpManager.Help(hand, 0, Desk(1, 1, 8)).Select(h => h.GetCard().Single()).ToList();
        Assert.NotEmpty(singles);
        Assert.All(singles, c => Assert.True(c / 4 + 3 > 8));
        var pairs = HelpManager.Help(hand, 0, Desk(2, 2, 5));
        // Only the pair of nines beats fives. By position the nines carry suits 3 and 4, giving
        // bytes 26 and 27. Both sides are sorted, so the order Help returns them in does not
        // matter.
        Assert.Equal(new[] { C(9, 3), C(9, 4) }.OrderBy(b => b), pairs.Single().GetCard().OrderBy(b => b));
        // The nines lose to the table's pair of tens, so nothing is suggested.
        Assert.Empty(HelpManager.Help(hand, 0, Desk(2, 2, 10)));
    }

    [Fact]
    public void HelpUsesEachWildCardOnceInEveryRun()
    {
        // Fours are wild: once 777 666 is found, no later run may hold one four twice.
        byte[] hand = Cards(4, 4, 6, 6, 6, 7, 7, 7, 10, 10, 10);
        // The two fours are wild here (argument 2), so a suggested group could reuse one. The
        // check requires that no group lists the same byte twice.
        var groups = HelpManager.Help(hand, 2, Desk(7, 8, 5));
        Assert.All(groups, g => Assert.Equal(g.GetCard().Count, g.GetCard().Distinct().Count()));
    }

    [Fact]
    public void HelpOffersABombAgainstAnyNonBomb()
    {
        byte[] hand = Cards(3, 7, 7, 7, 7);
        var groups = HelpManager.Help(hand, 0, Desk(1, 1, 15));
        // Against the highest single, a two, only a bomb can answer, so the four sevens must be
        // among the groups.
        Assert.Contains(groups, g => g.GetCard().Count == 4);
    }
}
