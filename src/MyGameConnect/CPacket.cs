/*
 * Holds a message's id and length, read back through the getters. nType is not kept, and the byte
 * array and position start as null and 0 unless a derived class sets them.
 */
namespace MyGameConnect
{
    // A message's bytes, length, id and the read/write position.
    public class CPacket
    {
        protected byte[] m_bDataList;
        protected uint m_nPacketLen;
        protected uint m_nPacketID;
        protected int m_nPos;

        public CPacket(uint nPacketID, uint nPacketLen, int nType)
        {
            m_nPacketID = nPacketID;
            m_nPacketLen = nPacketLen;
        }

        public uint GetPacketLen()
        {
            return m_nPacketLen;
        }

        public uint GetPacketID()
        {
            return m_nPacketID;
        }

        public byte[] GetPacketByte()
        {
            return m_bDataList;
        }
    }
}
