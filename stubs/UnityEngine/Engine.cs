// Stands in for Unity's engine API (UnityEngine), which is not on this machine: time, screen, log,
// rendering, sound, saved settings, the camera and rays, as far as the game's scripts and the example call them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	// the host advances these each frame
	public static class Time {
		public static float time, deltaTime = 1 / 60f;
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// Empty in this stub, so nothing is drawn, unlike Unity, which draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Application {
		// the host stops once the game quits or asks for another scene
		public static bool isPlaying = true;
		public static void Quit() {
			Debug.Log("quit");
			isPlaying = false;
		}
		public static void LoadLevel(int index) {
			Debug.Log("load scene " + index);
			isPlaying = false;
		}
	}

	// kept in memory
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) ? (float)v : defaultValue;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	// the speaker is standard output
	public class AudioSource : Behaviour {
		public void Play() => Debug.Log("♪ " + name);
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles = new int[0];
		public Vector2[] uv;
	}

	public class MeshRenderer : Component {
		public Material material = new Material();
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// the nearest of the scene's active box colliders that the ray meets
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = default;
			float best = float.MaxValue;
			foreach (GameObject go in SceneManager.objects) {
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !go.activeInHierarchy) continue;
				Vector3 o = go.transform.InverseTransformPoint(ray.origin);
				Vector3 d = go.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				float near = 0, far = best;
				for (int i = 0; i < 3; i++) {
					float a = (box.center[i] - box.size[i] / 2 - o[i]) / d[i], b = (box.center[i] + box.size[i] / 2 - o[i]) / d[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (!(near <= far)) continue;
				best = near;
				hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
		public bool orthographic;

		/// <summary>
		/// Gives the first Camera found among the scene's objects, whatever its tag or whether it
		/// is enabled, unlike Unity, whose Camera.main is the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in SceneManager.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}

		// world units per pixel from the screen's centre, at distance 1 for a perspective camera
		float UnitsPerPixel => (orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360)) / (Screen.height / 2f);

		public Ray ScreenPointToRay(Vector3 p) {
			Quaternion r = transform.rotation;
			Vector3 fwd = r * Vector3.forward;
			Vector3 side = r * (new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * UnitsPerPixel);
			if (orthographic) return new Ray(transform.position + side + fwd * nearClipPlane, fwd);
			return new Ray(transform.position, fwd + side);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float s = UnitsPerPixel * (orthographic ? 1 : l.z);
			return new Vector3(Screen.width / 2f + l.x / s, Screen.height / 2f + l.y / s, l.z);
		}
	}
}
