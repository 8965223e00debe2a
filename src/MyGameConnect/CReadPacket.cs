/*
 * Reads typed values from a received packet held in the manager's buffer. The constructor takes
 * bytes 0–3 as the packet length and bytes 4–7 as its id, and all checked reads are bounded by
 * that length. Most readers come in two forms. One moves the shared cursor m_nPos; the other reads
 * at a caller-held ref position and then sets both it and m_nPos to the new end. An out-of-range
 * read returns 0, false, null or an empty string and leaves the positions unchanged, while the
 * Unlimite readers skip all checks.
 */
using UnityEngine;
using System;

namespace MyGameConnect
{
    public class CReadPacket : CPacket
    {
        public CReadPacket(byte[] bData)
            : base(0, 0, 1)
        {
            if (bData != null)
            {
                // The array is kept by reference, not copied, so later changes to the manager's
                // buffer show through this packet.
                m_bDataList = bData;
                m_nPacketLen = (uint)Util.lBytesToInt(Util.getPartOfBytes(bData, 0, 4));
                m_nPacketID = (uint)Util.lBytesToInt(Util.getPartOfBytes(bData, 4, 4));
                LogUtils.debug("ID:" + this.m_nPacketID + "  len" + this.m_nPacketLen);
            }
        }

        public short GetMessageID()
        {

            // Only the low 16 bits of the id are kept, matching the short keys of the handler
            // table.
            return (short)GetPacketID();
        }

        /// <summary>
        /// Example: with npos 8 and a length byte of 5 there, bytes 9–13 are returned, and npos and
        /// m_nPos both become 14. The range check at the top looks at m_nPos, not npos.
        /// </summary>
        public byte[] ReadBlob(ref int npos, out byte nBlobLength)
        {
            if (m_nPos >= 0 && m_nPos < GetPacketLen())
            {
                byte length = ReadByte(ref npos); //bit
                // A blob running past the packet end returns null, with both positions already
                // past the length byte.
                if (m_nPos + length > GetPacketLen())
                {
                    nBlobLength = 0;
                    return null;
                }

                // A zero length byte gives null and length 0, yet the length byte stays consumed.
                if (length > 0)
                {
                    nBlobLength = length;
                    byte[] blob = new byte[nBlobLength];
                    Array.Copy(m_bDataList, m_nPos, blob, 0, nBlobLength);
                    m_nPos = npos += nBlobLength;
                    return blob;
                }
            }
            nBlobLength = 0;
            return null;
        }
        /// <summary>
        /// Cursor form of the same format: one length byte, then up to 255 data bytes.
        /// </summary>
        public byte[] ReadBlob(out byte nBlobLength)
        {
            if (m_nPos >= 0 && m_nPos < GetPacketLen())
            {
                byte length = ReadByte();
                if (m_nPos + length > this.GetPacketLen())
                {
                    nBlobLength = 0;
                    return null;
                }

                if (length > 0)
                {
                    nBlobLength = length;
                    byte[] blob = new byte[nBlobLength];
                    Array.Copy(this.m_bDataList, m_nPos, blob, 0, nBlobLength);
                    m_nPos = m_nPos + nBlobLength;
                    return blob;
                }
            }
            nBlobLength = 0;
            return null;
        }
        /// <summary>
        /// Any nonzero byte reads as true; out of range gives false, which looks the same as a
        /// stored false.
        /// </summary>
        public bool ReadBool(ref int nPos)
        {
            if (nPos < 0 || nPos >= GetPacketLen())
            {
                return false;
            }
            int size = sizeof(bool); //1
            if (nPos + size > GetPacketLen())
            {
                return false;
            }

            byte value = m_bDataList[nPos];
            m_nPos = nPos = nPos + size;
            return (value == 0 ? false : true);
        }

        public bool ReadBool()
        {
            if (m_nPos < 0 || m_nPos >= GetPacketLen())
            {
                return false;
            }
            int size = sizeof(bool);

            if (m_nPos + size > GetPacketLen())
            {
                return false;
            }

            byte value = m_bDataList[m_nPos];
            m_nPos = m_nPos + size;
            return (value == 0 ? false : true);
        }

