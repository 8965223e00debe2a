/*
 * Waits one and a half seconds after the scene starts, then loads the scene named Login.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;


using System.Collections.Generic;

public class UI_Welcome : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GotoLogin());
    }

    IEnumerator GotoLogin()
    {
        yield return new WaitForSeconds(1.5f);

        Application.LoadLevel("Login");
    }
}
