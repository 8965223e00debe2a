/*
 * Key presses in Update play animations on the first child of the CardAni singleton, and
 * connectCallback finishes an asynchronous socket connect. Two static methods share a list of
 * selected card transforms: SetSelectCard marks a card by activating its first child, and
 * SetEndOfSelectCard unmarks every recorded card and empties the list.
 */
using System;
using System.Net.Sockets;

using System.Collections.Generic;
using UnityEngine;

public class MYTest : MonoBehaviour
{
    private Socket clientSocket;

    public string ip = "203.0.113.10";
    public int port = 5001;


    Contro_Input m_input = new Contro_Input();

    void Start()
    {
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            CardAni.GetSingle().transform.GetChild(0).GetComponent<Animator>().Play("NulllAni");
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            // The child is activated before Play, since an Animator on an inactive object does not
            // run.
            CardAni.GetSingle().transform.GetChild(0).gameObject.SetActive(true);
            CardAni.GetSingle().transform.GetChild(0).GetComponent<Animator>().Play("SelfAni");
        }
    }

 

    public void connectCallback(IAsyncResult ar)
    {
        try
        {
            // AsyncState must be the Socket given to BeginConnect; EndConnect rethrows any connect
            // error, and it is logged here.
            Debug.Log("aaaaa" + ((Socket)ar.AsyncState).Connected);
            ((Socket)ar.AsyncState).EndConnect(ar);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    private static List<Transform> selectCardTra = new List<Transform>();

    public static void SetSelectCard(Transform cardTra)
	{
        //按理说 进来的都应该是未被选中的牌
        if(!(cardTra.GetChild(0).gameObject.activeSelf))
        {
            // An active first child means the card is already selected, so a card is never
            // recorded twice.
            cardTra.GetChild(0).gameObject.SetActive(true);

            selectCardTra.Add(cardTra);

            Debug.Log("选中" + cardTra.name);
        }
	}

	public static void SetEndOfSelectCard()
    {
        if(selectCardTra.Count == 0)
        {
            return;
        }

        foreach(Transform tra in selectCardTra)
        {
            tra.GetChild(0).gameObject.SetActive(false);

            Debug.Log("取消选中" + tra.name);
        }

        // Clearing keeps the next round of selections from unmarking cards again.
        selectCardTra.Clear();
	}


    public void AAA(string str)
    {
        Debug.Log(str);
    }
}
