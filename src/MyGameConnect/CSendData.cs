/*
 * Builds outgoing data. CSendBase hands byte arrays or packets to a ClientSendDataBase parent, and
 * its Send puts a length and an id before a body. CSendData wraps a payload, optionally prefixed
 * with a four-byte total length. CWritePacket fills an 8192-byte buffer that starts with an
 * eight-byte header: a short written as 0, a short id, then the user id. Every writer moves m_nPos
 * and the tracked packet length together and refuses any value that would push that length past
 * 8192.
 */
using UnityEngine;
using System;

namespace MyGameConnect
{
    public class CSendBase
    {
        ClientSendDataBase m_Parent;
        public CSendBase(ClientSendDataBase mgr)
        {
            m_Parent = mgr;
        }
        public void SendPacket(CWritePacket packet)
        {
            // With no parent the packet is dropped, and nothing signals it.
            if (m_Parent != null)
            {
                Debug.Log("!!!!!!!!!!!!!!发送消息了！！！！！！！！！！！！！！！");
                m_Parent.SendPacket(packet);
            }
        }
        public void SendPacket(byte[] packet,MessageID id)
        {
            if (m_Parent != null)
            {
                // The id is used only for the log line.
                Debug.Log("!!!!!!!!!!!!!!发送消息了！！！！！！！！！！！！！！！   "+id);
                m_Parent.SendPacket(packet);
            }
        }
        /// <summary>Frames the body as MSystem frames its requests: [int length][int id][body].</summary>
        protected void Send(MessageID id, byte[] body)
        {
            // The length counts the eight header bytes too: a 10-byte body gets 18.
            SendPacket(Util.collectTwoBytes(Util.collectTwoBytes(Util.toLH(body.Length + 8), Util.toLH((int)id)), body), id);
        }

    }
    
    
    public class CSendData
    {
        public CSendData(uint nLength, byte[] bList)
        {
            // Keeps the given array and length as they are, with id 0.
            this.m_bDataList = bList;
            this.m_nLength = nLength;
            this.m_nMessageID = 0;
        }

        public CSendData(uint nLength, short nMessageID, byte[] bList)
        {
            // Example: nLength 6 gives a 10-byte array whose first four bytes hold 10 in
            // BitConverter byte order, followed by the six payload bytes. The message id is stored
            // in the field but not written into the array.
            this.m_bDataList = new byte[nLength + 4];
            byte[] bytes = BitConverter.GetBytes(nLength + 4);
            Array.Copy(bytes, this.m_bDataList, 4);
            // Array.Copy throws if bList holds fewer than nLength bytes.
            Array.Copy(bList, 0, this.m_bDataList, 4, nLength);
            this.m_nLength = nLength + 4;
            this.m_nMessageID = nMessageID;
        }

        public short m_nMessageID;
        public uint m_nLength;
        public byte[] m_bDataList;



    }



    public class CWritePacket : CPacket
    {
        private struct sPacket
        {
            private uint mPacketId;
            private uint mPackedLen;
            private byte[] datalist;
        }
        public CWritePacket(short mID, int userID)
            : base((uint)mID, 0, 1)
        {
            // Fixed capacity; every writer compares the tracked length against this same 8192.
            m_bDataList = new byte[8192];
            WriteShort(0);
            WriteShort((short)m_nPacketID);
            WriteInt(userID);
        }
        private void ChangeLength(uint nChange)
        {
            // Called after each write so GetPacketLen stays in step with the bytes written.
            m_nPacketLen += nChange;
        }

        private void ReWriteLength()
        {
            int nSize = sizeof(short);
            // The tracked length is cut to 16 bits and copied into the two bytes at offset 2.
            short value = (short)m_nPacketLen;
            byte[] pValue = BitConverter.GetBytes(value);
            int nPos = nSize;
            Array.Copy(pValue, 0, m_bDataList, nPos, nSize);
        }
        
        public bool WriteBlob(byte[] bBlobList, byte nBlobLength)
        {
            if (nBlobLength <= 0 || bBlobList == null)
            {
                return false;
            }
            // The length byte is written before the capacity check, so a false return can still
            // leave it in the buffer.
            WriteByte(nBlobLength);

            if (GetPacketLen() + nBlobLength > 8192)
            {
                return false;
            }
            Array.Copy(bBlobList, 0, m_bDataList, m_nPos, nBlobLength);
            m_nPos += nBlobLength;
            ChangeLength(nBlobLength);
            return true;
        }
        
