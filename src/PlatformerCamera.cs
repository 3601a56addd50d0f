using UnityEngine;

public class PlatformerCamera : MonoBehaviour {
	public Transform target;
	public Vector3 offset;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the target at a fixed offset with no smoothing or rotation.
		transform.position = target.position+offset;
	}
}
