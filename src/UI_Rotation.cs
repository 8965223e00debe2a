using UnityEngine;

public class UI_Rotation : MonoBehaviour {
	public float spped;
	private Transform m_myTra;
	// Use this for initialization
	void Start () {
		m_myTra = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about the local z axis at spped degrees per second, independent of frame rate; a
		// negative value spins the other way.
		m_myTra.Rotate(Vector3.forward,spped*Time.deltaTime);	
	}
	
}
