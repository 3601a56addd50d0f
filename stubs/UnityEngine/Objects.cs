// Stand-in for the Unity engine: objects, components and the scene they live in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		// A game object leaves the scene; a component leaves its object.
		public static void Destroy(Object obj) {
			// Removal here is immediate; Unity delays the actual destruction until after the
			// current Update loop.
			if(obj is Component c) c.gameObject.components.Remove(c);
			else GameObject.scene.Remove((GameObject)obj);
		}

		// Copies the object and its components into the scene; sound and particles play as on awake.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copy = new GameObject(original.tag);
			copy.transform = new Transform { position = position, rotation = rotation, localScale = original.transform.localScale };
			foreach(var c in original.components) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
				if(k is AudioSource a) { a.oneShots = new(); a.Play(); }
				(k as ParticleSystem)?.Play();
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new();
		public List<Component> components = new();
		public string tag;
		public Transform transform = new();

		/// <summary>
		/// The string becomes the tag here, whereas Unity's GameObject constructor takes a name.
		/// </summary>
		public GameObject(string tag = "Untagged", bool inScene = true) {
			this.tag = tag;
			if(inScene) scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			// No Awake or OnEnable runs here, unlike Unity, which calls them when the component is
			// added.
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void BroadcastMessage(string methodName, object value = null) {
			foreach(var b in components.OfType<MonoBehaviour>().ToList()) b.Receive(methodName, value);
		}
	}

	public class Transform {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Calls the named method, public or not, if this script has one.
		internal void Receive(string methodName, object value = null) {
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public float drag, angularDrag = 0.05f, maxAngularVelocity = 7f;

		public void AddTorque(Vector3 torque) {
			// Torque changes angular velocity directly, ignoring mass and inertia, unlike Unity.
			angularVelocity += torque * Time.deltaTime;
			if(angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
	}

	public class Collider : Behaviour {}
	public class SphereCollider : Collider {}

	public class Renderer : Behaviour {
		public MaterialPropertyBlock propertyBlock;
		public void SetPropertyBlock(MaterialPropertyBlock block) { propertyBlock = block; }
	}
	public class MeshRenderer : Renderer {}

	public class MaterialPropertyBlock {
		public Dictionary<string, Color> colors = new();
		public void SetColor(string name, Color value) { colors[name] = value; }
	}

	public class AudioClip {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public List<(AudioClip clip, float volume)> oneShots = new();
		float end = -1f;
		public bool isPlaying => Time.time < end;
		public void Play() { end = Time.time + clip.length; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShots.Add((clip, volumeScale)); }
	}

	public class ParticleSystem : Component {
		public float duration = 1f;
		float end = -1f;
		public void Play() { end = Time.time + duration; }
		public bool IsAlive() => Time.time < end;
	}
}
