// Plays the Unity engine's part: builds level 0 in code from the game's scripts, runs a short play and prints what happened.
using System;
using UnityEngine;

public static class Example {
	/// <summary>
	/// Level reassigns these on every load, so they follow a reload.
	/// </summary>
	public static GameObject orb, checkpoint, hazard, coin, rareCoin, cam;

	// Level 0, put together as its scene would be; there is no art, and clips are blank but for a length.
	public static void Level() {
		orb = Place("Player", new Vector3(0, 1, 0));
		orb.AddComponent<Rigidbody>();
		orb.AddComponent<MeshRenderer>();
		orb.AddComponent<AudioSource>();
		var control = orb.AddComponent<OrbControl>();
		control.inflateSound = new AudioClip { length = 0.3f };
		control.deflateSound = new AudioClip { length = 0.3f };
		control.bounceSound = new AudioClip { length = 0.2f };
		var handler = orb.AddComponent<CheckpointHandler>();
		handler.explosionPrototype = Effect(1f);
		handler.checkpointEffectPrototype = Effect(0.5f);
		orb.AddComponent<GameStats>();

		checkpoint = Place("checkpoint", new Vector3(0, -1, 0));
		// Raycast treats colliders as transform boxes, so this is a 4 × 1 × 4 slab from y −1.5 to
		// −0.5 under the orb.
		checkpoint.transform.localScale = new Vector3(4, 1, 4);
		hazard = Place("hazard", new Vector3(10, 1, 0));
		hazard.AddComponent<Rigidbody>();
		hazard.AddComponent<Revolve>().spin = new Vector3(0, 0, 3);
		coin = Coin(new Vector3(5, 1, 0), false);
		rareCoin = Coin(new Vector3(7, 1, 0), true);

		cam = new GameObject();
		var follow = cam.AddComponent<PlatformerCamera>();
		follow.target = orb.transform;
		// The camera is expected to sit at the target plus this offset: an orb at (3, 4, 0) puts
		// it at (3, 6, −10), as CameraFollows checks.
		follow.offset = new Vector3(0, 2, -10);
	}

	static GameObject Place(string tag, Vector3 position) {
		var g = new GameObject(tag);
		g.transform.position = position;
		g.AddComponent<SphereCollider>();
		return g;
	}

	static GameObject Coin(Vector3 position, bool rare) {
		var g = Place("Untagged", position);
		g.AddComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
		g.AddComponent<MeshRenderer>();
		g.AddComponent<ParticleSystem>();
		g.AddComponent<Coin>().rare = rare;
		// Evaluate(0.5) blends these keys halfway, g = 1 + (0.8 − 1) × 0.5 = 0.9 and b = 0.5, the
		// glow CoinsGlow expects after 30 frames.
		g.AddComponent<TextureGlowCycler>().cycle = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(new Color(1f, 0.8f, 0f), 1f) } };
		return g;
	}

	// A prototype outside the scene, copied in by CheckpointHandler.
	static GameObject Effect(float length) {
		// Kept out of GameObject.scene, so the frame loop never runs its Autodie; only copies made
		// by Instantiate join the scene and start their sound and particles.
		var g = new GameObject("Untagged", false);
		g.AddComponent<AudioSource>().clip = new AudioClip { length = length };
		// Particles outlast the sound: for the 1 s explosion the clip ends after 50 frames of 0.02
		// s and the particles after 100.
		g.AddComponent<ParticleSystem>().duration = length * 2;
		g.AddComponent<Autodie>();
		return g;
	}

	/// <summary>
	/// Each frame adds 0.02 s to Time.time, so Run(50) is one second.
	/// </summary>
	public static void Run(int frames) {
		for(int i = 0; i < frames; i++) Application.Frame();
	}

	public static void Main() {
		// LoadLevel indexes Application.levels, so Level must be registered before it.
		Application.levels.Add(Level);
		Application.LoadLevel(0);
		var control = orb.GetComponent<OrbControl>();
		var body = orb.GetComponent<Rigidbody>();
		var stats = orb.GetComponent<GameStats>();

		Input.buttons.Add("Fire1");
		Run(10);
		Console.WriteLine($"Fire1 held: size {control.size:F2}, drag {body.drag}, angular drag {body.angularDrag}");
		Input.buttons.Remove("Fire1");

		Input.buttons.Add("Fire2");
		Run(10);
		Input.buttons.Clear();
		Console.WriteLine($"Fire2 held: spin {body.angularVelocity}");

		coin.BroadcastMessage("OnTriggerEnter", orb.GetComponent<Collider>());
		Console.WriteLine($"Coin touched: coins {stats.coins}, coin shown {coin.GetComponent<Renderer>().enabled}");

		orb.BroadcastMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = hazard.GetComponent<Collider>(), normal = Vector3.down } } });
		Console.WriteLine($"Hazard hit: deaths {stats.deaths}, orb shown {orb.GetComponent<Renderer>().enabled}");
		int frames = 0;
		for(; !orb.GetComponent<Renderer>().enabled; frames++) Application.Frame();
		Console.WriteLine($"Respawned after {frames} frames at {orb.transform.position}");

		orb.transform.position = new Vector3(201, 1, 0);
		Run(1);
		Console.WriteLine($"Past x = 200: finished {stats.finished}, camera at {cam.transform.position}");
		Console.WriteLine("HUD: " + string.Join(" | ", GUI.labels).Replace("\n", " "));

		Input.keysDown.Add(KeyCode.R);
		Run(1);
		// The reload built new objects, so GameStats is looked up again; stats still holds the old
		// one.
		Console.WriteLine($"R: level {Application.loadedLevel} again, orb at {orb.transform.position}, deaths {orb.GetComponent<GameStats>().deaths}");

		// Frame empties keysDown at its end, so Escape counts for one frame; the loop runs frames
		// until a script sets Application.quit.
		Input.keysDown.Add(KeyCode.Escape);
		while(!Application.quit) Application.Frame();
		Console.WriteLine("Escape: quit");
	}
}
