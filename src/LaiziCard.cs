/*
 * Holds three bytes for one card: a laizi flag, the source card and the replacement card, each
 * with a getter and setter. StepPlayGame builds them with flag 0 and the same byte as source and
 * replacement, and reads back only the source. GetSprite uses none of the fields.
 */
using UnityEngine;

public class LaiziCard
{
    private byte isLaizi;
    private byte srcCard;
    private byte replaceCard;
    public LaiziCard()
    {
    }
    public LaiziCard(byte isLaizi, byte srcCard, byte replaceCard)
    {
        this.isLaizi = isLaizi;
        this.srcCard = srcCard;
        this.replaceCard = replaceCard;
    }
    public byte getIsLaizi()
    {
        return this.isLaizi;
    }
    public void setIsLaizi(byte isLaizi)
    {
        this.isLaizi = isLaizi;
    }
    public byte getSrcCard()
    {
        return this.srcCard;
    }
    public void setSrcCard(byte srcCard)
    {
        this.srcCard = srcCard;
    }
    public byte getReplaceCard()
    {
        return this.replaceCard;
    }
    public void setReplaceCard(byte replaceCard)
    {
        this.replaceCard = replaceCard;
    }
    public Sprite GetSprite()
    {
        return LoadRes.GetCardSprite(string.Empty);
    }
}
