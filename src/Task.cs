/// <summary>
/// Holds one task: type and state bytes, a gold amount, an info text, an id and two counters, data1
/// and data2, all set by the single constructor. getData1 caps data1 at data2 and stores the capped
/// value, so a read can change the object: with data1 7 and data2 5 it returns 5, and data1 stays 5
/// afterwards. setData1 stores any value unchecked until the next getData1.
/// </summary>
public class Task
{
    private byte type;
    private byte state;
    private int gold;
    private int data2;
    private string info = string.Empty;
    private int taskId;
    private int data1;
    public Task(byte type, byte state, int gold, int data2, string info, int taskId, int data1)
    {
        this.type = type;
        this.state = state;
        this.gold = gold;
        this.data2 = data2;
        this.info = info;
        this.taskId = taskId;
        this.data1 = data1;
    }
    public int getData1()
    {
        if (this.data1 > this.data2)
        {
            this.data1 = this.data2;
        }
        return this.data1;
    }
    public void setData1(int data1)
    {
        this.data1 = data1;
    }
    public byte getType()
    {
        return this.type;
    }
    public void setType(byte type)
    {
        this.type = type;
    }
    public byte getState()
    {
        return this.state;
    }
    public void setState(byte state)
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
    public int getData2()
    {
        return this.data2;
    }
    public void setData2(int data2)
    {
        this.data2 = data2;
    }
    public string getInfo()
    {
        return this.info;
    }
    public void setInfo(string info)
    {
        this.info = info;
    }
    public int getTaskId()
    {
        return this.taskId;
    }
    public void setTaskId(int taskId)
    {
        this.taskId = taskId;
    }
}
