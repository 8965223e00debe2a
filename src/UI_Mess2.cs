/*
 * Moves left at 2 units per second; once past x = −30 it jumps back to x = 100 and hides
 * UI_PlayGame.message if one exists, so one pass takes about 65 seconds.
 */
using UnityEngine;

public class UI_Mess2 : MonoBehaviour
{
    Transform my_tra;
    int count;
    // Use this for initialization
    void Start()
    {
        my_tra = transform;
    }

    // Update is called once per frame
    void Update()
    {
        my_tra.localPosition += new Vector3(-2 * Time.deltaTime, 0, 0);
        if (my_tra.localPosition.x < -30.0f)
        {
            my_tra.localPosition = new Vector3(100, 0, 0);
            if(UI_PlayGame.message != null)
            {
                UI_PlayGame.message.SetActive(false);
            }
        }
    }
}
