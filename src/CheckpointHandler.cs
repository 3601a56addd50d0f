/*
 * Kills and respawns a rigidbody object. Touching a hazard or falling too low calls Explode, which
 * hides and freezes the object and starts a timer. Update counts the timer down, puts the object
 * back above the last checkpoint, and raycasts down every frame to pick up new checkpoints.
 */
using UnityEngine;

public class CheckpointHandler : MonoBehaviour {
	public GameObject currentCheckpoint;
	public GameObject checkpointEffectPrototype;
	public float respawnTime = 2f;
	float respawnTimer;
	
	/// <summary>
	/// True from Explode until the respawn timer runs out; it blocks a second Explode while already
	/// dead.
	/// </summary>
	bool dead;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public GameObject explosionPrototype;
	
	public void Explode () {
		// turn off
		GetComponent<Renderer>().enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Collider>().enabled = false;
		respawnTimer = respawnTime;
		dead = true;
		Instantiate(explosionPrototype,transform.position,explosionPrototype.transform.rotation);
		// Reaches each component with a Died method on this object or its children.
		BroadcastMessage("Died");
	}
	
	void OnCollisionEnter (Collision collision) {
		foreach(ContactPoint cp in collision.contacts) {
			if(cp.otherCollider.tag=="hazard" && !dead) {
				Explode();
				break;
			}
		}
	}
		
	// Update is called once per frame
	void Update () {
		if(dead) {
			respawnTimer -= Time.deltaTime;
			if(respawnTimer<=0f) {
				dead = false;
				GetComponent<Renderer>().enabled = true;
				GetComponent<Rigidbody>().isKinematic = false;
				transform.position = currentCheckpoint.transform.position+Vector3.up*3f;
				// Clearing it lets the downward raycast after respawn find the same checkpoint as
				// new, so its effect plays again.
				currentCheckpoint = null;
				GetComponent<Collider>().enabled = true;
			}
		}
		
		RaycastHit hit;
		if(Physics.Raycast(transform.position,Vector3.down,out hit)) {
			if(hit.collider.tag=="checkpoint") {
				if(hit.collider.gameObject!=currentCheckpoint) {
					currentCheckpoint = hit.collider.gameObject;
					Instantiate(checkpointEffectPrototype,currentCheckpoint.transform.position,checkpointEffectPrototype.transform.rotation);
				}
			}
		}
		
		if(transform.position.y < -10 && !dead) {
			Explode();
		}
	}
}
