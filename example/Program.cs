// The example: does Unity's part for one scene of the game and no more. It builds the scene in code
// (no scene files, blank placeholder art), sets the script's fields as the scene would, calls Start,
// then turns each command read from standard input into frames of input.
//   dotnet run --project example -- SCENE [time N]
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives one scene's script by reflection, because each scene uses a different class and its
/// Start, Update and OnGUI may be private.
/// </summary>
public static class Program {
	public static MonoBehaviour script;

	public static void Main(string[] args) {
		Load(args);
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null) Run(line);
	}

	// SCENE [time N]: `time N` stands in for the menu scene, which sets time mode and the board's size
	public static void Load(params string[] args) {
		// Starts from an empty object list, so a second Load shows nothing from the scene before.
		SceneManager.objects.Clear();
		Time.time = 0;
		Application.isPlaying = true;
		// Time mode needs three arguments. For example, "ControllerNumber time 4" gives mod 1 and
		// level 4; anything else gives mod 0 and leaves level as it was.
		Tools.mod = args.Length > 2 && args[1] == "time" ? 1 : 0;
		if (Tools.mod != 0) Tools.level = int.Parse(args[2]);

		// the prefabs are made first, then left outside the scene
		GameObject cube = CubePrefab();
		GameObject[] plain = { new GameObject("CubeA"), new GameObject("CubeB"), new GameObject("CubeC") };
		foreach (GameObject p in plain) p.AddComponent<MeshRenderer>();
		// Takes the prefabs off the scene list, so "show" and "drag" never see them.
		SceneManager.objects.Clear();

		GameObject eye = new GameObject("Main Camera");
		Camera camera = eye.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 200;
		// A negative near plane keeps objects on both sides of the camera's position inside the
		// orthographic volume.
		camera.nearClipPlane = -1000;
		eye.transform.position = new Vector3(-500, 50, 110);
		// Turned 90° about y, the camera looks along +x at face "3", the x 0 side that carries the
		// picture.
		eye.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

		GameObject obj = new GameObject(args[0]);
		switch (args[0]) {
		case "Controller":
			Controller controller = obj.AddComponent<Controller>();
			controller.prefabCube = cube;
			controller.maxSize = 3;
			script = controller;
			break;
		case "Controller1":
		case "ControllerNumber":
			script = PicturePuzzle(obj, cube);
			break;
		case "CubeController":
			CubeController grid = obj.AddComponent<CubeController>();
			grid.CubePrefabList.AddRange(plain);
			grid.maxX = grid.maxY = grid.maxZ = 3;
			script = grid;
			break;
		case "CubeControllerColor":
			CubeControllerColor colors = obj.AddComponent<CubeControllerColor>();
			colors.CubePrefab = plain[0];
			colors.maxX = colors.maxY = colors.maxZ = 3;
			script = colors;
			break;
		default:
			throw new ArgumentException("no scene " + args[0]);
		}
		Call("Start");
		Frame(EventType.Repaint, Input.mousePosition);
	}

	// a root with a 100-unit collider, and under it "box" with the faces "1".."6", "B" and "number";
	// both sit at the offset that the scripts' rotation centres imply
	static GameObject CubePrefab() {
		GameObject cube = new GameObject("Cube");
		Vector3 offset = new Vector3(-10, -50, 10);
		BoxCollider collider = cube.AddComponent<BoxCollider>();
		// The collider and the box share one offset, so a raycast hit falls where the faces are
		// drawn.
		collider.center = offset;
		collider.size = Vector3.one * 100;
		GameObject box = Child(cube, "box", offset);
		// "1" z max, "2" y max, "3" x 0 (the picture's side), "4" z 0, "5" x max, "6" y 0
		Vector3[] sides = { Vector3.forward, Vector3.up, Vector3.right * -1, Vector3.forward * -1, Vector3.right, Vector3.down };
		for (int i = 0; i < 6; i++) {
			GameObject face = Child(box, "" + (i + 1), sides[i] * 50);
			face.AddComponent<MeshRenderer>();
			face.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-50, -50, 0), new Vector3(-50, 50, 0), new Vector3(50, 50, 0), new Vector3(50, -50, 0) };
		}
		Child(box, "B", Vector3.zero);
		Child(box, "number", Vector3.right * -51).AddComponent<TextMesh>();
		return cube;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	// Controller1 and ControllerNumber: the board's size, the picture, and a canvas with every Button, Text,
	// Image and RawImage field; the finished window (inactive) holds its texts and buttons
	static MonoBehaviour PicturePuzzle(GameObject obj, GameObject cube) {
		MonoBehaviour puzzle = (MonoBehaviour)obj.AddComponent(obj.name == "Controller1" ? typeof(Controller1) : typeof(ControllerNumber));
		GameObject canvas = new GameObject("Canvas"), window = Child(canvas, "finishedWindow", Vector3.zero);
		window.SetActive(false);
		Material picture = new Material { name = "picture", mainTexture = new Texture { width = 512, height = 512 } };
		// These are name/value pairs. maxX 1 with maxY and maxZ 3 makes a single 3×3 layer.
		object[] fields = { "prefabCube", cube, "material", picture, "maxX", 1, "maxY", 3, "maxZ", 3, "finishedWindowObj", window };
		for (int i = 0; i < fields.Length; i += 2) puzzle.GetType().GetField((string)fields[i]).SetValue(puzzle, fields[i + 1]);
		foreach (FieldInfo f in puzzle.GetType().GetFields()) {
			// Only UI and AudioSource fields get new objects; the rest keep what the list above
			// set.
			if (f.FieldType.Namespace != "UnityEngine.UI" && f.FieldType != typeof(AudioSource)) continue;
			// These go under the inactive window, so "click" reports them as not shown until the
			// script opens it.
			bool inWindow = f.Name.StartsWith("finish") || f.Name == "againBtn" || f.Name == "nextLevelBtn" || f.Name == "backBtn";
			Component c = Child(f.FieldType == typeof(AudioSource) ? obj : inWindow ? window : canvas, f.Name, Vector3.zero).AddComponent(f.FieldType);
			f.SetValue(puzzle, c);
		}
		((Behaviour)puzzle.GetType().GetField("image").GetValue(puzzle)).enabled = false;
		((Behaviour)puzzle.GetType().GetField("lookBgImage").GetValue(puzzle)).enabled = false;
		return puzzle;
	}

	static void Call(string method) => script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);

	// one frame: time moves on, Update, then OnGUI with the frame's event; p is from the bottom left
	static void Frame(EventType type, Vector3 p) {
		// Time moves before Update, so even the first frame reads a non-zero Time.time.
		Time.time += Time.deltaTime;
		Input.mousePosition = p;
		// GUI events count y from the top, while Input counts it from the bottom.
		Event.current = new Event { type = type, mousePosition = new Vector2(p.x, Screen.height - p.y) };
		Call("Update");
		// Cleared every frame, so "gui" only finds buttons drawn by the latest OnGUI.
		GUI.buttons.Clear();
		Call("OnGUI");
		SceneManager.EndFrame();
	}

	static void Idle() => Frame(EventType.Repaint, Input.mousePosition);

	public static void Run(string line) {
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
		case "wait":
			// Runs sixty frames a second: "wait 0.5" runs 30 frames.
			for (int i = (int)Math.Round(float.Parse(a[1]) * 60); i > 0; i--) Idle();
			break;
		case "show":
			foreach (GameObject go in SceneManager.objects)
				if (go.transform.parent == null) Show(go.transform, "");
			break;
		case "drag":
			Drag(a[1], float.Parse(a[2]), float.Parse(a[3]), a.Length > 4 ? int.Parse(a[4]) : 4);
			break;
		case "click":
			Button button = script.GetType().GetField(a[1])?.GetValue(script) as Button;
			if (button == null || !button.gameObject.activeInHierarchy) {
				Console.WriteLine("no button " + a[1] + " shown");
				break;
			}
			button.onClick.Invoke();
			Idle();
			break;
		case "scroll":
			// Only the sign counts; the wheel reads ±0.1 for a single frame.
			Input.scrollWheel = Math.Sign(float.Parse(a[1])) * 0.1f;
			Idle();
			Input.scrollWheel = 0;
			break;
		case "pinch":
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			// d is each finger's share. "pinch 100" gives d 50, so the fingers go from 200 apart
			// to 250, then 300, then 300.
			float d = float.Parse(a[1]) / 2;
			// The Began frame lets the script take its baseline before any movement.
			Input.touches = new[] { Finger(centre.x - 100, centre.y, TouchPhase.Began), Finger(centre.x + 100, centre.y, TouchPhase.Began) };
			Idle();
			// the fingers part in two frames, then stay a frame
			for (int i = 1; i <= 3; i++) {
				float apart = 100 + d * Math.Min(i, 2) / 2;
				Input.touches = new[] { Finger(centre.x - apart, centre.y, TouchPhase.Moved), Finger(centre.x + apart, centre.y, TouchPhase.Moved) };
				Idle();
			}
			Input.touches = new Touch[0];
			break;
		case "gui":
			// The label is the rest of the line, spaces included.
			string label = line.Trim().Substring(3).Trim();
			if (!GUI.buttons.TryGetValue(label, out Rect r)) {
				Console.WriteLine("no button " + label + " drawn");
				break;
			}
			// Converts back to bottom-left coordinates; Frame flips the value again for the event.
			Vector3 at = new Vector3(r.center.x, Screen.height - r.center.y, 0);
			Frame(EventType.MouseDown, at);
			Frame(EventType.MouseUp, at);
			break;
		case "rightclick":
			Input.mouseButtonsDown[1] = true;
			Idle();
			Input.mouseButtonsDown[1] = false;
			break;
		default:
			Console.WriteLine("unknown command " + a[0]);
			break;
		}
	}

	static Touch Finger(float x, float y, TouchPhase phase) => new Touch { position = new Vector2(x, y), phase = phase };

	// presses the left button on the cube named NAME (on empty space, the bottom left corner, for "-"),
	// moves by DX, DY pixels (DY up) in STEPS frames, releases
	static void Drag(string name, float dx, float dy, int steps) {
		BoxCollider box = null;
		foreach (GameObject go in SceneManager.objects)
			if (go.name == name && go.activeInHierarchy) box = go.GetComponent<BoxCollider>() ?? box;
		if (box == null && name != "-") {
			Console.WriteLine("no cube " + name + " shown");
			return;
		}
		// Presses at the collider centre's screen point; "-" presses at (0, 0).
		Vector3 p = box == null ? Vector3.zero : Camera.main.WorldToScreenPoint(box.transform.TransformPoint(box.center));
		Frame(EventType.MouseDown, p);
		// Step i lies i/steps of the way. For example, "drag 0 100 0" moves 25, 50, 75, then 100.
		for (int i = 1; i <= steps; i++) Frame(EventType.MouseDrag, p + new Vector3(dx, dy, 0) * i / steps);
		Frame(EventType.MouseUp, p + new Vector3(dx, dy, 0));
	}

	// what a player sees: each object as a tree with what it shows; an inactive one by its name only
	static void Show(Transform t, string indent) {
		GameObject go = t.gameObject;
		string s = indent + t.name;
		// Lists no children of an inactive object.
		if (!go.activeSelf) {
			Console.WriteLine(s + " (inactive)");
			return;
		}
		s += " " + t.position + " " + t.rotation;
		if (t.localScale != Vector3.one) s += " scale " + t.localScale;
		if (go.GetComponent<TextMesh>() != null) s += " \"" + go.GetComponent<TextMesh>().text + "\"";
		MeshRenderer mr = go.GetComponent<MeshRenderer>();
		if (mr != null && mr.material.mainTexture != null) s += " material " + mr.material.name;
		else if (mr != null && !mr.material.color.Equals(new Color(1, 1, 1))) s += " colour " + mr.material.color;
		Graphic g = go.GetComponent<Graphic>();
		if (g is Text text) s += " \"" + text.text + "\"";
		if (g != null && !g.enabled) s += " (disabled)";
		Camera camera = go.GetComponent<Camera>();
		if (camera != null) s += " fieldOfView " + camera.fieldOfView + " orthographicSize " + camera.orthographicSize;
		Console.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
