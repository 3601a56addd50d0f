/*
 * Checks the game's scripts on level 0 as Example.Level builds it, driving them through the stub
 * engine with no physics. Each test instance reloads the level and runs one frame; a test then
 * holds buttons or keys, sends collision and trigger messages by hand, runs frames of 0.02 s and
 * asserts on components, the scene list and the HUD labels. Engine state is static and shared
 * between tests, so the constructor clears held buttons and replaces the level list; Time.time is
 * never reset.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Example;

// Counts what the orb is sent.
class Receiver : MonoBehaviour {
	public int finished;
	void FinishedGame() { finished++; }
}

public class GameTests {
	/// <summary>
	/// Read anew on each use, so after a reload they reach the new orb's components.
	/// </summary>
	GameObject orb => Example.orb;
	OrbControl control => orb.GetComponent<OrbControl>();
	Rigidbody body => orb.GetComponent<Rigidbody>();
	GameStats stats => orb.GetComponent<GameStats>();

	public GameTests() {
		Input.buttons.Clear();
		Application.levels = new() { Example.Level };
		Application.LoadLevel(0);
		// Frame calls Start only for scripts not yet started, so this frame starts every script
		// before a test acts.
		Run(1);
	}

	/// <summary>
	/// relativeVelocity is normal × speed, so with a unit normal its magnitude is speed, e.g. 9 in
	/// Bounce.
	/// </summary>
	static Collision Hit(GameObject other, Vector3 normal, float speed) =>
		new Collision { contacts = new[] { new ContactPoint { otherCollider = other.GetComponent<Collider>(), normal = normal } }, relativeVelocity = normal * speed };

	/// <summary>
	/// Prototypes stay out of the scene, so this counts effect copies made by Instantiate.
	/// </summary>
	static int Effects() => GameObject.scene.Count(g => g.GetComponent<Autodie>() != null);

	[Fact]
	public void InflateAndDeflate() {
		var sounds = orb.GetComponent<AudioSource>().oneShots;
		Input.buttons.Add("Fire1");
		Run(10);
		Assert.True(control.size > control.maxSize);
		Assert.Equal(control.size, orb.transform.localScale.x);
		Assert.Equal((2f, 4f), (body.drag, body.angularDrag));
		Assert.Equal(control.inflateSound, Assert.Single(sounds).clip);
		Input.buttons.Clear();
		// 25 frames is 0.5 s with Fire1 released; by then the deflate sound is expected as the
		// second one-shot.
		Run(25);
		Assert.Equal(control.deflateSound, sounds[1].clip);
		Assert.Equal((0.5f, 1f), (body.drag, body.angularDrag));
	}

	[Fact]
	public void Roll() {
		Input.buttons.Add("Fire2");
		Run(5);
		Assert.True(body.angularVelocity.z < 0f);
		Assert.Equal((0f, 0f), (body.angularVelocity.x, body.angularVelocity.y));
	}

	[Fact]
	public void Bounce() {
		var sounds = orb.GetComponent<AudioSource>().oneShots;
		orb.BroadcastMessage("OnCollisionEnter", Hit(Example.checkpoint, Vector3.up, 1.9f));
		Assert.Empty(sounds);
		// The cutoff lies between 1.9 and 9: the slower hit stays silent, the faster gives one
		// bounce at full volume.
		orb.BroadcastMessage("OnCollisionEnter", Hit(Example.checkpoint, Vector3.up, 9f));
		Assert.Equal((control.bounceSound, 1f), sounds.Single());

		control.vSize = -1f;
		body.velocity = Vector3.down;
		orb.BroadcastMessage("OnCollisionStay", Hit(Example.checkpoint, Vector3.up, 0f));
		Assert.Equal(-1f, body.velocity.y);
		control.vSize = 2f;
		orb.BroadcastMessage("OnCollisionStay", Hit(Example.checkpoint, Vector3.up, 0f));
		Assert.Equal(0.9f, body.velocity.y, 4);
	}

	[Fact]
	public void Finish() {
		var receiver = orb.AddComponent<Receiver>();
		orb.transform.position = new Vector3(201, 1, 0);
		Run(2);
		float time = stats.gameTime;
		Input.buttons.Add("Fire1");
		Run(10);
		Assert.Equal(1, receiver.finished);
		Assert.Equal(time, stats.gameTime);
		Assert.Equal(control.minSize, control.size);
	}

	[Fact]
	public void Coins() {
		var coin = Example.coin;
		coin.BroadcastMessage("OnTriggerEnter", orb.GetComponent<Collider>());
		Example.rareCoin.BroadcastMessage("OnTriggerEnter", orb.GetComponent<Collider>());
		Assert.True(coin.GetComponent<AudioSource>().isPlaying && coin.GetComponent<ParticleSystem>().IsAlive());
		Assert.False(coin.GetComponent<Renderer>().enabled || coin.GetComponent<Collider>().enabled);
		Assert.Equal((1, 1), (stats.coins, stats.rareCoins));
		// The coin's 0.5 s clip lasts 25 frames, and the Coin script is expected to stay through
		// 20 and be gone by 30 while the object remains.
		Run(20);
		Assert.NotNull(coin.GetComponent<Coin>());
		Run(10);
		Assert.Null(coin.GetComponent<Coin>());
		Assert.Contains(coin, GameObject.scene);
	}

	[Fact]
	public void DeathAndRespawn() {
		body.velocity = Vector3.up;
		int effects = Effects();
		orb.BroadcastMessage("OnCollisionEnter", Hit(Example.hazard, Vector3.down, 0f));
		orb.BroadcastMessage("OnCollisionEnter", Hit(Example.hazard, Vector3.down, 0f));
		Assert.False(orb.GetComponent<Renderer>().enabled || orb.GetComponent<Collider>().enabled);
		Assert.True(body.isKinematic);
		Assert.Equal((0f, effects + 1, 1), (body.velocity.magnitude, Effects(), stats.deaths));
		// 99 frames is 1.98 s, so the orb comes back between then and 101 frames.
		Run(99);
		Assert.False(orb.GetComponent<Renderer>().enabled);
		Run(2);
		Assert.True(orb.GetComponent<Renderer>().enabled);
		Assert.Equal(2f, orb.transform.position.y);

		orb.transform.position = new Vector3(0, -11, 0);
		Run(1);
		Assert.Equal(2, stats.deaths);
	}

	[Fact]
	public void Checkpoints() {
		Assert.Equal(Example.checkpoint, orb.GetComponent<CheckpointHandler>().currentCheckpoint);
		Run(5);
		Assert.Equal(1, Effects());
	}

	[Fact]
	public void Hud() {
		Example.coin.BroadcastMessage("OnTriggerEnter", orb.GetComponent<Collider>());
		Run(1);
		// Two frames of 0.02 s since the load match the 0:00.04 shown.
		Assert.Equal(new[] { "Time: 0:00.04", "1/20", "\n0/5", "\n\nDeaths: 0" }, GUI.labels);
		stats.FinishedGame();
		Run(1);
		Assert.Contains("\n\nGAME CLEARED\n (R = reset / ESC = quit)", GUI.labels);
		// 3725.37 s is 62 × 60 + 5.37, hence 62:05.37.
		Assert.Equal("Time: 62:05.37", GameStats.formatTime(3725.37f));
	}

	[Fact]
	public void RestartAndQuit() {
		var old = orb;
		stats.Died();
		Input.keysDown.Add(KeyCode.R);
		Run(1);
		Assert.NotEqual(old, orb);
		Assert.Equal(0, stats.deaths);
		Assert.False(Application.quit);
		Input.keysDown.Add(KeyCode.Escape);
		Run(1);
		Assert.True(Application.quit);
	}

	[Fact]
	public void EffectsClearThemselves() {
		orb.GetComponent<CheckpointHandler>().Explode();
		var explosion = GameObject.scene.Last();
		// The explosion's 1 s clip is over after 75 frames, but its 2 s particles keep the copy
		// until 100 have passed.
		Run(75);
		Assert.False(explosion.GetComponent<AudioSource>().isPlaying);
		Assert.Contains(explosion, GameObject.scene);
		Run(30);
		Assert.DoesNotContain(explosion, GameObject.scene);
	}

	[Fact]
	public void CameraFollows() {
		orb.transform.position = new Vector3(3, 4, 0);
		Run(1);
		Assert.Equal("(3.00, 6.00, -10.00)", Example.cam.transform.position.ToString());
	}

	[Fact]
	public void RevolveKeepsSpin() {
		var hazard = Example.hazard.GetComponent<Rigidbody>();
		hazard.angularVelocity = Vector3.up;
		Run(1);
		Assert.Equal(Example.hazard.GetComponent<Revolve>().spin, hazard.angularVelocity);
	}

	[Fact]
	public void CoinsGlow() {
		Run(29);
		var glow = Example.coin.GetComponent<Renderer>().propertyBlock.colors["_EmissionColor"];
		// Rounding absorbs float error in the gradient's halfway colour.
		Assert.Equal((1f, 0.9f, 0.5f), (glow.r, MathF.Round(glow.g, 3), MathF.Round(glow.b, 3)));
	}
}
