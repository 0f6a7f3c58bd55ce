/*
 * Runs a cube-turning picture puzzle in Unity. It builds a grid of prefab cubes and gives the face
 * of the first layer one slice each of a shared material. Whole rows or columns are turned in half
 * turns about a temporary pivot object, both to scramble the grid and to solve it. Start wires the
 * UI buttons and calls Init, which builds the grid, places the camera and scrambles it through
 * RandomCube and RotateAuto. During play, OnGUI feeds mouse events to OnTouch, which picks a line
 * by raycast, spins it through Rotate while dragging, and calls RotateResult on release to snap
 * the turn, update the slot map, check for a solve and record best results in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using admob;


public class Controller1 : MonoBehaviour
{

	public AudioSource buttonClickAudio;
	public AudioSource moveCubeAudio;
	public AudioSource bgmAudio;
	public GameObject prefabCube;
	public GameObject DadyCube;
	/// <summary>
	/// Maps a slot index, i*maxY*maxZ + j*maxZ + k from the loops in Init, to the cube now in that
	/// slot; after each turn the cubes are renamed so every name equals its key, which OnTouch,
	/// Rotate and isFinished rely on.
	/// </summary>
	public Dictionary<int,GameObject> dirDic=new Dictionary<int,GameObject>();
	public Dictionary<int,GameObject> dirTempDic=new Dictionary<int,GameObject>();
	public float size=100;
	public float distance=0.08f;
	public Color white=new Color(255,255,255);
	public Color red=new Color(255,0,0);
	public Color blue=new Color(0,0,255);
	public Color yellow=new Color(255,255,0);
	public Color green=new Color(0,255,0);
	public Color orange=new Color(255,100,0);
	public Color black=new Color(0,0,0);
	public Material material;
	public int maxX;
	public int maxY;
	public int maxZ;
	private int maxSize;
	/// <summary>
	/// Degrees per second applied while dragging; Rotate multiplies it by Time.deltaTime.
	/// </summary>
	private float rotateSpeed=1500;
	private Vector2 screenSize;
	private bool isMusicOn;
	private bool isSoundOn;
	private int TIME_MODE=1;
	private int STATUS_GAME=1;
	/// <summary>
	/// Every snapped turn is a multiple of this many degrees, so a turn reverses the order of a
	/// line instead of turning it a quarter.
	/// </summary>
	private float rotateSize=180f;
	/// <summary>
	/// Axis of the turn in progress: -1 none, 1 about Vector3.up from a horizontal drag, 2 about
	/// Vector3.forward from a vertical drag; once a drag starts on one axis, drags on the other are
	/// ignored until release.
	/// </summary>
	private int rotateDir=-1;
	private int rotateIndex=-1;
	/// <summary>
	/// Minimum drag length in pixels before a turn starts, set in Start to 5% of the screen width
	/// and compared against the squared drag offset.
	/// </summary>
	private float fingerActionSensitivity;
	public Vector3 dirVector= Vector3.zero;
	public Vector3 CenterVec= Vector3.zero;
	private Vector2 first=Vector2.zero,second=Vector2.zero;


	public Button playBtn;
	public Button backBtn;
	public Button againBtn;
	public Button nextLevelBtn;
	public Button backMenuBtn;
	public Button minusBtn;
	public Button addBtn;
	public Button randomBtn;
	public Button lookBtn;
	public Text current_level_text;
	public Text best_level_text;
	public Text current_time_text;
	public Text best_time_text;
	public Text finished_current_level_text;
	public Text finished_best_level_text;
	public Text finished_current_time_text;
	public Text finished_best_time_text;
	public Text camera_size_text;
	public RawImage image;
	public Image lookBgImage;
	public Image finishBgImage;
	public GameObject finishedWindowObj;
	private UnityEngine.Events.UnityAction playAction;
	private UnityEngine.Events.UnityAction againAction;
	private UnityEngine.Events.UnityAction backAction;
	private UnityEngine.Events.UnityAction minusAction;
	private UnityEngine.Events.UnityAction addAction;
	private UnityEngine.Events.UnityAction randomAction;
	private UnityEngine.Events.UnityAction lookAction;
	private UnityEngine.Events.UnityAction nextLevelAction;

	private Touch oldTouch1;
	private Touch oldTouch2;
	public static string bannerStr="YOUR_BANNER_AD_UNIT_ID";
	public static string fullStr="YOUR_INTERSTITIAL_AD_UNIT_ID";
	public static string videoStr="YOUR_VIDEO_AD_UNIT_ID";

	public List<GameObject> CubeList;
	public GameObject[] dirArray;
	private int LEVEL_MODE=0;
	private int model;
	private int status;
	private bool isRotating;
	public GameObject rotateObj;
	/// <summary>
	/// Signed degrees turned since the current drag began; RotateResult snaps it to a multiple of
	/// rotateSize and resets it to zero.
	/// </summary>
	private float angleTotal;
	/// <summary>
	/// Time.time when timing started, or 0 when no clock is running; Update only refreshes the
	/// clock text while it is non-zero.
	/// </summary>
	private float time;
	private Admob ad;

	/// <summary>
	/// Stretches the look background over the screen and makes the preview image a square 14% of
	/// the screen width, e.g. 151.2 pixels on a 1080-wide screen.
	/// </summary>
	private void GetScreenSize(){
		float scale=1f;
		int height = Mathf.CeilToInt(Screen.height * scale);
		int width = Mathf.CeilToInt(Screen.width * scale);
		Tools.Log("height = " + height);
		Tools.Log("width = " + width);
		screenSize=new Vector2(width,height);
		lookBgImage.rectTransform.sizeDelta=screenSize;
		image.rectTransform.sizeDelta=new Vector2(screenSize.x,screenSize.x)*0.14f;
	}
	// Use this for initialization
	void Start ()
	{ 
		PlayBGM();
		time = 0;
		GetScreenSize();
		fingerActionSensitivity=Screen.width*0.05f;
		Tools.Log("Tools.mod = " + Tools.mod);
		// Any mode other than level mode is the timed mode: the face becomes Tools.level by
		// Tools.level and the time label replaces the level label.
		if (Tools.mod != LEVEL_MODE) 
		{
			maxY=Tools.level;
			maxZ=Tools.level;
			model = TIME_MODE;
			current_level_text.enabled=false;
			current_time_text.enabled=true;
		}
		// Empty pivot; the line being turned is parented under it for the turn so that one Rotate
		// call moves the whole line.
		DadyCube = new GameObject();
		DadyCube.name = "Dady";
		DadyCube.transform.parent = this.transform;
		DadyCube.transform.position = Vector3.zero;

		playAction=delegate
		{
			ButtonClickAudio();
			// Only starts the clock when none is running, so pressing play again keeps the elapsed
			// time.
			if(model==TIME_MODE && time==0)
			{	
				time=Time.time;
			}
			status = STATUS_GAME;
			RandomCube();
			playBtn.transform.localScale = Vector3.zero;
		};

		againAction=delegate
		{
			ButtonClickAudio();
			finishedWindowObj.SetActive(false);
			DestroyAll();
			Init();
		};

		backAction = delegate
		{
			ButtonClickAudio();
			finishedWindowObj.SetActive(false);
			Tools.Log("backAction");
			Application.LoadLevel(0);
		};

		nextLevelAction = delegate
		{
			ButtonClickAudio();
			finishedWindowObj.SetActive(false);
			DestroyAll();
			ChangeLevel(1);
			Init();
		};

		minusAction=delegate
		{
			DestroyAll();
			ChangeLevel(-1);
			Init();
		};
		addAction=delegate
		{
			DestroyAll();
			ChangeLevel(1);
			Init();
		};
		

		playBtn.onClick.AddListener(playAction);
		againBtn.onClick.AddListener(againAction);
		backBtn.onClick.AddListener(backAction);
		nextLevelBtn.onClick.AddListener(nextLevelAction);
		backMenuBtn.onClick.AddListener(backAction);
		minusBtn.onClick.AddListener(minusAction);
		addBtn.onClick.AddListener(addAction);

		randomAction=delegate
		{
			RandomCube();
		};

		lookAction=delegate
		{
			// Passing the image state before the toggle shows the cubes when the preview is being
			// hidden and hides them when it is being shown.
			ShowAllCube(image.enabled);
			image.enabled=!image.enabled;
			lookBgImage.enabled=!lookBgImage.enabled;
			
		};

		randomBtn.onClick.AddListener(randomAction);
		lookBtn.onClick.AddListener(lookAction);
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		if(time!=0)
		{
			current_time_text.text=Tools.TimeFormat(Time.time-time);
		}
	}

	private void Init ()
	{
		// maxSize is the largest dimension; size scales cube spacing to the screen, e.g. a
		// 1080-pixel width and a 3×3 face give 1080/3/6 = 60.
		maxSize=Max(Max(maxX,maxY),maxZ);
		size =screenSize.x/maxSize/6;
		Tools.Log("size :"+size);
		// Scratch space for the cubes of one line while a turn is remapped.
		dirArray = new GameObject[maxX*maxSize];
		int index=0;

		for(int i=0;i<maxX;i++)
		{
			
			for(int j=0;j<maxY;j++)
			{
				for(int k=0;k<maxZ;k++)
				{
					// Each cube sits at its grid coordinates times size, and its scale is
					// multiplied by size/100, so a size of 100 leaves the prefab unscaled.
					GameObject dirCube=Instantiate(prefabCube,new Vector3(i*size,j*size,k*size),Quaternion.identity);
					dirCube.transform.localScale *=size/100;

					GameObject item=GameObject.Find(dirCube.name+"/box/number");
					// The label reads maxSize*maxSize - index, so on a 3×3 face slot 0 shows 9 and
					// slot 8 shows 1.
					item.GetComponent<TextMesh>().text=string.Empty+(maxSize*maxSize-index);
					GameObject meshObj=GameObject.Find(dirCube.name+"/box/B");

					// The B child keeps its creation index in its name for good, while the cube's
					// own name is rewritten after every turn; isFinished compares the two.
					meshObj.name=string.Empty+meshObj.name+index;


					dirCube.name=string.Empty+index;
					dirDic.Add(index++,dirCube);
					CubeList.Add(dirCube);

					// Only the i == 0 layer receives a picture slice, through SetMesh on its face
					// named 3.
					if(i==0)
					{
						SetMesh(dirCube,3,j,k);
					}
				}
			}
		}
		// Centers the camera between slot 0 and slot maxSize*maxSize-1, moved size/10 along z;
		// skipped for a 1×1 grid.
		if(maxSize>1)
		Camera.main.transform.position=(dirDic[maxSize*maxSize-1].transform.position+dirDic[0].transform.position)/2+new Vector3(0,0,size/10);
		status = STATUS_GAME;

		RandomCube();
		time=Time.time;
	}

	private void SetColor (GameObject cube, Color color)
	{
		MeshRenderer mr = cube.GetComponent<MeshRenderer> ();
		mr.material.color = color;
	}

	private Color RandomColor(){
 		float red=UnityEngine.Random.Range(0f,250f);
		float green=UnityEngine.Random.Range(0f,250f);
		float blue=UnityEngine.Random.Range(0f,250f);
		Color color=new Color(red,green,blue);

		return color;
	}

	private void SetMaterial (GameObject cube)
	{
		MeshRenderer mr = cube.GetComponent<MeshRenderer> ();
		mr.material = material;
	}

	private void OnGUI ()
	{
		if (status == STATUS_GAME) {
			OnTouch ();
		} 
	}
	
	private void OnTouch ()
	{
		// Mouse down records the start point and raycasts from the main camera; the hit object's
		// name, parsed as an integer, later selects the line, and a miss leaves rotateObj null so
		// the drag is ignored.
		if (Event.current.type == EventType.MouseDown) {
			first = Event.current.mousePosition;
//			获取射线返回值，进行检查  
			Tools.Log("点中 : "+first);
			rotateObj=null;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);  
			RaycastHit hit;  
			bool isRaycast = Physics.Raycast (ray, out hit);  
			Debug.DrawLine (ray.origin, hit.point);  
			if (isRaycast) {  
				GameObject obj =hit.collider.gameObject;
				rotateObj=obj;
				Tools.Log("射中"+obj.name);
			}  
		}
		if (Event.current.type == EventType.MouseDrag) {
			second = Event.current.mousePosition;
			if(rotateObj==null)
				return;
			float offsetX=second.x-first.x;
			float offsetY=second.y-first.y;
			float distance=offsetX*offsetX+offsetY*offsetY;
			// Example: on a 1000-pixel-wide screen the threshold is 50, so a drag of (40, 30),
			// squared 2500, does not start a turn, while (40, 31), squared 2561, does.
			if(distance>(fingerActionSensitivity*fingerActionSensitivity))
			{
				if(Mathf.Abs(offsetX)>Mathf.Abs(offsetY))
				{
					// For a single-layer grid with maxY equal to maxZ, index / maxY is the row j,
					// e.g. index 7 on a 3×3 face gives row 2.
					rotateIndex=int.Parse(rotateObj.name)/maxY;
					if(!isRotating)
					{
						rotateDir=1;
						dirVector=Vector3.up;
					}else if(rotateDir==2)
						return;
					Rotate(offsetX>0);
				}else
				{
					// index % maxZ is the column k, e.g. index 7 on a 3×3 face gives column 1.
					rotateIndex=int.Parse(rotateObj.name)%maxZ;
					if(!isRotating)
					{
						rotateDir=2;
						dirVector=Vector3.forward;
					}else if(rotateDir==1)
						return;
					Rotate(offsetY<0);
				}
				// Moving the start point up means each further stretch of drag past the threshold
				// adds another rotation step.
				first=second;
			}
		}
		if (Event.current.type == EventType.MouseUp) {
			if(rotateObj!=null)
			{
				RotateResult();
			}
		}
		// move camera
		if (Input.GetAxis ("Mouse ScrollWheel") > 0)
		{ // forward 
			// Scrolling forward widens the field of view and orthographic size until they pass
			// about 160 degrees and 2000; scrolling back narrows them.
			if(Camera.main.fieldOfView <= 160)  
				Camera.main.fieldOfView +=2;
			if(Camera.main.orthographicSize <= 2000)   
				Camera.main.orthographicSize += 5;
			camera_size_text.text=string.Empty+Camera.main.orthographicSize;
		}
		if (Input.GetAxis ("Mouse ScrollWheel") < 0 )   // backwards   
		{ 
			if (Camera.main.fieldOfView > 2)  
				Camera.main.fieldOfView -= 2;
			if (Camera.main.orthographicSize >= 1)  
				Camera.main.orthographicSize -= 5;
			camera_size_text.text=string.Empty+Camera.main.orthographicSize;
		}
		
	}
	
	private void Rotate ( bool isClockWise)
	{
		// The first call of a drag places the pivot and parents the chosen line under DadyCube;
		// later calls in the same drag only keep turning it.
		if (!isRotating) {
			isRotating = true;
			switch(rotateDir)
			{
			case 0:
					CenterVec=new Vector3(0,50*(maxY-2),50*(maxZ-2)+60);
					DadyCube.transform.position=CenterVec;
					break;
			case 1:
					CenterVec=new Vector3(size/2*(maxX-2)+size*0.4f,0,size/2*(maxZ-2)+size*0.6f);
					DadyCube.transform.position=CenterVec;
					int index=0;
					// Collects every cube whose j equals rotateIndex, walking slots in the same
					// order Init created them.
					for(int k=0;k<maxX;k++)
					{
						
						for(int j=0;j<maxY;j++)
						{
							
							for(int i=0;i<maxZ;i++)
							{
								if(j==rotateIndex)
									dirDic[index].transform.parent=DadyCube.transform;
								index++;
							}
						}
					}
					break;
			case 2:
					CenterVec=new Vector3(size/2*(maxX-2)+size*0.4f,size/2*(maxY-2),0);
					DadyCube.transform.position=CenterVec;
					// Steps through slots maxZ at a time and takes the cube at offset rotateIndex
					// in each, which is the column whose k equals rotateIndex.
					for(int i=0;i<maxX*maxY*maxZ;i+=maxZ)
					{
						dirDic[i+rotateIndex].transform.parent=DadyCube.transform;
					}
					break;
			}
			
			
		}
		// Clockwise turns go negative; e.g. at 60 frames per second each call adds 1500/60 = 25
		// degrees.
		float moveRotateSize = isClockWise ? -rotateSpeed : rotateSpeed;
		moveRotateSize = Time.deltaTime * moveRotateSize;
		DadyCube.transform.Rotate(dirVector, moveRotateSize,Space.Self);
		angleTotal+=moveRotateSize;
	}

	private void RotateResult ()
	{
		MoveCubeAudio();
		if(angleTotal!=0)
		{
			// A remainder under a third of 180 degrees is undone, a larger one completes the next
			// half turn. Example: angleTotal 130 gives count 0 and remainder 130, so the pivot
			// turns on by 50 and count becomes 1; angleTotal -200 gives count 1 and remainder 20,
			// and -(-200 % 180) = 20 turns it back to -180.
			int count=(int)(Mathf.Abs(angleTotal)/rotateSize);
			float differenceValue=Mathf.Abs(angleTotal) % rotateSize;
			if(differenceValue<rotateSize/3)
			{
				
				DadyCube.transform.Rotate(dirVector, -angleTotal % rotateSize,Space.Self);
			}else
			{
				count++;
				if(angleTotal<0)
				{
					DadyCube.transform.Rotate(dirVector, Mathf.Abs(angleTotal % rotateSize)-rotateSize,Space.Self);
				}else
				DadyCube.transform.Rotate(dirVector, (rotateSize - angleTotal % rotateSize),Space.Self);
			}
			
			Tools.Log(count+",是否执行"+Mathf.Abs(angleTotal)/rotateSize);
			// An odd number of half turns reverses the line: the cube first among the pivot's
			// children takes the slot of the last, and so on, and then every cube is renamed to
			// its new key.
			if(count%2==1)
			{

				Tools.Log("孩子个数："+DadyCube.transform.childCount);
				for(int i=0;i<DadyCube.transform.childCount;i++)
				{
					string name=DadyCube.transform.GetChild(i).name;
					dirArray[i]=dirDic[int.Parse(name)];
					
				}
				
				for(int i=0;i<DadyCube.transform.childCount;i++)
				{
					int num=int.Parse(dirArray[i].name);
					dirDic[num]=dirArray[DadyCube.transform.childCount-i-1];
				}
				for(int i=0;i<dirDic.Count;i++)
				{
					if(dirDic[i].name!=string.Empty+i)
						dirDic[i].name=string.Empty+i;
				}
			}

			// Children are released before the pivot's angles are reset, so the cubes keep their
			// turned orientation.
			DadyCube.transform.DetachChildren();
			isRotating=false;
			rotateDir=-1;
			dirVector=Vector3.zero;
			rotateIndex=-1;
			count=0;
			rotateObj=null;
			angleTotal=0;
			dirArray = new GameObject[maxX*maxSize];
			DadyCube.transform.localEulerAngles = Vector3.zero;
			// In level mode the record is the largest face size solved; in timed mode it is the
			// shortest time per size, where a stored 0 counts as no record.
			if (isFinished ()) 
			{ 
				Tools.Log ("完成？");
				if (model == LEVEL_MODE) {
					if (maxSize > PlayerPrefs.GetInt ("best", 0)) {
						PlayerPrefs.SetInt ("best", maxSize);
						best_level_text.text="最佳:"+maxSize+"×"+maxSize;
					}
					DestroyAll ();
					finished_current_level_text.text=current_level_text.text;
					finished_best_level_text.text=best_level_text.text;
					finished_current_time_text.enabled=false;
					finished_current_level_text.enabled=true;
					finishedWindowObj.SetActive(true);
				} else {
					time=(Time.time-time);
					if ( time < PlayerPrefs.GetFloat ("bestTime"+maxSize, 0) || PlayerPrefs.GetFloat ("bestTime"+maxSize, 0)==0)
					{
						PlayerPrefs.SetFloat ("bestTime"+maxSize, time);
						
						
					}
					DestroyAll ();
					time=0;

					finished_current_time_text.text=current_time_text.text;
					finished_current_level_text.enabled=false;
					finished_best_level_text.enabled=false;
					finished_current_time_text.enabled=true;
					finishedWindowObj.SetActive(true);
				}
			}
		}
	}


	private void RotateAuto(){
		// Integer Range(0,2) yields 0 or 1 for the axis; the float calls are floored to pick the
		// direction and the line.
		bool dirIsUp=Mathf.FloorToInt(UnityEngine.Random.Range(0,2))==0;
		bool isClockWise = Mathf.FloorToInt (UnityEngine.Random.Range (0f, 2f)) == 0;
		int rotateIndex=Mathf.FloorToInt(UnityEngine.Random.Range(0f,maxSize));
		Tools.Log("isY ? "+dirIsUp+", 顺时针"+isClockWise+":第"+rotateIndex);
		if(dirIsUp)
		{
			
			dirVector=Vector3.up;
			CenterVec = new Vector3 (size / 2 * (maxX - 2) + size * 0.4f, 0, size / 2 * (maxZ - 2) + size * 0.6f);
			DadyCube.transform.position = CenterVec;
			int index = 0;

			for (int k = 0; k < maxX; k++) {
				for (int j = 0; j < maxY; j++) {	
					for (int i = 0; i < maxZ; i++) {
						if (j == rotateIndex)
							dirDic [index].transform.parent = DadyCube.transform;
						index++;
					}
				}
			}
			
		}else
		{
			dirVector=Vector3.forward;
			CenterVec = new Vector3 (size / 2 * (maxX - 2) + size * 0.4f, size / 2 * (maxY - 2), 0);
			DadyCube.transform.position = CenterVec;
			for(int i=0;i<maxX*maxY*maxZ;i+=maxZ)
			{
				dirDic[i+rotateIndex].transform.parent=DadyCube.transform;
			}

		}
		float dir=isClockWise?-1:1;
		Tools.Log("childCount "+DadyCube.transform.childCount);
		// Unlike a drag, the scramble applies a whole half turn at once, so the chosen line's slot
		// mapping is always reversed.
		DadyCube.transform.Rotate(dirVector, rotateSize*dir,Space.Self);
		for(int i=0;i<DadyCube.transform.childCount;i++)
		{
			string name=DadyCube.transform.GetChild(i).name;
			dirArray[i]=dirDic[int.Parse(name)];
			
		}
		
		for(int i=0;i<DadyCube.transform.childCount;i++)
		{
			int num=int.Parse(dirArray[i].name);
			dirDic[num]=dirArray[DadyCube.transform.childCount-i-1];
		}
		for(int i=0;i<dirDic.Count;i++)
		{
			if(dirDic[i].name!=string.Empty+i)
			dirDic[i].name=string.Empty+i;
		}

		DadyCube.transform.DetachChildren();
		dirArray = new GameObject[maxX*maxSize];
		DadyCube.transform.localEulerAngles = Vector3.zero;
		dirVector=Vector3.zero;
	}

	private void ShowDirDic ()
	{
		foreach (KeyValuePair<int,GameObject> entry in dirDic) {
			Tools.Log(entry.Key+" - "+entry.Value);
		}
	}
	private int Max (int x, int y)
	{
		return x > y ? x : y;
	}

	/// <summary>
	/// Builds a width by height grid of textured quads 160 units apart, each showing its own
	/// material slice through SetUv; x is advanced before placing, so each row starts at -240.
	/// </summary>
	private void Split (int width, int height)
	{
		float x = -400f;
		float y = -200f;
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < height; j++) {
				GameObject obj = CreateObj ();
				SetUv (obj.GetComponent<MeshFilter> ().mesh, i, j);
				obj.transform.localScale = new Vector3 (material.mainTexture.width, material.mainTexture.height, 1);
				x += 160;
				obj.transform.parent = this.transform.parent;
				obj.transform.localPosition = new Vector3 (x, y, 1);
				obj.transform.name = i + " , " + j;
			}
			x = -400f;
			y += 160;
		}
	}

	private void setTexture ()
	{
		
	}

	private GameObject CreateObj ()
	{
		GameObject obj = new GameObject ();
		obj.AddComponent<MeshFilter> ();
		MeshRenderer mr = obj.AddComponent<MeshRenderer> ();
		mr.material = material;

		return obj;
	}

	private void SetUv (Mesh mesh, int i, int j)
	{
		// Two triangles, 0-1-3 and 1-2-3, cover the four vertices of a quad.
		int[] triangles = new int[6];//划分三角形
		triangles [0] = 0;
		triangles [1] = 1;
		triangles [2] = 3;
		triangles [3] = 1;
		triangles [4] = 2;
		triangles [5] = 3;
		Tools.Log("triangles = "+mesh.triangles);
		mesh.triangles = triangles;//将三角形信息添加到mesh

		// Picks cell (i, j) of the texture split into maxY rows and maxZ columns; e.g. on a 3×3
		// face, i = 0 and j = 2 cover u from 2/3 to 1 and v from 0 to 1/3.
		Vector2 p1 = new Vector2 ((1 / (float)maxZ) * j, (1 / (float)maxY) * i);
		Vector2 p2 = new Vector2 ((1 / (float)maxZ) * j, (1 / (float)maxY) * (i + 1));
		Vector2 p3 = new Vector2 ((1 / (float)maxY) * (j + 1), (1 / (float)maxY) * (i + 1));
		Vector2 p4 = new Vector2 ((1 / (float)maxY) * (j + 1), (1 / (float)maxY) * i);
		mesh.uv = new Vector2[] { p1, p2, p3, p4 };
	}

	private void SetMesh (GameObject cube, int dir, int j, int k)
	{
		GameObject meshObj = GameObject.Find (cube.name + "/box/" + dir);
		MeshRenderer mr = meshObj.GetComponent<MeshRenderer> ();
		mr.material = material;

		
		// Passing maxZ-k-1 mirrors the column order along z, so k = 0 takes the last column of the
		// texture.
		SetUv (meshObj.GetComponent<MeshFilter> ().mesh, j, (maxZ - k - 1));
		Tools.Log (meshObj.transform.localScale + " , " + meshObj.transform.localPosition);
	}

	private void RandomCube()
	{
		// Makes 8 turns per unit of the largest dimension, e.g. 24 on a 3×3 face, and scrambles
		// again if the result happens to be solved.
		for(int i=0;i<8*maxSize;i++){
			RotateAuto ();
		}
		if (isFinished ())
		{
			Tools.Log("不幸随机到完整状态，那就再来一次");
			RandomCube();
			return;
		}
		
	}


	private bool isFinished ()
	{
		// Solved when every slot holds the cube created there, found through its B child renamed
		// with that index, and every cube's rotation has zero x, y and z quaternion parts.
		for (int i=0;i<dirDic.Count;i++) {
			GameObject boxOne=GameObject.Find(dirDic[i].name+"/box/B"+dirDic[i].name);
			if(boxOne==null)
			{
				Tools.Log(i+",,,,,box.name = null");
				return false;
			}
			Vector3 boxRotation=new Vector3(dirDic[i].transform.rotation.x,dirDic[i].transform.rotation.y,dirDic[i].transform.rotation.z);
			if(boxRotation!=Vector3.zero)
			{
				Tools.Log(boxRotation+",,,,,boxRotation != zero");
				return false;
			}
		}
		
		return true;
	}

	private void DestroyAll(){
		for (int i=0;i<dirDic.Count;i++) {
			// DestroyImmediate removes the cubes at once, so Init can rebuild the grid in the same
			// frame.
			DestroyImmediate(dirDic[i]);
		}
		CubeList.Clear();
		dirDic.Clear();
		
	}

	private void ChangeLevel(int i)
	{
		// The face size never drops below 1, and maxY and maxZ always change together.
		if (maxY <= 1 && i < 0) {
			return;
		}
		
		maxY +=i;
		maxZ +=i;
	}

	private void PlayBGM ()
	{
		
		if (Tools.isMusicOn) {
			bgmAudio.Play();
		}
	}

	private void ShowAllCube(bool isShow)
	{
		for(int i=0;i<dirDic.Count;i++){
			dirDic[i].SetActive(isShow);
		}
	}
	private void ButtonClickAudio(){
		if(buttonClickAudio!=null)
			if (Tools.isSoundOn) {
				buttonClickAudio.Play();
			}
	}
	private void MoveCubeAudio(){
		if(moveCubeAudio!=null)
			if (Tools.isSoundOn) {
				moveCubeAudio.Play ();
			}
	}
	
}
