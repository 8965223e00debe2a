/*
 * MyConneck opens a TCP connection asynchronously. Once the callback sees it connected, it takes
 * the stream and starts one asynchronous read into its 8 KB buffer. Any earlier socket is closed
 * before each connect, and a failed connect closes the new one. CHandleBase is a group of message
 * handlers that adds itself to its manager when built. The manager later calls its
 * RegistAllHandle, whose overrides register each id through RegistHandle.
 */
using UnityEngine;
using System;

namespace MyGameConnect
{
    //内存数据
    public class MyConneck
    {
        /// <summary>
        /// Upper bound of one read: BeginRead fills at most this many bytes of m_byteDataList.
        /// </summary>
        private const int buffSize = 1024 * 8;
        private System.Net.Sockets.TcpClient m_tcpClient;
        private System.Net.Sockets.NetworkStream m_NetworkStream;
        private byte[] m_byteDataList = new byte[buffSize];
        public delegate void FinishFunction();
        private FinishFunction m_endConnectFunction;


        public MyConneck()
        {
        }
        /// <summary>
        /// 异步连接
        /// </summary>
        /// <returns></returns>
        public bool Connect(string ip, int port)
        {


            // Closing first means a second Connect never leaves the previous client and stream
            // open.
            CloseSocket();
            m_tcpClient = new System.Net.Sockets.TcpClient();
            // IPAddress.Parse throws on a malformed ip here, before the try, so that error reaches
            // the caller.
            System.Net.IPAddress T_IP = System.Net.IPAddress.Parse(ip);
            System.Net.IPEndPoint T_ipEnd = new System.Net.IPEndPoint(T_IP, port);
            try
            {
                m_tcpClient.BeginConnect(System.Net.IPAddress.Parse(ip), port, new AsyncCallback(connectCallback), m_tcpClient);
            }
            catch (Exception e)
            {
                Debug.LogError("" + e.ToString());
            }
            // Always false: the outcome is only known in connectCallback, and IsConnect reports it
            // afterwards.
            return false;
        }

        /// <summary>
        /// 连接回调
        /// </summary>
        /// <param name="result"></param>
        public void connectCallback(IAsyncResult result)
        {

            try
            {
                // A failed EndConnect is only logged; the Connected check below decides what
                // happens next.
                m_tcpClient.EndConnect(result);
            }
            catch (Exception e)
            {
                Debug.LogError("" + e.ToString());
            }


            if (!m_tcpClient.Connected)
            {
                Debug.Log("链接服务器失败");
                CloseSocket();
                return;
            }
            else
            {
                m_NetworkStream = m_tcpClient.GetStream();
                StartReceiveData(); //开始读数据  						
            }
        }


        public bool IsConnect()
        {
            if (m_tcpClient != null)
            {
                return m_tcpClient.Connected;
            }
            return false;
        }

        /// <summary>
        /// 断开链接
        /// </summary>
        private void CloseSocket()
        {
            if (m_NetworkStream != null)
            {
                m_NetworkStream.Close();
                m_NetworkStream = null;
            }
            if (m_tcpClient != null)
            {
                m_tcpClient.Close();
                m_tcpClient = null;
            }
        }

        /// <summary>
        /// 开始读取数据
        /// </summary>
        private void StartReceiveData()
        {
            // Skips the read when the connection has closed or the stream was never taken.
            if (!IsConnect() || m_NetworkStream == null)
                return;
            m_NetworkStream.BeginRead(m_byteDataList, 0, buffSize, new AsyncCallback(ReceiveMessage), m_NetworkStream);
        }

        /// <summary>
        ///  读取消息
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveMessage(IAsyncResult ar)
        {
        }
    }

    public class CHandleBase
    {
        CHandleMgrBase m_Parent = null;

        public CHandleBase(CHandleMgrBase mgr)
        {
            // Registers with the parent at once, so the manager's RegistAllHandle reaches this
            // group.
            m_Parent = mgr;
            m_Parent.AddHandleBase(this);
        }

        public virtual void RegistAllHandle()
        {

        }

        public void RegistHandle(short mID, CHandleMgrBase.Handle hHandle)
        {
            if (m_Parent != null)
            {
                // With no parent, the registration is dropped without notice.
                m_Parent.RegistHandle(mID, hHandle);
            }
        }
    }
}
