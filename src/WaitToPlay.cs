/*
 * Unity component whose Start method is empty, so it has no behavior.
 */
using UnityEngine;

public class WaitToPlay : MonoBehaviour {
	void Start () {
	
	}
}