        public byte ReadByte()
        {
            if (m_nPos < 0 || m_nPos >= GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(byte);//1

            if (m_nPos + size > GetPacketLen())
            {
                return 0;
            }

            byte value = m_bDataList[m_nPos];
            m_nPos = m_nPos + size;
            return value;
        }
        /// <summary>
        /// ReadBlob(ref) uses this to take its length byte, which is why it moves m_nPos along with
        /// nPos.
        /// </summary>
        public byte ReadByte(ref int nPos)
        {
            if (nPos < 0 || nPos >= GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(byte);

            if (nPos + size > GetPacketLen())
            {
                return 0;
            }

            byte value = m_bDataList[nPos];
            m_nPos = nPos = nPos + size;
            return value;
        }

        /// <summary>
        /// No bounds check: a cursor past the end of the array throws IndexOutOfRangeException
        /// instead of returning 0.
        /// </summary>
        public byte ReadbyteUnlimite()
        {
            int size = sizeof(byte);

            byte value = m_bDataList[m_nPos];
            m_nPos = m_nPos + size;
            return value;
        }

        public float ReadFloat(ref int npos)
        {
            if (npos < 0 || npos >= GetPacketLen())
            {
                return 0;
            }

            int size = sizeof(float);	//4
            if (npos + size > GetPacketLen())
            {
                return 0;
            }

            // BitConverter reads in the machine's byte order, little-endian on common platforms.
            float value = System.BitConverter.ToSingle(m_bDataList, npos);

            m_nPos = npos = npos + size;
            return value;
        }

        public float ReadFloat()
        {
            if (m_nPos < 0 || m_nPos >= GetPacketLen())
            {
                return 0;
            }

            int size = sizeof(float);
            if (m_nPos + size > GetPacketLen())
            {
                return 0;
            }

            float value = System.BitConverter.ToSingle(m_bDataList, m_nPos);
            m_nPos = m_nPos + size;

            return value;
        }


        public double ReadDouble()
        {
            if (m_nPos < 0 || m_nPos >= this.GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(double);

            if (m_nPos + size > this.GetPacketLen())
            {
                return 0;
            }

            double value = System.BitConverter.ToDouble(m_bDataList, m_nPos);
            m_nPos = m_nPos + size;

            return value;
        }
        //-------------------------------------------------------------------

        public int ReadInt(ref int nPos)
        {
            if (nPos < 0 || nPos >= this.GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(int); //4

            // Catches a value straddling the end: with a packet length of 10, an int at 8 would
            // need bytes 8–11, so 0 is returned.
            if (nPos + size > this.GetPacketLen())
            {
                return 0;
            }

            // Example: npos 8 reads bytes 8–11 and leaves npos and m_nPos at 12.
            int value = System.BitConverter.ToInt32(m_bDataList, nPos);

            m_nPos = nPos = nPos + size;
            return value;
        }

        public int ReadInt()
        {
            if (m_nPos < 0 || m_nPos >= this.GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(int);

            if (m_nPos + size > this.GetPacketLen())
            {
                return 0;
            }

            int value = System.BitConverter.ToInt32(m_bDataList, m_nPos);
            m_nPos = m_nPos + size;

            return value;
        }

        public Int64 ReadInt64(ref int npos)
        {
            if (npos < 0 || npos >= this.GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(Int64);

            if (npos + size > this.GetPacketLen())
            {
                return 0;
            }

            Int64 value = System.BitConverter.ToInt64(m_bDataList, npos);
            m_nPos = npos = npos + size;

            return value;
        }

        public Int64 ReadInt64()
        {
            if (m_nPos < 0 || m_nPos >= this.GetPacketLen())
            {
                return 0;
            }
            int size = sizeof(Int64);

            if (m_nPos + size > this.GetPacketLen())
            {
                return 0;
            }

            Int64 value = System.BitConverter.ToInt64(m_bDataList, m_nPos);
            m_nPos = m_nPos + size;

            return value;
        }


		//-------------------------------------------------------------------
		//------------------------
		public int ReadIntUnlimite()
		{
			int size = sizeof(int);

			// Reads even past the packet length; BitConverter throws an ArgumentException once
			// fewer than four bytes of the array remain.
			int value = System.BitConverter.ToInt32(m_bDataList, m_nPos);
			m_nPos = m_nPos + size;
			
			return value;
		}
		//--------------------
		
		public short ReadShort()
		{
			if (m_nPos < 0 || m_nPos >= GetPacketLen())
			{
				return 0;
			}
			int size = sizeof(short);

			if (m_nPos + size > GetPacketLen())
			{
				return 0;
			}

			// The checks above cover both bytes, so the unchecked reader does the actual read.
			return ReadShortUnlimite();
		}

		public short ReadShort(ref int nPos)
		{
			if (nPos < 0 || nPos >= GetPacketLen())
			{
				return 0;
			}
			int size = sizeof(short);

			if (nPos + size > GetPacketLen())
			{
				return 0;
			}

			short value = System.BitConverter.ToInt16(m_bDataList, nPos);

			m_nPos = nPos = nPos + size;
			return value;
		}
        /// <summary>
        /// Unchecked like ReadIntUnlimite: reading past the array end throws rather than returning
        /// 0.
        /// </summary>
        public short ReadShortUnlimite()
        {
            int size = sizeof(short);

            short value = System.BitConverter.ToInt16(m_bDataList, m_nPos);
            m_nPos = m_nPos + size;

            return value;
        }

		/// <summary>
		/// Byte-length-prefixed UTF-8, so at most 255 bytes; a zero length or a failed read gives
		/// an empty string.
		/// </summary>
		public string ReadString(ref int npos)
		{
			if (npos >= 0 && npos < GetPacketLen())
			{
				byte nBlobLength = 0;
				byte[] pBlob = ReadBlob(ref npos, out nBlobLength);
				if (pBlob != null && nBlobLength > 0)
				{
					return System.Text.Encoding.UTF8.GetString(pBlob, 0, nBlobLength);
				}
			}
			return string.Empty;
		}

		public string ReadString()
		{
			if (m_nPos >= 0 && m_nPos < GetPacketLen())
			{
				byte nBlobLength = 0;
				// Uses the cursor, so consecutive calls read consecutive strings.
				byte[] pBlob = ReadBlob(out nBlobLength);
				if (pBlob != null && nBlobLength > 0)
				{
					return System.Text.Encoding.UTF8.GetString(pBlob, 0, nBlobLength);
				}
			}
			return string.Empty;
		}

		public uint ReadUInt32(ref int npos)
		{
			if (npos < 0 || npos >= GetPacketLen())
			{
				return 0;
			}
			int size = sizeof(uint);

			if (npos + size > GetPacketLen())
			{
				return 0;
			}

			uint value = System.BitConverter.ToUInt32(m_bDataList, npos);

			m_nPos = npos = npos + size;
			return value;
		}

		public uint ReadUInt32()
		{
			if (m_nPos < 0 || m_nPos >= GetPacketLen())
			{
				return 0;
			}
			int size = sizeof(uint);

			if (m_nPos + size > GetPacketLen())
			{
				return 0;
			}

			uint value = System.BitConverter.ToUInt32(m_bDataList, m_nPos);
			m_nPos = m_nPos + size;

			return value;
		}
		


        public byte[] Readutf16Blob(out int nBlobLength)
        {
            if (m_nPos >= 0 && m_nPos < GetPacketLen())
            {
                // The prefix counts UTF-16 code units and is doubled into bytes: a count of 3
                // gives 6 bytes.
                int nLength = (int)ReadUInt32() * 2;
                if (m_nPos + nLength > GetPacketLen())
                {
                    nBlobLength = 0;
                    return null;
                }

                if (nLength > 0)
                {
                    nBlobLength = nLength;
                    byte[] blob = new byte[nBlobLength];
                    Array.Copy(m_bDataList, m_nPos, blob, 0, nBlobLength);
                    m_nPos = m_nPos + nBlobLength;
                    return blob;
                }
            }
            nBlobLength = 0;
            return null;
        }

        public string Readutf16String()
        {
            if (m_nPos >= 0 && m_nPos < GetPacketLen())
            {
                int nBlobLength = 0;
                byte[] pBlob = this.Readutf16Blob(out nBlobLength);
                if (pBlob != null && nBlobLength > 0)
                {
                    // Encoding.Unicode decodes UTF-16 little-endian.
                    return System.Text.Encoding.Unicode.GetString(pBlob, 0, nBlobLength);
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 重新开始读
        /// </summary>
        public void ReStartRead()
        {
            // Offset 0 is the start of the length field, so the next read sees the header again.
            this.m_nPos = 0;
        }
    }
}
