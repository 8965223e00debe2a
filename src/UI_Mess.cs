/*
 * Scrolls this transform left at 130 units per second and wraps it from below x = −1600 back to x
 * = 1800, so the text loops continuously.
 */
using UnityEngine;

public class UI_Mess : MonoBehaviour
{
    Transform my_tra;
    // Use this for initialization
    void Start()
    {
        my_tra = transform;
    }

    // Update is called once per frame
    void Update()
    {
        my_tra.localPosition += new Vector3(-130 * Time.deltaTime, 0, 0);
        if (my_tra.localPosition.x < -1600)
        {
            my_tra.localPosition = new Vector3(1800, 0, 0);
        }
    }
}
