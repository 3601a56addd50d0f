// Stand-in for the Unity engine: clock, input, levels, the frame loop, the HUD and the physics messages.
// There is no simulation: no gravity, no collision detection; the caller sends the collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public enum KeyCode { R, Escape }

	public static class Input {
		public static HashSet<string> buttons = new();
		// Keys pressed this frame; the frame loop releases them at its end.
		public static HashSet<KeyCode> keysDown = new();
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Application {
		public static List<Action> levels = new();
		public static int loadedLevel;
		public static bool quit;

		// Empties the scene and builds the level again.
		public static void LoadLevel(int index) {
			GameObject.scene.Clear();
			loadedLevel = index;
			levels[index]();
		}

		public static void Quit() { quit = true; }

		// One frame: Start for new scripts, then FixedUpdate, Update and OnGUI; what leaves the scene meanwhile is skipped.
		public static void Frame() {
			Time.time += Time.deltaTime;
			GUI.labels.Clear();
			var all = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach(var m in new[] { "Start", "FixedUpdate", "Update", "OnGUI" })
				foreach(var b in all)
					if(GameObject.scene.Contains(b.gameObject) && b.gameObject.components.Contains(b) && (m != "Start" || !b.started)) {
						b.started = true;
						b.Receive(m);
					}
			Input.keysDown.Clear();
		}
	}

	public static class Screen {
		public static int width = 800;
	}

	public class GUIStyle {}

	public static class GUI {
		public static Color color = Color.white;
		public static List<string> labels = new();
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	public struct ContactPoint {
		public Collider otherCollider;
		public Vector3 normal;
	}

	public class Collision {
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		// The nearest enabled collider the ray meets, each taken as the box its transform spans; a ray passes the one it starts in.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = default;
			float best = float.MaxValue;
			foreach(var c in GameObject.scene.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled)) {
				Vector3 p = c.transform.position, s = c.transform.localScale;
				float near = float.MinValue, far = float.MaxValue;
				void Slab(float o, float d, float centre, float size) {
					float t1 = (centre - size / 2 - o) / d, t2 = (centre + size / 2 - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				Slab(origin.x, direction.x, p.x, s.x);
				Slab(origin.y, direction.y, p.y, s.y);
				Slab(origin.z, direction.z, p.z, s.z);
				if(near > 0f && near <= far && near < best) {
					best = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
