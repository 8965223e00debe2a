/*
 * Wraps one server reply: the byte constructor reads a header of three 4-byte integers through
 * Util.lBytesToInt, and the rest of the class is plain fields with accessors. isSuccess checks
 * whether result equals 1; the byte constructor sets it only when the header length matches the
 * received length, and MResult(int) sets it directly.
 */
using System;
using UnityEngine;

public class MResult
{
    public string info = string.Empty;
    public int result;
    public byte[] data;

    public int singleDataInt;
    public string singleData = string.Empty;
    public string[] singleDatas = new string[]
{
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
};
    public int[] singleIntDatas = new int[5];
    public int errorCodeID;
    public string errorCode = string.Empty;
    public string errorMsg = string.Empty;
    public string time = string.Empty;
    public bool consult;
    public bool page = true;
    public MResult(byte[] datas, int len)
    {
        LogUtils.debug("MResult", "dataslength=" + len + ";   datas==" + datas);

        try
        {
            // Header layout: offset 0 holds the total length, offset 4 the message id, which is
            // only logged, and offset 8 the error code id.
            int streamlength = Util.lBytesToInt(Util.getPartOfBytes(datas, 0, 4));
            LogUtils.debug("MResult", "streamlength=" + streamlength);
            int msgId = Util.lBytesToInt(Util.getPartOfBytes(datas, 4, 4));
            errorCodeID = Util.lBytesToInt(Util.getPartOfBytes(datas, 8, 4));
            // For example, a 20-byte read whose header says 20 gives result 1; any other length
            // gives 0.
            result = ((streamlength == len) ? 1 : 0);

            // data starts at offset 8, so it still contains the error code id: with a length of 20
            // it is the last 12 bytes.
            data = Util.getPartOfBytes(datas, 8, streamlength - 8);
            LogUtils.debug("MResult", "streamlength=" + streamlength + ",mesID=" + msgId + ";    msgCode=" + errorCodeID + "  ;data=" + data + ";  dataLength=" + data.Length);
        }
        catch (Exception ex)
        {
            // Exceptions are only logged; fields assigned before the failure keep their values,
            // and the rest keep their defaults.
            LogUtils.debug("MResult", ex.ToString());
        }
    }

    public MResult()
    {
    }
    public MResult(int state)
    {
        this.result = state;
    }
    public bool isConsult()
    {
        return this.consult;
    }
    public void setConsult(bool consult)
    {
        this.consult = consult;
    }
    public void setErrorCode(string errorCode)
    {
        this.errorCode = errorCode;
    }
    public string getErrorMsg()
    {
        return this.errorMsg;
    }
    public bool isPage()
    {
        return this.page;
    }
    public void setPage(bool page)
    {
        this.page = page;
    }

    public string getSingleData()
    {
        return this.singleData;
    }
    public void setSingleData(string singleData)
    {
        this.singleData = singleData;
    }
    public bool isSuccess()
    {
        return result == 1;
    }
    public string getErrorCode()
    {
        return this.errorCode;
    }
    public byte[] getData()
    {
        return this.data;
    }
    public void setData(byte[] data)
    {
        this.data = data;
    }
    public string getInfo()
    {
        return this.info;
    }
    public void setInfo(string info)
    {
        this.info = info;
    }
    public void setErrorMsg(string errorMsg)
    {
        this.errorMsg = errorMsg;
    }
}
