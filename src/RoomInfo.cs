/// <summary>
/// Holds one room's data: id and type as bytes, a multiple, player count, IP, port and two limits,
/// each behind a getter and setter. getGold and setGold read and write the multiple field, as the
/// class has no separate gold field. The four-argument constructor sets id, type, multiple and
/// player count; IP stays null, and port and both limits stay 0 until set. The port is a signed
/// short, holding -32768 to 32767.
/// </summary>
public class RoomInfo
{
    private byte roomId;
    private byte roomType;
    private int multiple;
    private int playerCount;
    private string ip;
    private short port;
    private int limit1;
    private int limit2;
    public RoomInfo()
    {
    }
    public RoomInfo(byte roomId, byte roomType, int multiple, int playerCount)
    {
        this.roomId = roomId;
        this.roomType = roomType;
        this.multiple = multiple;
        this.playerCount = playerCount;
    }
    public byte getRoomId()
    {
        return this.roomId;
    }
    public void setRoomId(byte roomId)
    {
        this.roomId = roomId;
    }
    public byte getRoomType()
    {
        return this.roomType;
    }
    public void setRoomType(byte roomType)
    {
        this.roomType = roomType;
    }
    public int getGold()
    {
        return this.multiple;
    }
    public void setGold(int gold)
    {
        this.multiple = gold;
    }
    public int getPlayerCount()
    {
        return this.playerCount;
    }
    public void setPlayerCount(int playerCount)
    {
        this.playerCount = playerCount;
    }
    public string getIp()
    {
        return this.ip;
    }
    public void setIp(string ip)
    {
        this.ip = ip;
    }
    public short getPort()
    {
        return this.port;
    }
    public void setPort(short port)
    {
        this.port = port;
    }
    public int getLimit1()
    {
        return this.limit1;
    }
    public void setLimit1(int limit1)
    {
        this.limit1 = limit1;
    }
    public int getLimit2()
    {
        return this.limit2;
    }
    public void setLimit2(int limit2)
    {
        this.limit2 = limit2;
    }
}
