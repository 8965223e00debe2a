/*
 * Holds one suggested play as a list of card index bytes. Add, AddCard (ccarray from begin up to
 * end) and SetCard (all of ccarray) only append and never clear earlier entries, and GetCard
 * returns the live list.
 */
using System.Collections.Generic;

public class HelpCard
{
    public List<byte> arrCard = new List<byte>();

    public HelpCard()
    {

    }
    public void Add(byte card)
    {
        this.arrCard.Add(card);
    }

    public void AddCard(List<CCard> ccarray, int begin, int end)
    {
        for (int i = begin; i < end; ++i)
        {
            this.arrCard.Add(ccarray[i].GetIndex());
        }
    }
    public void SetCard(List<CCard> ccarray)
    {
        for (int i = 0; i < ccarray.Count; ++i)
        {
            this.arrCard.Add(ccarray[i].GetIndex());
        }
    }

    public List<byte> GetCard()
    {
        return this.arrCard;
    }
}
