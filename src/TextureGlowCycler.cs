using UnityEngine;

public class TextureGlowCycler : MonoBehaviour {
	public Gradient cycle;
	
	public float cycleTime = 0.4f;
	
	float phase;
	
	// Use this for initialization
	void Start () {
		 block = new MaterialPropertyBlock();
	}
	
	MaterialPropertyBlock block;
	// Update is called once per frame
	void Update () {
		// Phase advances one full gradient cycle every cycleTime seconds; Repeat wraps it into 0
		// to 1.
		phase += Time.deltaTime/cycleTime;
		block.SetColor("_EmissionColor",cycle.Evaluate(Mathf.Repeat(phase,1f)));
		
		GetComponent<Renderer>().SetPropertyBlock(block);
	}
}
