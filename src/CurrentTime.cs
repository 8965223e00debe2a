/*
 * Shows the local clock as zero-padded HH:mm in the Text on the same object, set at once and then
 * every 5 seconds through InvokeRepeating, so the shown minute can trail by up to 5 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CurrentTime : MonoBehaviour
{
    private Text timeText;
    void Start()
    {
        timeText = this.transform.GetComponent<Text>();
        InvokeRepeating("SetCurrentTime", 0, 5);
    }
    private void SetCurrentTime()
    {
        timeText.text = (System.DateTime.Now.Hour > 9 ? System.DateTime.Now.Hour.ToString() : "0" + System.DateTime.Now.Hour.ToString()) + ":" + (System.DateTime.Now.Minute > 9 ? System.DateTime.Now.Minute.ToString() : "0" + System.DateTime.Now.Minute.ToString());
    }
}
