/*
 * Game-wide send queue: a ClientSendDataBase singleton, created on first GetSingle, that holds the
 * play-card and main message senders, each built with this manager.
 */
using MyGameConnect;
using UnityEngine;

public class ClientSendDataMgr : ClientSendDataBase
{
    private static ClientSendDataMgr m_Singleton;


    private CSSend_PlayCard m_PlayCard=null;
    private CSSend_Main m_Main = null;

    public ClientSendDataMgr():base()
    {
        // Registered before the senders are built, so each of them receives the live instance.
        m_Singleton = this;

        m_PlayCard = new CSSend_PlayCard(m_Singleton);
        m_Main = new CSSend_Main(m_Singleton);
        
    }

    public static ClientSendDataMgr GetSingle()
    {
        if (m_Singleton == null)
        {
            new ClientSendDataMgr();
        }
        return m_Singleton;
    }

    public CSSend_PlayCard GetPlayCard()
    {
        return m_PlayCard;
    }
    public CSSend_Main GetMain()
    {
        return m_Main;
    }
}
