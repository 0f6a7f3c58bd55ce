/*
 * Builds a maxSize-cubed puzzle from prefab cubes, colors the outer faces, and turns whole layers
 * in response to GUI buttons, a random shuffle or mouse drags. Each cube has an integer slot index
 * i*maxSize*maxSize + j*maxSize + k for its x, y and z layer. That slot is held in dirDic and
 * mirrored in the cube's name, and every turn must rewrite both so later turns and name-based
 * layer lookups pick the right cubes. A turn parents one layer to the shared pivot DadyCube,
 * rotates the pivot, unparents the layer, resets the pivot, and permutes the layer's slots through
 * the two scratch arrays. X and Z turns snap a full 90 degrees, while Y turns can also follow a
 * drag in small steps that YRotateEnd snaps and records on release.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

using UnityEngine.UI;

/// <summary>
/// prefabCube and maxSize must be set before Start runs, and mouse picking needs a camera reachable
/// through Camera.main.
/// </summary>
public class Controller : MonoBehaviour {
	/// <summary>
	/// 预设的立方体
	/// </summary>
	public GameObject prefabCube;
	/// <summary>
	/// 父对象，作为旋转中心
	/// </summary>
	public GameObject DadyCube;
	/// <summary>
	/// 最大尺寸
	/// </summary>
	public int maxSize;
	/// <summary>
	/// Spacing between cube origins in world units: cube (i,j,k) is placed at (i*size, j*size,
	/// k*size).
	/// </summary>
	public float size = 100;
	/// <summary>
	/// 两个立方体之间的空隙
	/// </summary>
	public float distance = 0.08f;
	/// <summary>
	/// 立方体现有的坐标方位
	/// </summary>
	public Vector3 centerVec;
	/// <summary>
	/// Pivot position for Z-axis turns, set in ZRotate.
	/// </summary>
	public Vector3 greenCenterVec;
	/// <summary>
	/// Pivot position for Y-axis turns, set in YRotate.
	/// </summary>
	public Vector3 blueCenterVec;
	/// <summary>
	/// 方位立方体位置的映射
	/// </summary>
	public GameObject[,] cubeArray;
	/// <summary>
	/// 临时的映射数组
	/// </summary>
	public GameObject[,] cubeTempArray;
	/// <summary>
	/// 所有立方体的原始方位映射
	/// </summary>
	public Dictionary<int, GameObject> dirDic = new Dictionary<int, GameObject>();
	/// <summary>
	/// 所有立方体当前方位映射
	/// </summary>
	public Dictionary<int, string> dirDics = new Dictionary<int, string>();
	/// <summary>
	/// 接收转动指令
	/// </summary>
	public List<RotateInfo> rotateHistoryList;
	/// <summary>
	/// Cubes in creation order, so CubeList[n] is the cube that belongs in slot n when solved;
	/// isFinishCube compares against it.
	/// </summary>
	public List<GameObject> CubeList;
	public List<GameObject> WhiteCubeList;
	public List<GameObject> GreenCubeList;
	/// <summary>
	/// 转动记录
	/// </summary>
	public List<GameObject> DadyCubeList;
	/// <summary>
	/// DadyCubeList and DadyCubeList2 are cleared and refilled from dirDic on every X and Z turn.
	/// </summary>
	public List<GameObject> DadyCubeList2;
	/// <summary>
	/// Copy of dirDic taken at the start of each X or Z remap and cleared at its end.
	/// </summary>
	public Dictionary<int,GameObject> dirTempDic;

	/// <summary>
	/// Face colors applied by Init through SetColor.
	/// </summary>
	public Color white = new Color(255f,255f,255f);
	public Color red = new Color(255f,0f,0f);
	public Color blue = new Color(0f,0f,255f);
	public Color yellow = new Color(255f,255f,0f);
	public Color green = new Color(0f,255f,0f);
	public Color orange = new Color(255f,100f,0f);
	public Color black = new Color(0f,0f,0f);

	private int model;

	/// <summary>
	/// 是否正在转动
	/// </summary>
	private bool isRotating;
	/// <summary>
	/// 自动转动的速度
	/// </summary>
	private float rotateSpeed = 1000f;
	/// <summary>
	/// 每次转动的角度
	/// </summary>
	private int rotateSize = 90;
	/// <summary>
	/// Object hit by the last mouse-down raycast; drags only turn anything while it is set, and
	/// mouse-up clears it.
	/// </summary>
	public GameObject rotateObj;
	/// <summary>
	/// 触摸滑动灵敏度
	/// </summary>
	private float fingerActionSensitivity;
	/// <summary>
	/// 手指移动累加的角度
	/// </summary>
	private float angleTotal;

	private static int STATUS_INIT = 0;
	private int STATUS_TOUCH = 1;
	private int STATUS_AUTO = 2;
	private int status = STATUS_INIT;

	public Vector3 startVec = Vector3.zero;
	public Vector3 endVec = Vector3.zero;

	/// <summary>
	/// first is the GUI-space point each drag step is measured from; it moves to second after every
	/// step, so each step needs a fresh threshold crossing.
	/// </summary>
	private Vector2 first = Vector2.zero;
	private  Vector2 second = Vector2.zero;

	/// <summary>
	/// cube自动矫正时转动到的角度
	/// </summary>
	private float angleTo= 90;
	/// <summary>
	/// cube自动转动的速度
	/// </summary>
	private float angleSpeed = 6;
	/// <summary>
	/// 第一次运行时执行
	/// </summary>
	void Start () {
		// The pivot is an empty child of this object, and a layer is parented to it only while it
		// turns.
		DadyCube = new GameObject();//预设父对象
		DadyCube.name = "Dady";//父对象名字
		DadyCube.transform.parent = transform;//父对象设置为子对象的父对象
		// Both buffers hold one maxSize x maxSize layer; YRotateEnd swaps them, so neither
		// reference stays fixed across turns.
		cubeArray = new GameObject[maxSize, maxSize];//映射数组初始化
		cubeTempArray = new GameObject[maxSize, maxSize];//临时映射数组初始化
		// Drag threshold is 5% of screen width, e.g. 40 px on an 800 px wide screen.
		fingerActionSensitivity = Screen.width * 0.05f;
		Init();
	}

	private void Init() {
		int count = 0;
		//创建魔方
		for(float i=0;i<maxSize;i++){
			for(float j=0;j<maxSize;j++){
				for(float k=0;k<maxSize;k++){
					//创建的不规则立方体
					GameObject cube = Instantiate(prefabCube, new Vector3(i*size,j*size,k*size),Quaternion.identity);
					// The slot is stored as the name, and OnMouseTouch parses it back to find
					// layers.
					cube.name = ""+count;
					cube.transform.parent = transform;
					dirDic.Add(count++,cube);
					CubeList.Add(cube);
					if(i == 0){
						// Each outer layer colors one named child face; corner cubes get three
						// faces and inner cubes none.
						GameObject child = GameObject.Find(cube.name+"/box/3");
						SetColor(child,white);
						WhiteCubeList.Add(cube);
					}else if(i == maxSize-1){
						GameObject child = GameObject.Find(cube.name+"/box/5");
						SetColor(child,yellow);
					}
					if(j == 0){
						GameObject child = GameObject.Find(cube.name+"/box/6");
						SetColor(child,blue);
					}else if(j ==maxSize-1){
						GameObject child = GameObject.Find(cube.name+"/box/2");
						SetColor(child,black);
					}
					if(k == 0){
						GameObject child = GameObject.Find(cube.name+"/box/4");
						SetColor(child,green);
						GreenCubeList.Add(cube);
					}else if(k ==maxSize-1){
						GameObject child = GameObject.Find(cube.name+"/box/1");
						SetColor(child,red);
					}
				}
			}
		}
	}
	void OnGUI () {
		// Destroys every cube and empties the tracking collections before quitting.
		if(GUI.Button(new Rect(10, 10, 100, 30), "退出")){
				for(int i = 0 ; i < CubeList.Count ; i++)
				{
					Destroy(CubeList[i]);
				}
				CubeList.Clear();
				WhiteCubeList.Clear();
				GreenCubeList.Clear();
				DadyCubeList.Clear();
				DadyCubeList2.Clear();
				dirDic.Clear();
				Application.Quit();
		}
		if(GUI.Button(new Rect(10, 50, 100, 30), "重置")){
				// DestroyImmediate removes the old cubes at once, so GameObject.Find in the Init
				// call below cannot match an old cube that has the same name.
				for(int i = 0 ; i < CubeList.Count ; i++)
				{
					DestroyImmediate(CubeList[i]);
				}
				CubeList.Clear();
				WhiteCubeList.Clear();
				GreenCubeList.Clear();
				DadyCubeList.Clear();
				DadyCubeList2.Clear();
				dirDic.Clear();
				Init();
		}
		if(GUI.Button(new Rect(10, 90, 100, 30), "打乱")){
				RandomCube();
		}
		if(GUI.Button(new Rect(10, 130, 100, 30), "完成？")){
			// A solved cube is reshuffled; otherwise the button does nothing.
			if(isFinishCube())
				RandomCube();
		}

		// One row of six turn buttons per layer index, 40 px apart.
		for(int i=0;i<maxSize;i++){
			if(GUI.Button(new Rect(110, 10+i*40, 50, 30), "X" + i + "逆"))
			{
				XRotate(false,i);
			}
			if(GUI.Button(new Rect(160, 10+i*40, 50, 30), "X" + i + "顺"))
			{
				XRotate(true,i);
			}
			if(GUI.Button(new Rect(210, 10+i*40, 50, 30), "Z" + i + "逆"))
			{
				ZRotate(false,i);
			}
			if(GUI.Button(new Rect(260, 10+i*40, 50, 30), "Z" + i + "顺"))
			{
				ZRotate(true,i);
			}
			if(GUI.Button(new Rect(310, 10+i*40, 50, 30), "Y" + i + "逆"))
			{
				YRotate(false,i);
			}
			if(GUI.Button(new Rect(360, 10+i*40, 50, 30), "Y" + i + "顺"))
			{
				YRotate(true,i);
			}
		}

		// OnGUI runs once per GUI event, which is why mouse handling reads Event.current here.
		OnMouseTouch();
	}
	/// <summary>
	/// 沿着X轴转动
	/// </summary>
	/// <param name="isClockWise">是否顺时针</param>
	/// <param name="level">转动层级</param>
	private void XRotate(bool isClockWise,int level){
	// Turns the layer with x index level (slots from level*maxSize*maxSize upward) by 90 degrees
	// about world X, with clockwise being -90.
	centerVec = new Vector3( 0,50 * (maxSize - 2),50 * (maxSize - 2) +60);
		DadyCube.transform.position = centerVec;
Debug.Log("中心点：" + centerVec);
		//立方体转动的方向
		float offsetAngle = isClockWise ? -rotateSize : rotateSize;
		Debug.Log(CubeList[0].transform.parent);
		//将每一行的立方体都绑定至父对象
		for(int i=0;i<maxSize*maxSize;i++){
			// Only this layer's slots are parented, so the other cubes stay in place.
			dirDic[i+maxSize*maxSize*level].transform.parent = DadyCube.transform;
		}
		DadyCube.transform.Rotate(Vector3.right,offsetAngle);//转动转轴
		//取消绑定
		for(int i=0;i<maxSize*maxSize;i++){
			dirDic[i+maxSize*maxSize*level].transform.parent = transform;
		}
		// The cubes are unparented first, so undoing the pivot rotation leaves them turned and
		// returns the pivot to identity for the next turn.
		DadyCube.transform.Rotate(Vector3.right,-offsetAngle);//为了方便计算立方体当前的方位，反向转回去
		//把立方体当做映射
		dirTempDic = new Dictionary<int, GameObject>(dirDic);
		int count = 0;
		// The layer is copied into cubeArray (i is y, j is z) before dirDic is overwritten, so the
		// remap reads only the old slots.
		for(int i=0;i<maxSize;i++){
			for(int j=0;j<maxSize;j++){
				cubeArray[i,j] =  dirDic[count + maxSize*maxSize*level];
				count++;
			}
		}
		count =0;
		DadyCubeList.Clear();
		DadyCubeList2.Clear();
		if(isClockWise){
			for(int i=0;i<maxSize;i++){
				for(int j=0;j<maxSize;j++){
					Debug.Log(""+count + "->");
					Debug.Log(""+dirDic[count] + dirDic[count].name);
					DadyCubeList.Add(dirDic[count]);
					// Clockwise remap: new (i,j) takes old (maxSize-1-j, i); for maxSize 3, new
					// (0,0) gets old (2,0).
					dirDic[count +maxSize*maxSize*level] = cubeArray[maxSize - j-1, i];
					Debug.Log(""+dirDic[count] + dirDic[count].name);
					// Renaming keeps each name equal to its new slot.
					dirDic[count + maxSize*maxSize*level].name =""+(count + maxSize*maxSize*level);
					DadyCubeList2.Add(dirDic[count]);
					count ++;
				}
			}
		}else{
			for(int i=0;i<maxSize;i++){
				for(int j=0;j<maxSize;j++){
					Debug.Log(""+count + "->");
					Debug.Log(""+dirDic[count] + dirDic[count].name);
					DadyCubeList.Add(dirDic[count]);
					// Counter-clockwise remap, the inverse: new (i,j) takes old (j, maxSize-1-i).
					dirDic[count +maxSize*maxSize*level] = cubeArray[j, maxSize - 1-i];

					Debug.Log(""+dirDic[count] + dirDic[count].name);
					dirDic[count + maxSize*maxSize*level].name =""+(count + maxSize*maxSize*level);
					DadyCubeList2.Add(dirDic[count]);
					count ++;
				}
			}
		}
		dirTempDic.Clear();
	}


	//数组的水平转动
	void ZRotate(bool isClockWise,int level){
		
		// Turns the layer with z index level about world Z; its slots step by maxSize from level,
		// e.g. 1, 4, 7 … 25 for maxSize 3 and level 1.
		float offsetAngle = isClockWise ? -rotateSize : rotateSize;
		greenCenterVec = new Vector3( 50 * (maxSize - 2) +40, 50 * (maxSize - 2), 0);
		DadyCube.transform.position = greenCenterVec;
Debug.Log("中心点：" + greenCenterVec);
		Debug.Log(CubeList[0].transform.parent);
		for(int i=0;i<maxSize*maxSize*maxSize;i+=maxSize){
			dirDic[i+level].transform.parent = DadyCube.transform;
		}
		 Debug.Log(CubeList[0].transform.parent);

Debug.Log("angle:"+DadyCube.transform.rotation +"position:" +DadyCube.transform.position);
		DadyCube.transform.Rotate(Vector3.forward,offsetAngle);

Debug.Log("angle:"+DadyCube.transform.rotation +"position:" +DadyCube.transform.position);
		//取消绑定
		for(int i=0;i<maxSize*maxSize*maxSize;i+=maxSize){
			dirDic[i+level].transform.parent = transform;
		}
		DadyCube.transform.Rotate(Vector3.forward,-offsetAngle);

		Debug.Log("angle:"+DadyCube.transform.rotation +"position:" +DadyCube.transform.position);
		//把立方体当做映射
		dirTempDic = new Dictionary<int, GameObject>(dirDic);
		int count = 0;
		for(int i=0;i<maxSize;i++){
			for(int j=0;j<maxSize;j++){
				// cubeArray[i,j] holds slot (i*maxSize+j)*maxSize+level, so i is x and j is y.
				cubeArray[i,j] =  dirDic[count+level];
				count +=maxSize;
			}
		}
		
		count =0;
		DadyCubeList.Clear();
		DadyCubeList2.Clear();
		if(isClockWise){
			for(int i=0;i<maxSize;i++){
				for(int j=0;j<maxSize;j++){
					Debug.Log(""+count + "->");
					Debug.Log(""+dirDic[count] + dirDic[count].name);
					DadyCubeList.Add(dirDic[count]);
					// This is the same permutation as in XRotate; count advances by maxSize, so
					// count+level walks the slots in cubeArray order.
					dirDic[count +level] = cubeArray[maxSize - j-1, i];

					Debug.Log(""+dirDic[count] + dirDic[count].name);
					dirDic[count+level].name =""+(count+level);
					DadyCubeList2.Add(dirDic[count]);
					count +=maxSize;
				}
			}
		}else{
			for(int i=0;i<maxSize;i++){
				for(int j=0;j<maxSize;j++){
					Debug.Log(""+count + "->");
					Debug.Log(""+dirDic[count] + dirDic[count].name);
					DadyCubeList.Add(dirDic[count]);
					dirDic[count  +level] = cubeArray[j, maxSize - 1-i];

Debug.Log(""+dirDic[count] + dirDic[count].name);
					dirDic[count+level].name =""+(count+level);
					DadyCubeList2.Add(dirDic[count]);
					count +=maxSize;
				}
			}
		}
		dirTempDic.Clear();
	}
	//数组的垂直转动
	void YRotate(bool isClockWise,int level){
		//转动方向
		float offsetAngle = isClockWise ? -rotateSpeed : rotateSpeed;
		// During a drag the step is rotateSpeed degrees per second times frame time, e.g. 1000 *
		// 0.016 = 16 degrees; otherwise it is a full 90. Clockwise is negative in both cases.
		offsetAngle = isRotating ? Time.deltaTime * offsetAngle : (isClockWise ? -rotateSize : rotateSize);
		blueCenterVec = new Vector3( 50 * (maxSize - 2) +40, 0,50 * (maxSize - 2) +60);
		DadyCube.transform.position = blueCenterVec;
Debug.Log("中心点：" + blueCenterVec);
		Debug.Log(CubeList[0].transform.parent);
		// The layer is bound only while the pivot is empty, so later drag steps keep turning the
		// layer bound by the first step until YRotateEnd unparents it.
		if(DadyCube.transform.childCount == 0){
			int count =0;
			for(int i = 0;i<maxSize;i++){
				for(int k=0;k<maxSize;k++){
					for(int j=0;j<maxSize;j++){
						// Here count is i*maxSize*maxSize + k*maxSize + j, so k plays the y index
						// of Init and this selects the y layer.
						if(k == level){
							dirDic[count].transform.parent = DadyCube.transform;
						}
						count ++;
					}
				}
			}
		}
		 Debug.Log(CubeList[0].transform.parent);

Debug.Log("angle:"+DadyCube.transform.rotation +"position:" +DadyCube.transform.position);
		DadyCube.transform.Rotate(Vector3.up,offsetAngle);

Debug.Log("angle:"+DadyCube.transform.rotation +"position:" +DadyCube.transform.position);
		// Mouse-up snaps the accumulated total; a button or shuffle turn adds 90, and YRotateEnd
		// then resets it at once.
		angleTotal += offsetAngle;
		if(!isRotating){
			YRotateEnd(level);
		}
	}
	/// <summary>
	/// 取消绑定，按父对象转过的角度更新映射
	/// </summary>
	private void YRotateEnd(int level){
		// localEulerAngles.y lies in 0..360, so a -90 turn reads as 270 and gives 3 turns, since
		// three counter-clockwise quarter remaps equal one clockwise remap. A full 360 gives 4 and
		// leaves the mapping unchanged.
		int turns = Mathf.RoundToInt(DadyCube.transform.localEulerAngles.y / rotateSize);
		for(int i=0;i<maxSize;i++){
			for(int j=0;j<maxSize;j++){
				// Slot (i, level, j) goes to cubeArray[i,j] and is unparented, keeping its turned
				// world pose.
				cubeArray[i,j] = dirDic[i*maxSize*maxSize + level*maxSize + j];
				cubeArray[i,j].transform.parent = transform;
			}
		}
		DadyCube.transform.localEulerAngles = Vector3.zero;
		//每转90度（逆时针）映射转一次
		for(int t=0;t<turns;t++){
			for(int i=0;i<maxSize;i++){
				for(int j=0;j<maxSize;j++){
					// Each quarter remap writes into the other buffer and the buffers are then
					// swapped, so no read sees half-written data.
					cubeTempArray[i,j] = cubeArray[maxSize - j-1, i];
				}
			}
			GameObject[,] swap = cubeArray;
			cubeArray = cubeTempArray;
			cubeTempArray = swap;
		}
		for(int i=0;i<maxSize;i++){
			for(int j=0;j<maxSize;j++){
				dirDic[i*maxSize*maxSize + level*maxSize + j] = cubeArray[i,j];
				// Write back and rename so names stay equal to slots.
				cubeArray[i,j].name = ""+(i*maxSize*maxSize + level*maxSize + j);
			}
		}
		angleTotal = 0;
	}

	/// <summary>
	/// 给Cube设置随机的颜色
	/// </summary>
	/// <param name="cube">Cube.</param>
	private void SetColorRandom(GameObject cube)
	{
		// Each channel is uniform in 0..1.
		MeshRenderer mr = cube.GetComponent<MeshRenderer>();
		float r = UnityEngine.Random.Range(0f,1f);
		float g = UnityEngine.Random.Range(0f,1f);
		float b = UnityEngine.Random.Range(0f,1f);
		Color c = new Color(r,g,b);
		mr.material.color = c;
	}

	private void SetColor(GameObject cube,Color color)
		{
			MeshRenderer mr = cube.GetComponent<MeshRenderer>();
		mr.material.color = color;
	}
	/// <summary>
	/// 用于打乱公式
	/// </summary>
	private void RandomCube()
	{
		// maxSize*8 random moves, e.g. 24 for maxSize 3; outside a drag isRotating is false, so
		// each Y move is a full 90 and finishes at once.
		int count = maxSize*8;
		int level;
		int type;
		bool isClockWise;
		
		for(int i =0;i<count;i++)
		{
			// The integer Range excludes its upper bound: level is 0..maxSize-1, type is 0..2, and
			// isClockWise is true about half the time.
			level = UnityEngine.Random.Range(0,maxSize);
			type = UnityEngine.Random.Range(0,3);
			isClockWise = 0==UnityEngine.Random.Range(0,2);
			if(type == 0)
			{
				XRotate(isClockWise,level);
			}else if(type == 1)
			{
				YRotate(isClockWise,level);
			}else if(type == 2)
			{
				ZRotate(isClockWise,level);
			}
		}
	}
	/// <summary>
	/// 测试数组
	/// 顺时针转动时
	/// </summary>
	private void ClockWise()
	{
		// Logs a 4x5 grid numbered 1 to 20 and its clockwise turn; row and column are overwritten
		// below.
		int row = maxSize;
		int column = maxSize;
		int num = 0;
		int i,j;
		string ss = string.Empty;
		int [,]arr;
		int [,]arr2;

		row = 4;
		column = 5;

		arr = new int[row,column];
		arr2 = new int[column,row];

		num = 0;
		for(i=0;i<row;i++)
		{
			for(j=0;j<column;j++)
			{
				arr[i,j] = ++num;
				ss += arr[i,j]+ " "; 
			}
			ss += '\n';
		}
		Debug.Log(ss);
		ss = string.Empty;

		for(i=0;i<row;i++)
		{
			for(j=0;j<column;j++)
			{

				// Element (i,j) lands at (j, row-1-i), so the first output row reads 16 11 6 1.
				arr2[j,row-i-1] = arr[i,j];

			}
		}

		for(i=0;i<column;i++)
		{
			for(j=0;j<row;j++)
			{
				ss += arr2[i,j]+ " "; 
			}
			ss += '\n';
		}
		Debug.Log(ss+'\n');
	}
	/// <summary>
	/// 魔方是否还原过
	/// </summary>
	private bool isFinishCube()
	{
		// Solved means each slot holds the cube created for it; only object identity is compared,
		// not rotation.
		int count = 0;

		for(float i=0;i<maxSize;i++){
			for(float j=0;j<maxSize;j++){
				for(float k=0;k<maxSize;k++){
					if(dirDic[count] != CubeList[count])
					{
						return false;
					}
					count ++;
				}
			}
		}
		return true;
	}
	void OnDrawGizmos()
	{
		// Draws a green 15-unit line downward, starting just in front of this object, in the Scene
		// view.
		Vector3 pos = transform.position + new Vector3(0,0,0.2f);
		Gizmos.color = Color.green;
		Gizmos.DrawLine(pos,pos + Vector3.down * 15);
	}

	/// <summary>
	/// 鼠标控制
	/// </summary>
	private void OnMouseTouch() {
		//按下鼠标时
		if(Event.current.type == EventType.MouseDown){
			// first is in GUI coordinates, where y grows downward, while the ray uses
			// Input.mousePosition in screen coordinates.
			first = Event.current.mousePosition;
			Debug.Log("点中 : "+first);
			//从摄像机射出一条射线
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			bool result = Physics.Raycast(ray,out hit);
			Debug.DrawLine(ray.origin, hit.point);
			Debug.Log(result);
			//如果碰到物体
			if(result){
				//获取碰撞到的物体
				GameObject cube = hit.collider.gameObject;
				// The object whose collider was hit becomes the drag target, and its name is
				// parsed as a slot index later.
				rotateObj = cube;
				Debug.Log("射中"+cube.name);
			}
		}
		//鼠标拖动
		if(Event.current.type == EventType.MouseDrag){
			if(rotateObj == null){
				return;
			}
			second = Event.current.mousePosition;
			Debug.Log("second : "+second);
			float x = second.x - first.x;
			float y = second.y - first.y;
			Debug.Log("x:"+x+", y :"+y);
			// Comparing squared distances avoids a square root: with a 40 px threshold, the value
			// must exceed 1600.
			float distance2 = x * x + y * y;
			if(distance2 > fingerActionSensitivity*fingerActionSensitivity)
			{
				if(!isRotating)
				{
					isRotating = true;
				}

				//判断鼠标的方向，是垂直的还是水平的
				if(Mathf.Abs(x) > Mathf.Abs(y)){
					// Horizontal drag: the middle base-maxSize digit of the slot is the y index,
					// e.g. name 14 with maxSize 3 gives 14/3 = 4 and 4 % 3 = 1. Dragging right
					// turns clockwise.
					int level = int.Parse(rotateObj.name)/maxSize%maxSize;
					if(x > 0){
						YRotate(true,level);
					}else{
						YRotate(false,level);
						
					}
					first = second;
				}else{
					// A Y drag in progress leaves angleTotal nonzero, which blocks vertical turns
					// until mouse-up snaps it.
					if(angleTotal != 0){
						return;//水平转动还未松开
					}
					// Vertical drag: the slot modulo maxSize is the z index, and each step is a
					// full Z turn; in GUI space, downward y is positive.
					int level = int.Parse(rotateObj.name) % maxSize;
					if(y > 0){
						ZRotate(false,level);
					}else{
						ZRotate(true,level);
					}
					first = second;

				}
				Debug.Log("已转"+angleTotal+"度");
			}
		}
		//鼠标松开
		if(Event.current.type == EventType.MouseUp){
			if(rotateObj != null){
				// Stops drag stepping; a nonzero angleTotal means a Y layer is still bound to the
				// pivot mid-turn.
				isRotating = false;
				//物体转动 鼠标转动的角度不是90的倍数的时候，就进行矫正
				if(angleTotal != 0){
					//余数小于一定值的时候，往小方向矫正
					if(Mathf.Abs(angleTotal)%rotateSize < rotateSize/3){
						Debug.Log("多退：-angleTotal%rotateSize = "+ -angleTotal%rotateSize);
						rotateObj.transform.parent.transform.Rotate(Vector3.up, - angleTotal % rotateSize);
					}else if(angleTotal < 0){
						//如果是负数，往大方向矫正
						Debug.Log("少补：Mathf.Abs(angleTotal%rotateSize) = "+ Mathf.Abs(angleTotal%rotateSize));
					// A negative total with a remainder of 30 or more rounds further: -150 gives
					// 60 - 90 = -30, landing on -180.
					rotateObj.transform.parent.transform.Rotate(Vector3.up, Mathf.Abs(angleTotal % rotateSize) - rotateSize);
					}else{
						Debug.Log("少补：angleTotal/rotateSize+1)*rotateSize-angleTotal = "+ ((angleTotal/rotateSize+1)*rotateSize-angleTotal));
					// A positive total with a remainder of 30 or more rounds up: 70 gives +20,
					// landing on 90. The parent rotated here is expected to be the pivot the layer
					// is bound to.
					rotateObj.transform.parent.transform.Rotate(Vector3.up, rotateSize - angleTotal % rotateSize);

					}
					// Names are not changed during a drag, so this unbinds and remaps the same y
					// layer the drag started on, using the snapped pivot angle.
					YRotateEnd(int.Parse(rotateObj.name)/maxSize%maxSize);
					angleTotal = 0;
				}
				
				rotateObj = null;
				
			}
		}
	}
}
