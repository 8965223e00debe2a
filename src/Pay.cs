/// <summary>
/// Holds one payment order record: order id, state, gold, order time and a content string, read and
/// written through getter and setter pairs. The two three-argument constructors differ only in the
/// type of their last argument, an int gold or a string content, and each leaves the other field at
/// its default of 0 or null. The five-argument constructor fills order id, state, gold and order
/// time.
/// </summary>
public class Pay
{
    private int orderid;
    private int state;
    private int gold;
    private int orderTime;
    private string content;
    public Pay(int state, int gold, int orderTime)
    {
        this.state = state;
        this.gold = gold;
        this.orderTime = orderTime;
    }
    public Pay(int state, int orderTime, string content)
    {
        this.state = state;
        this.orderTime = orderTime;
        this.content = content;
    }
    public string getContent()
    {
        return this.content;
    }
    public void setContent(string content)
    {
        this.content = content;
    }
    public Pay(int orderid, int state, int gold, int orderTime, int orderRmb)
    {
        this.orderid = orderid;
        this.state = state;
        this.gold = gold;
        this.orderTime = orderTime;
    }
    public int getOrderid()
    {
        return this.orderid;
    }
    public void setOrderid(int orderid)
    {
        this.orderid = orderid;
    }
    public int getState()
    {
        return this.state;
    }
    public void setState(int state)
    {
        this.state = state;
    }
    public int getGold()
    {
        return this.gold;
    }
    public void setGold(int gold)
    {
        this.gold = gold;
    }
    public int getOrderTime()
    {
        return this.orderTime;
    }
    public void setOrderTime(int orderTime)
    {
        this.orderTime = orderTime;
    }
}