        public bool WriteBool(bool bValue)
        {
            if (bValue)
            {
                WriteByte(1);
            }
            else
            {
                WriteByte(0);
            }
            return true;
        }
        
        public bool WriteByte(byte bValue)
        {
            UInt16 size = sizeof(byte); //1

            // The check uses the tracked length, not m_nPos.
            if (GetPacketLen() + size > 8192)
            {
                return false;
            }
            m_bDataList[m_nPos] = bValue;
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }
        
        public bool WriteFloat(float lValue)
        {
            UInt16 size = sizeof(float); //4
            if (GetPacketLen() + size > 8192)
            {
                return false;
            }
            byte[] pValue = BitConverter.GetBytes(lValue);
            Array.Copy(pValue, 0, m_bDataList, m_nPos, size);
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }
        public bool WriteInt(int nValue)
        {
            UInt16 size = sizeof(int); //4

            if (GetPacketLen() + size > 8192)
            {
                return false;
            }
            byte[] pValue = BitConverter.GetBytes(nValue);
            Array.Copy(pValue, 0, m_bDataList, m_nPos, size);
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }

        public bool WriteInt64(Int64 lValue)
        {
            UInt16 size = sizeof(Int64); //8
            if (GetPacketLen() + size > 8192)
            {
                return false;
            }
            byte[] pValue = BitConverter.GetBytes(lValue);
            Array.Copy(pValue, 0, m_bDataList, m_nPos, size);
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }

        public bool WriteShort(short nValue)
        {
            UInt16 size = sizeof(short); //2

            if (GetPacketLen() + size > 8192)
            {
                return false;
            }
            byte[] pValue = BitConverter.GetBytes(nValue);
            Array.Copy(pValue, 0, m_bDataList, m_nPos, size);
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }
        
        public bool WriteString(string strValue)
        {
            // A null string throws here. An empty one still writes a zero length byte, which
            // ReadString reads back as an empty string, though false is returned.
            if (strValue.Length <= 0)
            {
                WriteByte(0);
                return false;
            }
            byte[] pList = System.Text.Encoding.UTF8.GetBytes(strValue);
            // For example, 100 Chinese characters take 300 UTF-8 bytes and are refused.
            int nLength = pList.Length;
            // The length goes in one byte: a longer string is not written.
            if (nLength > byte.MaxValue)
            {
                return false;
            }
            return WriteBlob(pList, (byte)nLength);
        }
        
        public bool WriteU16Blob(byte[] bBlobList, int nBlobLength)
        {
            if (nBlobLength <= 0 || bBlobList == null)
            {
                return false;
            }
            // Writes the count of UTF-16 code units, half the byte count: "ab" is 4 bytes, so the
            // prefix is 2. As in WriteBlob, the prefix is written before the capacity check.
            WriteInt(nBlobLength / 2);
            if (GetPacketLen() + nBlobLength > 8192)
            {
                return false;
            }
            Array.Copy(bBlobList, 0, m_bDataList, m_nPos, nBlobLength);
            m_nPos += nBlobLength;
            ChangeLength((uint)nBlobLength);
            return true;
        }

        public bool WriteU16String(string strValue)
        {
            // Unlike WriteString, an empty string writes nothing at all.
            if (strValue.Length <= 0)
            {
                return false;
            }
            byte[] pList = System.Text.Encoding.Unicode.GetBytes(strValue);
            int nLength = pList.Length;
            return WriteU16Blob(pList, nLength);
        }

        public bool WriteUInt32(UInt32 nValue)
        {
            UInt16 size = sizeof(UInt32); //4

            if (GetPacketLen() + size > 8192)
            {
                return false;
            }

            byte[] pValue = BitConverter.GetBytes(nValue);
            Array.Copy(pValue, 0, m_bDataList, m_nPos, size);
            m_nPos = m_nPos + size;
            ChangeLength(size);
            return true;
        }
    }
    


}
