/*
 * Lets code without its own MonoBehaviour run a delayed callback. On first use GetStartCoroutineOb
 * creates a new GameObject carrying this component, then reuses it; waitTodoFunction calls the
 * function after the given number of seconds.
 */
using UnityEngine;
using System.Collections;

public class StartCoroutineOb : MonoBehaviour
{

    static StartCoroutineOb startOb;

    public  static StartCoroutineOb GetStartCoroutineOb()
    {
        if (startOb == null)
        {
            GameObject ob = new GameObject();
            startOb = ob.AddComponent<StartCoroutineOb>();
        }
       return startOb;
    }

    /// <summary>
    /// 预制延迟执行
    /// </summary>
    /// <param name="time"></param>
    /// <param name="function"></param>
    public void waitTodoFunction(float time, FinishFunction function)
    {
        base.StartCoroutine(waitTodoFunc(time,function));
    }

    public delegate void FinishFunction();

    IEnumerator waitTodoFunc(float time, FinishFunction function)
    {
        yield return new WaitForSeconds(time);
        // A null function just lets the wait finish.
        if (function != null)
        {
            function();
        }
    }

}
