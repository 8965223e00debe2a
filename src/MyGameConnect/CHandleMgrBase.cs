/*
 * Collects bytes from the connection in one 16 KB buffer and cuts them into packets by the length
 * in each packet's first four bytes. For each packet it calls the delegate registered for that
 * packet's id. Handler groups are added with AddHandleBase and their handlers filled in by
 * RegistAllHandle; packets whose ids were not registered by then find no handler. Bytes of an
 * unfinished packet stay at the front of the buffer between calls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace MyGameConnect
{
    public class CHandleMgrBase
    {
        /// <summary>
        /// ReceiveByte does not read the bool a handler returns.
        /// </summary>
        public delegate bool Handle(CReadPacket packet);
        private const int buffSize = 1024 * 16;		//16k 发送接受数据大小
        /// <summary>
        /// Capacity of m_byteDataList; if buffered plus incoming bytes would exceed it, everything
        /// held is dropped.
        /// </summary>
        private const int protoSize = 1024 * 16;
        /// <summary>
        /// Bytes needed before the length field can be read; a packet claiming to be shorter than
        /// this cannot make progress.
        /// </summary>
        private short m_sPacketMinLength = 4;       //长度
        private ArrayList m_HandleList;				//处理列表 ViewID
        /// <summary>
        /// Count of valid bytes at the front of m_byteDataList.
        /// </summary>
        private uint m_nbyteDataLength = 0;			//数据长度
        /// <summary>
        /// One delegate per id; a repeated registration becomes a multicast delegate.
        /// </summary>
        private Dictionary<short, Handle> m_HandleDiction;
        private byte[] m_byteDataList;				//字节数据列表


        public CHandleMgrBase()
        {
            m_byteDataList = new byte[protoSize];
            m_nbyteDataLength = 0;					//当前读取到的数据长度
            m_sPacketMinLength = 4;					//做小
            m_HandleDiction = new Dictionary<short, Handle>();
            m_HandleList = new ArrayList();
        }

        /// <summary>
        /// 增加处理群
        /// </summary>
        /// <param name="cHandle"></param> CHandleBase 
        public void AddHandleBase(CHandleBase cHandle)
        {
            m_HandleList.Add(cHandle);
        }

        public Handle GetHandle(short mID)
        {
            if (m_HandleDiction.ContainsKey(mID))	//是不是包含这个  IP 协议
            {
                return m_HandleDiction[mID];		//返回协议方法
            }
            return null;
        }

        /// <summary>  
        /// 接受数据 有数据协议处理完了 在置 0
        /// </summary>
        /// <param name="bData"></param>
        /// <param name="nLength"></param>
        /// <returns></returns>
        public byte ReceiveByte(byte[] bData, uint nLength)
        {
            if (bData != null && nLength > 0)
            {
                // An overflowing chunk also discards the partial packet already buffered, and the
                // call returns 0.
                if (this.m_nbyteDataLength + nLength > protoSize)	//是否超出范围
                {
                    Debug.LogError("====== 接到服务器协议 协议解析错误  this.m_nbyteDataLength:" + m_nbyteDataLength.ToString() + "--nLength:" + nLength.ToString());
                    Array.Clear(m_byteDataList, 0, protoSize);		//清除  服务器接受消息 
                    this.m_nbyteDataLength = 0;		//每次处理完后会设置 为 0
                    return 0;
                }
                //消息截取 --- 粘包问题
                Array.Copy(bData, 0, this.m_byteDataList, this.m_nbyteDataLength, nLength);	//拷贝数据 m_byteDataList
                this.m_nbyteDataLength = this.m_nbyteDataLength + nLength;		//每次往里增加字节数据记录下字节数据 为了处理服务器协议

                while (this.m_nbyteDataLength >= this.m_sPacketMinLength)			//是否做对
                {
                    // The packet reads the shared buffer in place, so its handler must finish
                    // reading before the compaction below.
                    CReadPacket cReadPacket = new CReadPacket(this.m_byteDataList); //处理接受到的消息  
                    // A length under 4 would never shrink the buffer, so the loop resets
                    // everything and stops here.
                    if (cReadPacket.GetPacketLen() < this.m_sPacketMinLength)
                    {
                        Debug.LogError("====== 接到服务器协议 协议解析错误 cReadPacket.GetPacketLen () < m_sPacketMinLength ");
                        Array.Clear(this.m_byteDataList, 0, protoSize);
                        this.m_nbyteDataLength = 0;
                        return 1;
                    }
                    if (this.m_nbyteDataLength < cReadPacket.GetPacketLen()) 	//m_nPakageLen数据长度 -- 网络协议0
                    {
                        // The rest of the packet comes with the next read: it stays buffered until then.
                        return 0;
                    }
                    Handle handle = this.GetHandle(cReadPacket.GetMessageID());		//拿到接受到服务器的ID  
                    Debug.Log("====== 接到服务器协议 Receive messageid: " + cReadPacket.GetMessageID().ToString() + "| packetLen:" + cReadPacket.GetPacketLen().ToString());
                    // A packet whose id has no handler is still consumed below, just not
                    // dispatched.
                    if (handle != null)
                    {
                        try
                        {
                            Debug.Log("开始处理");
                            handle(cReadPacket);// 调用 回调 函数 
                            Debug.Log("结束处理");
                        }
                        catch (Exception exception)
                        {
                            Debug.LogError(exception.ToString());
                            // After a failing handler the buffer is empty, so the compaction is
                            // skipped and the loop ends, losing any bytes after that packet.
                            Array.Clear(this.m_byteDataList, 0, protoSize);
                            this.m_nbyteDataLength = 0;
                        }
                        finally
                        {
                        }
                    }
                    if (this.m_nbyteDataLength > 0)//处理服务器协议后 makeback是否为0 重置删除消息
                    {
                        // The check before dispatch guarantees the packet fits in the buffered
                        // bytes, so this unsigned subtraction never wraps.
                        uint remainLength = this.m_nbyteDataLength - cReadPacket.GetPacketLen();
                        if (remainLength > 0)		//如果消息 还有 说明还有消息 继续处理
                        {
                            // The remainder goes to a temporary array because the whole buffer is
                            // zeroed before the remainder is copied back to offset 0.
                            byte[] remainData = new byte[remainLength];		//开空间 存放还剩下数据

                            Array.Copy(this.m_byteDataList, cReadPacket.GetPacketLen(), remainData, 0, remainLength);	// 拷贝 消息 
                            Array.Clear(this.m_byteDataList, 0, protoSize);					//高清这个消息字节数据段
                            Array.Copy(remainData, 0, this.m_byteDataList, 0, remainLength);	//放会剩余消息
                        }
                        else
                        {
                            Array.Clear(this.m_byteDataList, 0, protoSize);
                        }
                        this.m_nbyteDataLength = remainLength;									// 获得剩余长度
                    }
                    if (cReadPacket.GetMessageID() == 0x1e) //是否是 连接服务器ID
                    {
                        // Leaves the loop even if whole packets remain; they stay buffered for the
                        // next call.
                        ClientNetMgr.Read = false;
                        Debug.Log("========++++++++ 处理服务器协议完成 m_nbyteDataLength: " + this.m_nbyteDataLength.ToString());
                        return 10;
                    }
                    Debug.Log("========++++++++ 处理服务器协议完成 m_nbyteDataLength: " + this.m_nbyteDataLength.ToString());
                }
                return 0;
            }
            Debug.LogError("====== 接到服务器协议 协议解析错误  bData != null && nLength > 0u");
            return 0;
        }
        public void RegistAllHandle()
        {
            // Clearing first keeps a second call from combining every handler with itself.
            m_HandleDiction.Clear();
            for (int i = 0; i < m_HandleList.Count; i++)
            {
                CHandleBase cHandle = (CHandleBase) m_HandleList[i];
                if (cHandle != null)
                {
                    cHandle.RegistAllHandle();
                }
            }
        }
        public void RegistHandle(short mID, Handle hHandle)
        {
            Handle handle;
            if (m_HandleDiction.TryGetValue(mID, out handle))
            {
                // Both delegates run in registration order, and invoking the combined delegate
                // returns the last one's bool.
                m_HandleDiction[mID] = (Handle)Delegate.Combine(m_HandleDiction[mID], hHandle);
            }
            else
            {
                m_HandleDiction.Add(mID, hHandle);
            }
        }

    }
}
