/*
 * Keeps one shared handle manager. The constructor records itself as the singleton before building
 * the two receive objects, which get it passed in, and GetSingle creates the manager on its first
 * call.
 */
using UnityEngine;
using System.Collections.Generic;
using MyGameConnect;

public class CHandleMgr : CHandleMgrBase
{
    static CHandleMgr m_Singleton;

    Dictionary<MessageID, Handle> m_HandleDiction;

    SCReceive_PlayCard m_PlayCard;
    SCReceive_Main m_Main;

    /// <summary>
    /// 构造函数
    /// </summary>
    public CHandleMgr()
    {
        m_Singleton = this;
        m_HandleDiction = new Dictionary<MessageID, Handle>();
        m_PlayCard = new SCReceive_PlayCard(m_Singleton);
        m_Main = new SCReceive_Main(m_Singleton);

    }

    public static CHandleMgr GetSingle()
    {
        if (m_Singleton == null)
        {
            new CHandleMgr();
        }
        return m_Singleton;
    }
}
