/*
 * A player orb that grows while Fire1 is held and shrinks otherwise, with a damped spring moving
 * its size each physics step; Fire2 adds rolling torque. Growing pushes it off the surfaces it
 * touches, and overshooting size plays sounds. Past x = 200 input stops and FinishedGame is
 * broadcast once.
 */
using UnityEngine;


public class OrbControl : MonoBehaviour {
	public float maxSize = 2f;
	public float minSize = 1f;
	public float sizeChangeSpeed = 4f;
	public float size = 1f;
	public float tension = 10f;
	public float damping = 0.95f;
	public float rollTopSpeed = 6f;
	public float rollTorque = 80f;
	public float soundCooldownTime = 0.2f;
	public float soundMargin = 0.1f;
	public float maxAngularVelocity = 30f;
	
	Rigidbody rb;
	
	public AudioClip inflateSound;
	public AudioClip deflateSound;
	public AudioClip bounceSound;
	
	AudioSource aus;
	
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		rb.maxAngularVelocity = maxAngularVelocity;
		aus = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// One implicit step of a damped spring moving x toward xt: it solves for the new position and
	/// velocity together, with damping ratio zeta, angular frequency omega and time step h.
	/// </summary>
	void Spring(ref float x, ref float v, float xt, float zeta, float omega, float h)    
	{ 
		float f = 1.0f + 2.0f * h * zeta * omega; 
		float oo = omega * omega; 
		float hoo = h * oo; 
		float hhoo = h * hoo; 
		float detInv = 1.0f / (f + hhoo); 
		float detX = f * x + h * v + hhoo * xt; 
		float detV = v + hoo * (xt - x); 
		x = detX * detInv; 
		v = detV * detInv; 
		
	}
	
	float soundCooldown;
	
	bool finished;
	
	public float vSize;
	
	// Update is called once per frame
	void FixedUpdate () {
		float targetSize = minSize;
		soundCooldown -= Time.deltaTime;
		
		if(transform.position.x<200f) {
		
		if(Input.GetButton("Fire1")) {
			targetSize = maxSize;
		} else targetSize = minSize;
		
		if(Input.GetButton("Fire2")) {
			rb.AddTorque(-Vector3.forward*rollTorque*Time.deltaTime);
		}
		
		} else {
			if(!finished)
				BroadcastMessage("FinishedGame");
			finished = true;
		}
		
		// A damping ratio of 0.2 lets size overshoot its target; with sizeChangeSpeed 4 the
		// angular frequency is 4π, two oscillations a second.
		Spring(ref size,ref vSize,targetSize,0.2f,sizeChangeSpeed*Mathf.PI,Time.deltaTime);
		
		if(size<0.2f) size = 0.2f;
		
		if(size>maxSize+soundMargin && soundCooldown <= 0) {
			aus.PlayOneShot(inflateSound);
			soundCooldown = soundCooldownTime;
		}
		if(size<minSize-soundMargin && soundCooldown <= 0) {
			aus.PlayOneShot(deflateSound);
			soundCooldown = soundCooldownTime;
		}
			
		transform.localScale = new Vector3(size,size,size);
		
		// At maxSize 2 this gives drag 2 and angular drag 4; at minSize 1 it gives 0.5 and 1.
		rb.drag = targetSize*targetSize*0.5f;
		rb.angularDrag = targetSize*targetSize*1f;
	}
	
	void OnCollisionEnter(Collision collision) {
		// Speeds up to 2 are silent; a speed of 4.5 plays at volume 0.5, and 7 or more plays at
		// full volume.
		float impactVol = collision.relativeVelocity.magnitude-2;
		if(impactVol>5f) impactVol = 5f;
		if(impactVol>0f)
			aus.PlayOneShot(bounceSound,impactVol/5f);
	}
	
	void OnCollisionStay(Collision collision) {
		float maxBonus = 0.45f;
		Vector3 avNormal = Vector3.zero;
		foreach(ContactPoint cp in collision.contacts) {
			if(vSize>0f)
				avNormal += cp.normal;
		}
		
		Vector3 n = avNormal.normalized;
		float downVel = Vector3.Dot(n,rb.velocity);
		// Only while inflating does this raise the velocity along the averaged normal to at least
		// 0.45 times vSize; otherwise n is zero and nothing changes.
		if(downVel<vSize*maxBonus) {
			Vector3 newVel = rb.velocity;
			newVel -= downVel*n;
			newVel += vSize*maxBonus*n;
			rb.velocity = newVel;
		}
	}
}
