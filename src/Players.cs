/*
 * Holds one seated player's profile and seat number. Building one for a seat other than
 * MSystem.SelfPos, with an image string longer than four characters, starts loading that head
 * image through AudioManage; DownLoadHead does the same for any seat.
 */
using UnityEngine;

public class Players
{
    public int score;
    public string ip;

    private int id;
    private string nike;
    public string iamge;
    private int sex;
    private int pos;
    private int ready;

    private short level;
    private int exp;
    private int loseTime;
    private int winTime;

    public Sprite headSprite;
    public string mpospath;

    public Players()
    {

    }


    public Players(int id, string nike, string iamge, int sex, int pos, int ready, int score, string ip, string pospath)
    {
        this.id = id;
        this.nike = nike;
        this.iamge = iamge;
        this.sex = sex;
        this.pos = pos;
        // A null iamge throws here; the player's own seat loads its image only through
        // DownLoadHead.
        if (pos != MSystem.SelfPos && iamge.Length > 4)
        {
            AudioManage.Getsinle().SetWWWSpriteOnplay(iamge, pos);
        }
        this.ready = ready;
        this.score = score;
        this.ip = ip;
        this.mpospath = pospath;
    }

    public void DownLoadHead()
    {
        // Same length rule without the seat check. iamge must be set first, so after the empty
        // constructor this throws until it is.
        if (iamge.Length > 4)
        {
            AudioManage.Getsinle().SetWWWSpriteOnplay(iamge, pos);
        }
    }

    /// <summary>
    /// 获得玩家位置
    /// </summary>
    /// <returns></returns>
    public int getPos()
    {
        return pos;
    }

    public void setPos(byte pos)
    {
        // Takes a byte, so seats set here lie in 0–255, though the constructor accepts any int.
        this.pos = pos;
    }

    public int getId()
    {
        return id;
    }

    public void setId(int id)
    {
        this.id = id;
    }


    public int getSex()
    {
        return sex;
    }

    public void setSex(byte sex)
    {
        // The same byte range applies to sex set here.
        this.sex = sex;
    }

    public string getNike()
    {
        return nike;
    }

    public void setNike(string nike)
    {
        this.nike = nike;
    }

    public int getGold()
    {
        return 0;
    }

    public void setGold(int gold)
    {

    }

    public short getLevel()
    {
        return level;
    }

    public void setLevel(short level)
    {
        this.level = level;
    }

    public int getExp()
    {
        return exp;
    }

    public void setExp(int exp)
    {
        this.exp = exp;
    }

    public int getLoseTime()
    {
        return loseTime;
    }

    public void setLoseTime(int loseTime)
    {
        this.loseTime = loseTime;
    }

    public int getWinTime()
    {
        return winTime;
    }

    public void setWinTime(int winTime)
    {
        this.winTime = winTime;
    }
}
