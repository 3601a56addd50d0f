/*
 * A collectible. When a Player-tagged collider enters its trigger, it plays sound and particles,
 * hides itself and broadcasts Coin or RareCoin to that object; Update removes this component once
 * the sound has ended.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public bool rare;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!GetComponent<AudioSource>().isPlaying && !GetComponent<SphereCollider>().enabled)
			Destroy(this);
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag=="Player") { // collectible
			GetComponent<AudioSource>().Play();
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<SphereCollider>().enabled = false;
			GetComponent<ParticleSystem>().Play();
			if(rare)
				collider.gameObject.BroadcastMessage("RareCoin");
			else
				collider.gameObject.BroadcastMessage("Coin");
		}
	}
}
