/*
 * Plays each example scene through Program.Load and Program.Run as a player would, then checks the
 * script's fields, the scene's objects and the printed text. Console output goes to a fresh
 * StringWriter on each Start, and Run returns only what its commands added, so a test can check
 * just one step's output. Helpers reach non-public fields and methods by reflection and find cubes
 * as active scene objects with a BoxCollider. Tests run one at a time because Program, the stubs'
 * SceneManager, Input and Time are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a scene of the example as a player would: Start loads it, Run types commands.
public class PlayTests {
	/// <summary>
	/// Start sets this writer as Console's output, and Run slices it from the length it had before
	/// its commands.
	/// </summary>
	StringWriter output;

	/// <summary>
	/// xUnit builds a new instance for every test, so each one starts with no stored best scores
	/// and the same random sequence from seed 7, which makes scrambles repeat from run to run.
	/// </summary>
	public PlayTests() {
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
	}

	/// <summary>
	/// The scene string is split on spaces, so "Controller1 time 3" becomes the args SCENE, time,
	/// N. The result holds what Start and the first frame printed.
	/// </summary>
	string Start(string scene) {
		Console.SetOut(output = new StringWriter());
		Program.Load(scene.Split(' '));
		return output.ToString();
	}

	// what the commands print
	string Run(params string[] commands) {
		// The writer's current length marks where these commands' output begins.
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) Program.Run(command);
		return output.ToString().Substring(from);
	}

	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt field fails the test with a
	/// NullReferenceException rather than an assertion.
	/// </summary>
	static T Field<T>(string name) => (T)Program.script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Program.script);
	/// <summary>
	/// Only non-public instance methods are searched. The method is called with no arguments and
	/// its result is cast to bool.
	/// </summary>
	static bool Finished(string method = "isFinished") => (bool)Program.script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Program.script, null);
	/// <summary>
	/// Recomputed on every read. In the example only the cube prefab's root carries a BoxCollider,
	/// so CubeController's plain cubes never count here and those tests use CubeList instead.
	/// </summary>
	static GameObject[] Cubes => SceneManager.objects.Where(o => o.GetComponent<BoxCollider>() != null && o.activeInHierarchy).ToArray();
	/// <summary>
	/// Single throws if no active cube, or more than one, has that name.
	/// </summary>
	static GameObject Cube(string name) => Cubes.Single(o => o.name == name);

	/// <summary>
	/// Depth-first over t's descendants, not t itself. Each child's name is checked before its
	/// subtree, and the first match is returned, or null.
	/// </summary>
	static Transform Child(Transform t, string name) {
		for (int i = 0; i < t.childCount; i++) {
			Transform found = t.GetChild(i).name == name ? t.GetChild(i) : Child(t.GetChild(i), name);
			if (found != null) return found;
		}
		return null;
	}

	static Color Colour(GameObject cube, string face) => Child(cube.transform, face).gameObject.GetComponent<MeshRenderer>().material.color;
	/// <summary>
	/// Names plus world rotations in scene order; Quaternion.ToString rounds to two decimals, so
	/// turns that differ by less than that compare equal.
	/// </summary>
	static string Arrangement() => string.Join(" ", Cubes.Select(c => c.name + c.transform.rotation));
	/// <summary>
	/// Split yields one more piece than there are markers, so "a中心点b中心点" gives 3 pieces and 2
	/// turns.
	/// </summary>
	static int Turns(string printed) => printed.Split("中心点").Length - 1;

	// Controller: each slot's cube shows where the slot is (the box sits at the example's offset) and is named by it
	static void SlotsHoldTheirCubes(Controller c) => Assert.All(c.dirDic, p => {
		// A slot key k is x = k/9, y = k/3%3, z = k%3, times 100, plus the box offset. Key 14
		// gives (1, 1, 2), so the box is expected at (90, 50, 210), within 0.01.
		Assert.True((Child(p.Value.transform, "box").position - new Vector3(p.Key / 9 * 100 - 10, p.Key / 3 % 3 * 100 - 50, p.Key % 3 * 100 + 10)).magnitude < 0.01f);
		Assert.Equal("" + p.Key, p.Value.name);
		Assert.Same(c.transform, p.Value.transform.parent);
	});

	// a 1×1 board: read its cube's turn and flip it back
	void Solve() {
		// The rotation is read once before either drag. Large x or y calls for the horizontal drag
		// and large x or z for the vertical one, so a half turn about x, which equals half turns
		// about y and z together, gets both.
		Quaternion q = Cube("0").transform.rotation;
		if (Math.Abs(q.x) > 0.5f || Math.Abs(q.y) > 0.5f) Run("drag 0 400 0");
		if (Math.Abs(q.x) > 0.5f || Math.Abs(q.z) > 0.5f) Run("drag 0 0 400");
	}

	[Fact]
	public void ControllerStartsWithTwentySevenColouredCubes() {
		Start("Controller");
		Controller c = (Controller)Program.script;
		Assert.Equal(Enumerable.Range(0, 27).Select(i => "" + i), c.CubeList.Select(o => o.name));
		Assert.All(c.CubeList, o => Assert.Same(c.transform, o.transform.parent));
		Assert.Equal(c.white, Colour(c.CubeList[0], "3"));
		Assert.Equal(c.blue, Colour(c.CubeList[0], "6"));
		Assert.Equal(c.green, Colour(c.CubeList[0], "4"));
		Assert.Equal(c.yellow, Colour(c.CubeList[26], "5"));
		Assert.Equal(c.black, Colour(c.CubeList[26], "2"));
		Assert.Equal(c.red, Colour(c.CubeList[26], "1"));
		// Slot 13 is the centre, (1, 1, 1), so its face keeps plain white.
		Assert.Equal(new Color(1, 1, 1), Colour(c.CubeList[13], "3"));
	}

	[Fact]
	public void Controller1StartsAScrambledPictureBoardWithMusic() {
		Assert.Contains("♪ bgmAudio", Start("Controller1"));
		Controller1 p = (Controller1)Program.script;
		Assert.Equal(Enumerable.Range(0, 9).Select(i => "" + i), Cubes.Select(o => o.name).OrderBy(n => n));
		// 1280 / 3 / 6 is about 71.11, so the camera is expected near (0, 71.11, 78.22).
		float size = 1280f / 3 / 6;
		for (int i = 0; i < 9; i++) {
			// Cube i shows 9 - i, and its face's first uv corner is ((2 - i%3)/3, i/3/3). For i =
			// 5 that gives (0, 0.333).
			Assert.Equal("" + (9 - i), Child(p.CubeList[i].transform, "number").gameObject.GetComponent<TextMesh>().text);
			MeshRenderer face = Child(p.CubeList[i].transform, "3").gameObject.GetComponent<MeshRenderer>();
			Assert.Same(p.material, face.material);
			Vector2 corner = face.gameObject.GetComponent<MeshFilter>().mesh.uv[0];
			Assert.Equal((2 - i % 3) / 3f, corner.x, 4);
			Assert.Equal(i / 3 / 3f, corner.y, 4);
		}
		Assert.True((Camera.main.transform.position - new Vector3(0, size, size * 1.1f)).magnitude < 0.01f);
		Assert.False(Finished());
	}

	[Fact]
	public void ControllerNumberStartsInStartOrderAndWaitsForPlay() {
		Start("ControllerNumber");
		// Before play the board counts as finished, and a drag leaves cube 4 where it is.
		Assert.True(Finished());
		Assert.Equal("当前:3×3", Field<Text>("current_level_text").text);
		Assert.Equal("最佳:0×0", Field<Text>("best_level_text").text);
		GameObject four = Cube("4");
		Run("drag 4 400 0");
		Assert.Same(four, Cube("4"));
		Assert.True(Finished());

		// 65 seconds stored for size 2 shows as 01:05, since 65/60 is 1 and 65%60 is 5.
		PlayerPrefs.SetFloat("bestTime2", 65);
		Start("ControllerNumber time 2");
		Assert.Equal(4, Cubes.Length);
		Assert.Equal("最佳:01:05", Field<Text>("best_time_text").text);
		Assert.True(Field<Text>("current_time_text").enabled);
		Assert.False(Field<Text>("current_level_text").enabled);
	}

	[Fact]
	public void CubeControllerBuildsARandomGrid() {
		Start("CubeController");
		CubeController grid = (CubeController)Program.script;
		Assert.Equal(27, grid.CubeList.Count);
		Assert.All(grid.CubeList, o => Assert.Contains(o.name, new[] { "CubeA(Clone)", "CubeB(Clone)", "CubeC(Clone)" }));
		Assert.True(grid.CubeList.Select(o => o.name).Distinct().Count() > 1);
		Assert.Equal(27, grid.CubeList.Select(o => o.transform.position.ToString()).Distinct().Count());
		// This Vector3 comparison is the stub's approximate one, within 1e-5.
		Assert.Equal(new Vector3(2.16f, 2.16f, 2.16f), grid.CubeList[26].transform.position);
	}

	[Fact]
	public void CubeControllerColorColoursEachCube() {
		Start("CubeControllerColor");
		CubeControllerColor grid = (CubeControllerColor)Program.script;
		Assert.Equal(27, grid.CubeList.Select(o => o.GetComponent<MeshRenderer>().material.color).Distinct().Count());
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void DragFlipsTheRowOrTheColumnAndAShortOneSnapsBack(string scene) {
		Start(scene);
		Run("click playBtn");
		GameObject three = Cube("3"), one = Cube("1");
		string heard = Run("drag 4 400 0");
		// A horizontal drag on centre cube 4 flips its row, so the cube that was in slot 3 is now
		// named 5. The vertical drag moves slot 1's cube to 7.
		Assert.Same(three, Cube("5"));
		Run("drag 4 0 400");
		Assert.Same(one, Cube("7"));
		Assert.Equal(scene == "Controller1", heard.Contains("♪ moveCubeAudio"));

		string before = Arrangement();
		// 150 pixels in 2 frames turns nothing, and the cubes end in their earlier rotations.
		Run("drag 4 150 0 2");
		Assert.Equal(before, Arrangement());
		// a tap on a cube, then a drag from empty space
		Run("drag 4 30 0 1", "drag - 400 0");
		Assert.Equal(before, Arrangement());
	}

	[Theory]
	[InlineData("Controller1", false)]
	[InlineData("Controller1", true)]
	[InlineData("ControllerNumber", false)]
	[InlineData("ControllerNumber", true)]
	public void SolvingTheBoardShowsTheFinishedWindowWithTheBest(string scene, bool timed) {
		Start(timed ? scene + " time 1" : scene);
		// Untimed boards start at 3, so two minus clicks give 1×1. Time 1 is already 1×1, and
		// waiting 60 frames makes the time 00:01.
		Run(timed ? new[] { "click playBtn", "wait 1" } : new[] { "click minusBtn", "click minusBtn", "click playBtn" });
		Solve();
		Assert.True(Field<GameObject>("finishedWindowObj").activeSelf);
		Assert.Empty(Cubes);
		if (!timed) {
			Assert.Equal(1, PlayerPrefs.GetInt("best", 0));
			Assert.Equal("最佳:1×1", Field<Text>("finished_best_level_text").text);
			Assert.True(Field<Text>("finished_current_level_text").enabled);
			return;
		}
		// The stored best covers the waited second plus the drags' frames.
		Assert.InRange(PlayerPrefs.GetFloat("bestTime1"), 1f, 2f);
		Assert.Equal("00:01", Field<Text>("finished_current_time_text").text);
		Assert.True(Field<Text>("finished_current_time_text").enabled);
		if (scene == "ControllerNumber") Assert.Equal("最佳:00:01", Field<Text>("finished_best_time_text").text);
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void PlayScramblesAndHidesThePlayButton(string scene) {
		Start(scene);
		string heard = Run("click playBtn");
		Assert.False(Finished());
		// The play button is hidden by scaling it to zero, not by deactivating it.
		Assert.Equal(Vector3.zero, Field<Button>("playBtn").transform.localScale);
		Assert.Equal(scene == "Controller1", heard.Contains("♪ buttonClickAudio"));
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void TheTimerRunsFromPlay(string scene) {
		Start(scene + " time 3");
		// The second waited before play does not count: 3 seconds pass but the text shows 00:02.
		Run("wait 1", "click playBtn", "wait 2");
		Assert.Equal("00:02", Field<Text>("current_time_text").text);
	}

	[Theory]
	[InlineData("Controller1", "againBtn", 1)]
	[InlineData("Controller1", "nextLevelBtn", 4)]
	[InlineData("ControllerNumber", "againBtn", 1)]
	[InlineData("ControllerNumber", "nextLevelBtn", 4)]
	public void AfterFinishingANewBoardStarts(string scene, string button, int cubes) {
		Start(scene + " time 1");
		Run("click playBtn");
		Solve();
		Run("click " + button);
		Assert.False(Field<GameObject>("finishedWindowObj").activeSelf);
		Assert.Equal(cubes, Cubes.Length);
		// Controller1 scrambles the new board; ControllerNumber builds it in start order and waits for play
		bool waits = scene == "ControllerNumber";
		Assert.Equal(waits, Finished());
		Assert.Equal(waits ? Vector3.one : Vector3.zero, Field<Button>("playBtn").transform.localScale);
		if (waits) Assert.Equal(0, Field<int>("status"));
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void BackAsksForTheMenu(string scene) {
		Start(scene);
		// The back button sets Application.isPlaying to false, which also ends Program.Main's read
		// loop.
		Assert.Contains("load scene 0", Run("click backMenuBtn"));
		Assert.False(Application.isPlaying);
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void MinusAndAddChangeTheSizeNeverBelowOne(string scene) {
		Start(scene);
		Run("click minusBtn");
		Assert.Equal(4, Cubes.Length);
		// 3 goes to 2 (4 cubes), then to 1 twice, since the size stays at one. Add then gives 2
		// again.
		Run("click minusBtn", "click minusBtn");
		Assert.Single(Cubes);
		Run("click addBtn");
		Assert.Equal(4, Cubes.Length);
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void RandomScramblesAgain(string scene) {
		Start(scene);
		string before = Arrangement();
		Run("click randomBtn");
		Assert.NotEqual(before, Arrangement());
		Assert.False(Finished());
	}

	[Theory]
	[InlineData("Controller1")]
	[InlineData("ControllerNumber")]
	public void LookTogglesThePictureAndTheBoard(string scene) {
		Start(scene);
		Run("click lookBtn");
		Assert.True(Field<RawImage>("image").enabled);
		Assert.True(Field<Image>("lookBgImage").enabled);
		// While the picture shows, every cube is out of the scene or inactive.
		Assert.Empty(Cubes);
		Run("click lookBtn");
		Assert.False(Field<RawImage>("image").enabled);
		Assert.False(Field<Image>("lookBgImage").enabled);
		Assert.Equal(9, Cubes.Length);
	}

	[Theory]
	[InlineData("Controller1", 5f)]
	[InlineData("ControllerNumber", 0.5f)]
	public void TheWheelZoomsTheCamera(string scene, float step) {
		Start(scene);
		Run("click playBtn", "scroll 1");
		// One wheel notch, scrollWheel 0.1, moves the field of view from 60 to 62 and
		// orthographicSize by the scene's step.
		Assert.Equal(62, Camera.main.fieldOfView);
		Assert.Equal(200 + step, Camera.main.orthographicSize);
		if (scene == "Controller1") Assert.Equal("205", Field<Text>("camera_size_text").text);
		Run("scroll -1");
		Assert.Equal(60, Camera.main.fieldOfView);
		Assert.Equal(200, Camera.main.orthographicSize);
	}

	[Fact]
	public void PinchZoomsByTheChangeOfDistance() {
		Start("ControllerNumber");
		Run("click playBtn", "pinch 100");
		// The fingers start 200 apart, then move to 250 and 300 and stay there, so the distance
		// grows by 100.
		Assert.Equal(60.1f, Camera.main.fieldOfView, 4);
		Assert.Equal(200.1f, Camera.main.orthographicSize, 4);
	}

	[Fact]
	public void QuitDestroysTheCubeAndQuits() {
		Start("Controller");
		// The gui command presses and releases the IMGUI button drawn with that label, in two
		// frames.
		Assert.Contains("quit", Run("gui 退出"));
		Assert.False(Application.isPlaying);
		Assert.Empty(Cubes);
		Assert.Empty(((Controller)Program.script).CubeList);
	}

	[Fact]
	public void ResetBuildsTheCubeAgain() {
		Start("Controller");
		Run("gui X0顺", "gui 重置");
		Controller c = (Controller)Program.script;
		Assert.Equal(27, Cubes.Length);
		Assert.Equal(c.white, Colour(c.CubeList[0], "3"));
		Assert.Equal(c.CubeList, Enumerable.Range(0, 27).Select(i => c.dirDic[i]));
		// w is compared exactly, so a reset cube must have the identity rotation with no rounding
		// left.
		Assert.All(c.CubeList, o => Assert.Equal(1f, o.transform.rotation.w));
	}

	[Fact]
	public void ScrambleMakesTwentyFourTurns() {
		Start("Controller");
		Assert.Equal(24, Turns(Run("gui 打乱")));
		Assert.False(Finished("isFinishCube"));
		SlotsHoldTheirCubes((Controller)Program.script);
	}

	[Fact]
	public void DoneScramblesOnlyACubeInStartOrder() {
		Start("Controller");
		// On a fresh cube this button scrambles with 24 turns. After one layer turn it makes none
		// and moves no slot.
		Assert.Equal(24, Turns(Run("gui 完成？")));
		Start("Controller");
		Run("gui X0顺");
		Controller c = (Controller)Program.script;
		GameObject[] slots = c.dirDic.Values.ToArray();
		Assert.Equal(0, Turns(Run("gui 完成？")));
		Assert.Equal(slots, c.dirDic.Values);
	}

	[Theory]
	[InlineData("X0顺", 0, 6)]
	[InlineData("Z1逆", 1, 7)]
	[InlineData("Y0顺", 0, 2)]
	public void LayerButtonsTurnTheLayerAndMoveItsSlots(string label, int slot, int made) {
		Start("Controller");
		Run("gui " + label);
		Controller c = (Controller)Program.script;
		Assert.Same(c.CubeList[made], c.dirDic[slot]);
		Assert.Equal("" + slot, c.CubeList[made].name);
		// A quarter turn has |w| = cos 45°, about 0.7071, and cube 26, outside the turned layer,
		// keeps w = 1.
		Assert.Equal(0.7071, Math.Abs(c.CubeList[made].transform.rotation.w), 3);
		Assert.Equal(1f, c.CubeList[26].transform.rotation.w);
	}

	[Fact]
	public void DragTurnsTheLayerOrTheColumnOfAFrontCube() {
		Start("Controller");
		Controller c = (Controller)Program.script;
		Run("drag 4 400 0");
		Quaternion q = c.CubeList[4].transform.rotation;
		// A 90° turn about y gives |y| = |w| = 0.7071.
		Assert.Equal(0.7071, Math.Abs(q.y), 3);
		Assert.Equal(0.7071, Math.Abs(q.w), 3);
		Assert.Equal(1f, c.CubeList[0].transform.rotation.w);
		Assert.Same(c.CubeList[14], c.dirDic[4]);
		Run("drag 1 0 200 1");
		Assert.NotSame(c.CubeList[1], c.dirDic[1]);
		Assert.Same(c.CubeList[0], c.dirDic[0]);
		SlotsHoldTheirCubes(c);
		// seen from above, a drag on a top cube turns the top layer
		Camera.main.transform.position = new Vector3(90, 1000, 110);
		Camera.main.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		Run("drag 26 400 0");
		Assert.Same(c.CubeList[24], c.dirDic[26]);
		SlotsHoldTheirCubes(c);
	}

	[Fact]
	public void RightClickBuildsANewGrid() {
		Start("CubeController");
		GameObject[] first = ((CubeController)Program.script).CubeList.ToArray();
		Run("rightclick");
		Assert.All(first, o => Assert.DoesNotContain(o, SceneManager.objects));
		// The CubeA..CubeC prefabs sit outside the scene and have no children, so exactly the 27
		// new clones end in "(Clone)".
		Assert.Equal(27, SceneManager.objects.Count(o => o.name.EndsWith("(Clone)")));
	}

	[Fact]
	public void RightClickRecoloursEachCube() {
		Start("CubeControllerColor");
		CubeControllerColor grid = (CubeControllerColor)Program.script;
		Color[] before = grid.CubeList.Select(o => o.GetComponent<MeshRenderer>().material.color).ToArray();
		Run("rightclick");
		// Each cube is compared only with its own colour from before.
		Assert.All(grid.CubeList.Select((o, i) => (o, i)), p => Assert.NotEqual(before[p.i], p.o.GetComponent<MeshRenderer>().material.color));
	}
}
