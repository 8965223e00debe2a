/*
 * Queues outgoing byte arrays and writes them to ClientNetMgr's stream from a background thread.
 * SendPacket adds to the queue from any thread under a lock on the queue. The thread sends items
 * in order, removes each one only after its Write returns, and sleeps 20 ms when the queue is
 * empty. It runs only while the ClientNetMgr singleton reports a connection, so CreateSendThread
 * is called after connecting, and it aborts any earlier thread first.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;


namespace MyGameConnect
{
    //发送数据的基类
    public class ClientSendDataBase
    {
        //============================数据相关
        private ArrayList m_SendDataList; //发送数据队列
        private Thread m_SendThread;

        public ClientSendDataBase()
        {
            m_SendThread = null;
            m_SendDataList = new ArrayList();
        }

        /// <summary>
        /// Aborts the running thread, if there is one; queued data stays in the list for the next
        /// thread.
        /// </summary>
        public void CloseSendThread()
        {
            if (m_SendThread != null)
            {
                m_SendThread.Abort();
            }
        }

        //开辟发送数据的线程
        public bool CreateSendThread()
        {
            //关闭上一个线程，再开启新线程
            CloseSendThread();

            m_SendThread = new Thread(new ThreadStart(SendDataFromList));
            m_SendThread.Start();

            return false;
        }

        //点对点
        private void SendData(uint nLength, uint nMessageID, byte[] bDataList)
        {
            if (bDataList != null && nLength > 0)
            {
                lock (m_SendDataList)
                {
                    m_SendDataList.Add(new CSendData(nLength, (short)nMessageID, bDataList).m_bDataList);//
                }
            }
        }
        /// <summary>
        /// Queues the bytes unchanged; null is dropped.
        /// </summary>
        private void SendData(byte[] bDataList)
        {
            if (bDataList != null )
            {
                lock (m_SendDataList)
                {
                    m_SendDataList.Add(bDataList);//
                }
            }
        }
        //从数据队列发送数据
        //send data form the list
        private void SendDataFromList()
        {
            try
            {
                while (ClientNetMgr.GetSingle().IsConnect())
                {
                    if (m_SendDataList.Count > 0)
                    {
                        NetworkStream ns = ClientNetMgr.GetSingle().GetNetworkStream();
                        if (ns == null)
                        {
                            Thread.CurrentThread.Abort();//线程

                            return;
                        }

                        // The read callback holds this same lock on the stream, so a write and the
                        // handling of a read never overlap.
                        lock (ns)
                        {
                            try
                            {
                                if (ns != null && ns.CanWrite)
                                {
                                    byte[] bBytes = null;
                                    lock (m_SendDataList)
                                    {
                                        try
                                        {
                                            bBytes = (byte[])m_SendDataList[0];
                                            //客户端发送消息
                                            ns.Write(bBytes, 0, bBytes.Length);
                                            Debug.Log("======发送协议：                 ,消息长度:" + bBytes.Length + "，时间:" + System.DateTime.Now);

                                            // Removed only after Write returns. When Write throws,
                                            // the packet stays at the head of the queue and is
                                            // tried again on the next loop.
                                            m_SendDataList.RemoveAt(0);
                                        }
                                        catch (System.Exception)
                                        {
                                            Debug.LogError("发送数据错误，socket 中断");
                                        }
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                                Debug.LogError("发送数据错误，socket 中断");
                                break;
                            }
                        }
                    }
                    else
                    {
                        // The short sleep keeps the idle loop from spinning while nothing is
                        // queued.
                        Thread.Sleep(20);
                    }
                }
              
                if (!ClientNetMgr.GetSingle().IsConnect())
                {
                    Thread.CurrentThread.Abort();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Null packets are ignored.
        /// </summary>
        public void SendPacket(CWritePacket packet)
        {
            if (packet != null)
            {
                SendData(packet.GetPacketLen(), packet.GetPacketID(), packet.GetPacketByte());
            }
        }
        public void SendPacket(byte[] packet)
        {
            if (packet != null)
            {
                SendData(packet);
            }
        }
    }

}
