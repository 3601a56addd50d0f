using UnityEngine;

public class Revolve : MonoBehaviour {
	public Vector3 spin;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reset each frame, so collisions never change the spin for long.
		GetComponent<Rigidbody>().angularVelocity = spin;
	}
}
