/*
 * Shows a countdown: SetTime cancels any running count and starts StepTime at once, repeating
 * every second, displaying the value and then decreasing it.
 */
using UnityEngine;
using UnityEngine.UI;
public class DeleGame_Time : MonoBehaviour {

    Text timeText;

    int CurrentTime;

    void Awake()
    {
        timeText = transform.FindChild("Time/Text").GetComponent<Text>();
    }
	
    public void SetTime(int time)
    {
        CurrentTime = time;
        CancelInvoke();
        InvokeRepeating("StepTime", 0, 1);
    }

    void StepTime()
    {
        timeText.text = CurrentTime.ToString();
        CurrentTime--;
    }

}
