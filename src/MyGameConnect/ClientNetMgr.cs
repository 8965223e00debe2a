/*
 * Keeps the game's single TCP connection. It connects to a stored address and port, reads
 * asynchronously into a 16384-byte buffer, and splits what arrives into length-prefixed packets.
 * The read callback queues packets from a pool thread, and they reach the CHandleMgrBase one at a
 * time only when Update or DisposeMessage runs, on the caller's thread. Sending is done by the
 * ClientSendDataBase's own thread, which takes the stream from here. Both managers must be set
 * with SetClientSendDataMgr before connecting or closing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;
using System.Net;
namespace MyGameConnect
{
    //网路
    public class ClientNetMgr
    {
        public delegate void SocketErrorProm();

        public delegate void ReLoginHandler();

        public delegate void ConnectServerPtr();

        /// <summary>
        /// The most bytes one read can take; a larger burst arrives over several reads.
        /// </summary>
        private const int buffSize = 16384; //缓存大小

        private static ClientNetMgr m_Singleton;

        /// <summary>
        /// Set true by a successful connect; CheckConnect tries to reconnect only once this is
        /// true.
        /// </summary>
        private bool m_bConnectState; //网络状态

        private DateTime m_LastReConnectTime;

        private CHandleMgrBase mHandleMgr;
        private ClientSendDataBase mClientSendDataMgr;
        public ConnectServerPtr mConnectServerPtr;
        /// <summary>
        /// Filled by each BeginRead and zeroed after its bytes have been copied out for queueing.
        /// </summary>
        private byte[] m_byteDataList;

        private TcpClient m_tcpClient;
        private static int m_nPort = 0;
        private static string m_ip;

        /// <summary>
        /// Written by the read callback and drained by DisposeMessage; each access is made under a
        /// lock on this list.
        /// </summary>
        private ArrayList m_DelayReceiveDataArray;
        /// <summary>
        /// Used only inside DisposeMessage, on the thread that calls it, so it takes no lock.
        /// </summary>
        private ArrayList m_ReceiveDataArray;
        private NetworkStream m_NetworkStream;
        /// <summary>
        /// Set true by each successful connect and cleared by StopConnect.
        /// </summary>
        public  bool SetConnect=false;

        /// <summary>
        /// IPv4 only, so the stored address must be an IPv4 literal. A host name makes
        /// IPAddress.Parse throw.
        /// </summary>
        private AddressFamily family = AddressFamily.InterNetwork;

        public ClientNetMgr()
        {
            m_Singleton = this;
            m_tcpClient = null;
            m_byteDataList = new byte[buffSize];
            m_ReceiveDataArray = new ArrayList();
            m_DelayReceiveDataArray = new ArrayList();
            m_bConnectState = false;
        }
        /// <summary>
        /// Static switch for Update: while it is false, received packets stay queued.
        /// </summary>
        public  static bool Read=true;
        public static void  SetIP_Port(string ip,int port )
        {
            m_ip = ip;
            m_nPort = port;
        }

        public static ClientNetMgr GetSingle()
        {
            if (m_Singleton == null)
            {
                new ClientNetMgr();
            }
            return m_Singleton;
        }

        public void NetworkError()
        {
            Debug.Log("网络中断 或者未知原因传输错误");
        }

        /// <summary>
        /// Reconnects only when a connection was made before and has since dropped. It goes through
        /// ReConnect, so the send thread is not restarted here.
        /// </summary>
        public void CheckConnect()
        {
            if (m_bConnectState)
            {
                if (!IsConnect())
                {
                    if (ReConnect())
                    {
                        m_LastReConnectTime = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the socket and aborts the send thread; mClientSendDataMgr must be set by then.
        /// </summary>
        public void Close()
        {
            CloseSocket();

            mClientSendDataMgr.CloseSendThread();
        }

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
        /// The login callback runs only after a successful reconnect.
        /// </summary>
        public void reLinkToServer(ReLoginHandler loginHandler)
        {
            if (reConnectServer())
            {
                loginHandler();
            }
        }

        /// <summary>
        /// Full reconnect: drops the old socket and send thread, connects, starts reading and a new
        /// send thread, then hides the connect panel. A Connect that throws returns false at once;
        /// a client left unconnected is closed again.
        /// </summary>
        public bool reConnectServer()
        {
            Close();
            m_tcpClient = new TcpClient(family);
            try
            {
                m_tcpClient.Connect(IPAddress.Parse(m_ip), m_nPort);
            }
            catch (System.Exception)
            {
                NetworkError();
                return false;
            }
      
            if (m_tcpClient != null)
            {
                if (IsConnect())
                {
                    m_NetworkStream = m_tcpClient.GetStream();
                    StartReceiveData();
                    m_bConnectState = true;
                    SetConnect = true;
  
                    mClientSendDataMgr.CreateSendThread();

                    UI_Message.GetSingle().SetEndConnectMsg();
                    return true;
                }
                else
                {
                    Close();
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the whole delay queue across under one lock, then hands packets to the handler
        /// outside it so the read callback is not held up. A handler result of 10 ends this pass
        /// and leaves the rest for the next call: with three packets queued and 10 returned for the
        /// first, two wait.
        /// </summary>
        public void DisposeMessage()
        {
            lock (m_DelayReceiveDataArray)
            {
                if (m_DelayReceiveDataArray.Count > 0)
                {
                    while (m_DelayReceiveDataArray.Count > 0)
                    {
                           CSendData data = (CSendData)m_DelayReceiveDataArray[0];
                           m_ReceiveDataArray.Add(data);
                           m_DelayReceiveDataArray.RemoveAt(0);
                    }
                }
            }

            while (m_ReceiveDataArray.Count > 0)
            {
                CSendData data = (CSendData)m_ReceiveDataArray[0];
                byte bRet = mHandleMgr.ReceiveByte(data.m_bDataList, data.m_nLength);
                m_ReceiveDataArray.RemoveAt(0);
                if (bRet == 10)
                {
                    return;
                }
            }
        }

        public string GetIp()
        {
            return m_ip;
        }

        public NetworkStream GetNetworkStream()
        {
            return m_NetworkStream;
        }

        public bool IsConnect()
        {
            return (m_tcpClient != null && m_tcpClient.Connected);
        }
        //重新加载登录界面
        public void Login_LoadAccount()
        {
            if (Application.loadedLevel != 1)
                Application.LoadLevel(1);
          
        }

        /// 收到的数据
        void ReceiveMessage(IAsyncResult ar)
        {
            // A read begun on a connection that has since been replaced ends on its own stream, not this one.
            if (ar.AsyncState != m_NetworkStream) return;
            // After StopConnect clears SetConnect, the pending read is ended and the socket
            // closed, and no new read is started.
            if(!SetConnect)
            {
                try
                {
                    if (m_NetworkStream != null)
                    {
                        m_NetworkStream.EndRead(ar);
                    }
                    CloseSocket();
                }
                catch(System.Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                }
                
                return;
            }
            try
            {

                if (IsConnect() && m_NetworkStream != null)
                {
                    // The send thread takes this same stream lock before writing, so a write waits
                    // until this callback has queued its packets and started the next read.
                    lock (m_NetworkStream)
                    {
                        try
                        {
                            int receiveLength = m_NetworkStream.EndRead(ar);
                            // Framing: the first 4 bytes hold the total packet length including
                            // that header, and bytes 4 to 7 hold the message number. A read of 4
                            // bytes or fewer is treated as a network error: the socket is closed
                            // and no other read starts.
                            if (receiveLength > 4)
                            {//已方法区分独立的数据包，已包头长度分开的
                                int addressLen = Util.lBytesToInt(Util.getPartOfBytes(m_byteDataList, 0, 4));
                                Debug.Log("====== 接到服务器数据:" + receiveLength + "大小,包里面显示大小：" + addressLen);
                                // One whole packet, or only its start, arrived: it is copied out and
                                // queued, and the handler keeps a start until the rest comes.
                                if (receiveLength <= addressLen)
                                {//数据包相同，等于一次性给完了一个数据包
                                    byte[] byteDataLIst = new byte[receiveLength];
                                    System.Array.Copy(m_byteDataList, byteDataLIst, receiveLength);
                                    lock (m_DelayReceiveDataArray)
                                    {
                                        m_DelayReceiveDataArray.Add(
                                                new CSendData((uint)receiveLength, byteDataLIst));
                                    }
                                    Array.Clear(m_byteDataList, 0, buffSize);
                                }
                                else if (receiveLength > addressLen)//有粘包的情况---进行拆包
                                {
                                    // Example: 30 bytes whose first header says 12 yield a 12-byte
                                    // packet. With 18 bytes left, a header of 10 yields another.
                                    // The last 8 bytes are too short to parse and are queued as a
                                    // partial start. k only counts packets for the log.
                                    int k = 0;
                                    byte[] strLineByt = new byte[receiveLength];
                                    System.Array.Copy(m_byteDataList, strLineByt, receiveLength);
                                    while (true)
                                    {
                                        // A remainder of 8 bytes or fewer (length plus message
                                        // number) is not parsed here.
                                        if (strLineByt.Length > 8)
                                        {

                                            int posStrPkgLen = Util.lBytesToInt(Util.getPartOfBytes(strLineByt, 0, 4));
                                            Debug.Log(k + "--@@@@粘包长度-" + posStrPkgLen);
                                            // A header of 0 or less, or one longer than the bytes
                                            // left, ends the split; the rest is queued whole
                                            // below.
                                            if (posStrPkgLen > 0 && strLineByt.Length >= posStrPkgLen)
                                            {
                                                int posStrPkgType = Util.lBytesToInt(Util.getPartOfBytes(strLineByt, 4, 4));
                                                LogUtils.debug("--@@@@@粘包消息号-" + posStrPkgType);
                                                byte[] newBytes = new byte[posStrPkgLen];
                                                System.Array.Copy(strLineByt, newBytes, posStrPkgLen);
                                                lock (m_DelayReceiveDataArray)
                                                {
                                                    m_DelayReceiveDataArray.Add(
                                                            new CSendData((uint)posStrPkgLen, newBytes));
                                                }
                                                // The remainder becomes the new working array, so
                                                // the next pass reads its header at offset 0.
                                                strLineByt = Util.getPartOfBytes(strLineByt, posStrPkgLen, strLineByt.Length - posStrPkgLen);
                                                k++;
                                            }
                                            else
                                            {
                                                Debug.Log("长度不够了@@@@@-------------");
                                                //不够时：进行下一次读取

                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    // What is left, the start of the next packet, is queued for the handler to complete.
                                    if (strLineByt.Length > 0)
                                    {
                                        lock (m_DelayReceiveDataArray)
                                        {
                                            m_DelayReceiveDataArray.Add(new CSendData((uint)strLineByt.Length, strLineByt));
                                        }
                                    }
                                    Array.Clear(m_byteDataList, 0, buffSize);
                                }

                                // The next read into the shared buffer starts only after this
                                // read's bytes are copied, queued and cleared.
                                if (IsConnect() && m_NetworkStream != null)
                                {
                                    m_NetworkStream.BeginRead(m_byteDataList, 0, buffSize, ReceiveMessage, m_NetworkStream);
                                }
                            }
                            else
                            {
                                NetworkError();
                                CloseSocket();
                            }
                        }
                        catch (Exception)
                        {
                            NetworkError();
                            CloseSocket();
                        }
                    }
                }
            }
            catch (Exception)
            {
                NetworkError();
            }
        }

        /// <summary>
        /// Reconnects without touching the send thread or the connect panel. A failed Connect is
        /// only logged and falls through to the IsConnect check, which then closes the socket. The
        /// stream field is replaced, so a read still pending on the old stream is dropped by the
        /// AsyncState check.
        /// </summary>
        public bool ReConnect()
        {
            if (m_tcpClient != null)
            {
                m_tcpClient.Close();
            }
            
                m_tcpClient = new TcpClient(family);
                
            try
            {
                m_tcpClient.Connect(IPAddress.Parse(m_ip), m_nPort);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }


            if (m_tcpClient != null)
            {
                if (IsConnect())
                {
                    m_NetworkStream = m_tcpClient.GetStream();
                    StartReceiveData();
                    m_bConnectState = true;
                    SetConnect= true;
                    return true;
                }
                else
                {
                    CloseSocket();
                }
            }

            return false;
        }
        /// <summary>
        /// Clears the client and stream but leaves SetConnect unchanged, unlike StopConnect.
        /// </summary>
        public void CloseConnect()
        {
            if (m_tcpClient!=null)
            {
                m_tcpClient.Close();
                m_tcpClient = null;
                if (m_NetworkStream != null)
                    m_NetworkStream.Close();
                m_NetworkStream = null;
            }
        }
        public void SetClientSendDataMgr(ClientSendDataBase mgr, CHandleMgrBase mgr2)
        {
            mClientSendDataMgr = mgr;
            mHandleMgr = mgr2;
        }

        /// <summary>
        /// Stores the address for later reconnects. The send thread is created only when ReConnect
        /// succeeds, because &amp;&amp; stops at a false result.
        /// </summary>
        public bool StartConnect(string strIp, int nPort)
        {
            m_ip = strIp;
            m_nPort = nPort;

            return ReConnect() && mClientSendDataMgr.CreateSendThread();
        }
        //主动关闭
        public void StopConnect()
        {
            SetConnect = false;
            CloseSocket();
        }


        /// <summary>
        /// Passes the stream as the async state, which ReceiveMessage compares against the current
        /// stream.
        /// </summary>
        private void StartReceiveData()
        {
            if (IsConnect() && m_NetworkStream != null)
            {
                m_NetworkStream.BeginRead(m_byteDataList, 0, buffSize, ReceiveMessage, m_NetworkStream);
            }
        }

        /// <summary>
        /// The packet handler runs on whatever thread calls this, and only while Read is true.
        /// </summary>
        public void Update()
        {
            if (Read)
            {
                DisposeMessage();
            }
        }
    }
}
