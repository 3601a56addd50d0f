using UnityEngine;

public class Autodie : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Lingers until both its sound and its particles have finished, then removes itself.
		if(!GetComponent<AudioSource>().isPlaying && !GetComponent<ParticleSystem>().IsAlive())
			Destroy(gameObject);
	}
}
