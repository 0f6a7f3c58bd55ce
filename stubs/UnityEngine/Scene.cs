// Stands in for Unity's engine API (UnityEngine), which is not on this machine: objects, components,
// transforms and the scene that holds them, as far as the game's scripts and the example call them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal Object Clone() => (Object)MemberwiseClone();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// copies the object, its children and their components, each copy with its own Material and Mesh
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = original.Copy();
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// as in Unity, the object stays (and Find finds it) till the end of the frame
		public static void Destroy(Object obj) => SceneManager.destroyed.Add(obj);

		// takes the object and its children out of the scene at once
		public static void DestroyImmediate(Object obj) {
			// Only a GameObject can be taken out. A component passed to Destroy fails this cast,
			// where Unity removes just that component.
			GameObject go = (GameObject)obj;
			go.transform.SetParent(null, false);
			go.Remove();
		}
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			SceneManager.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// as Unity does for a script, its public List and array fields that are null start empty
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				foreach (FieldInfo f in type.GetFields())
					if (f.GetValue(c) == null && (f.FieldType.IsSZArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
						f.SetValue(c, f.FieldType.IsSZArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			return c;
		}

		// "a/b/c": an active object named c whose parent is b whose parent is a
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject go in SceneManager.objects) {
				int i = names.Length - 1;
				for (Transform t = go.transform; i >= 0 && t != null && t.name == names[i]; t = t.parent) i--;
				if (i < 0 && go.activeInHierarchy) return go;
			}
			return null;
		}

		internal GameObject Copy() {
			GameObject go = new GameObject(name) { active = active };
			foreach (Component c in components) {
				if (c is Transform) continue;
				// The clone is shallow. A List field is shared with the original, and references
				// to the original's children still point at them. Unity gives the copy its own
				// lists and remapped references.
				Component k = (Component)c.Clone();
				if (k is MeshRenderer r) r.material = (Material)r.material.Clone();
				if (k is MeshFilter f) f.mesh = (Mesh)f.mesh.Clone();
				k.gameObject = go;
				go.components.Add(k);
			}
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children)
				child.gameObject.Copy().transform.SetParent(go.transform, false);
			return go;
		}

		internal void Remove() {
			SceneManager.objects.Remove(this);
			foreach (Transform child in transform.children) child.gameObject.Remove();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public enum Space { World, Self }

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// keeps the world pose, as in Unity
		public Transform parent { get => parentTransform; set => SetParent(value, true); }

		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parentTransform) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			// Unity also keeps the world scale; here localScale is left unchanged.
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 q = Quaternion.Inverse(localRotation) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// the children keep their world pose
		public void DetachChildren() {
			foreach (Transform child in children.ToArray()) child.parent = null;
		}
	}
}

namespace UnityEngine.SceneManagement {
	// Stand-in only: the scene's objects in the order they were made. The host empties it to start a scene,
	// so that what it made before (the prefabs) is outside the scene.
	public static class SceneManager {
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();

		// the host calls it at the end of each frame: what Destroy was given goes
		public static void EndFrame() {
			foreach (Object obj in destroyed) Object.DestroyImmediate(obj);
			destroyed.Clear();
		}
	}
}
