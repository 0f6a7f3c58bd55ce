/*
 * Runs a picture puzzle built from a grid of small cubes. Init lays out the cubes and paints
 * picture tiles on the x = 0 layer, and the button listeners set in Start rebuild, resize or
 * shuffle the grid. While a game runs, OnGUI passes mouse drags to Rotate and RotateResult. A
 * turned row or column is parented to the DadyCube pivot, spun, snapped to a multiple of 180
 * degrees and then detached. dirDic maps each grid slot to the cube now in it, with every cube
 * named after its slot, so each odd half-turn reverses that layer's entries. isFinished checks
 * that every slot holds its starting cube unturned, and a solve stores a best size or a best time
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/**
 * 游戏控制者
 * ControllerNumber.cs
 * 
 * 
 * */
public class ControllerNumber : MonoBehaviour {

    /// <summary>
    /// Template for one cube. It needs a box child that holds a child named B and face children
    /// named by number, because Init, SetMesh and isFinished find these by path.
    /// </summary>
    public GameObject prefabCube;
    /// <summary>
    /// Empty pivot created in Start. A layer becomes its children for one turn and is detached
    /// afterwards.
    /// </summary>
    public GameObject DadyCube;

    //复原图片
    public Material material;
    //横纵个数
    public int maxX;
    public int maxY;
    public int maxZ;
    private int cameraDistance = 50;
    private int cameraFieldOfView = 1;
    /// <summary>
    /// Largest of maxX, maxY and maxZ, set in Init. It decides the cube size, the shuffle count and
    /// the PlayerPrefs key for best times.
    /// </summary>
    private int maxSize;
    private bool isDebug;

    private Vector2 screenSize;

    /// <summary>
    /// Key is a grid slot index, x*maxY*maxZ + y*maxZ + z, filled in that loop order by Init. Value
    /// is the cube now in that slot, and the cube's name is kept equal to the key's digits.
    /// </summary>
    public Dictionary<int,GameObject> dirDic = new Dictionary<int,GameObject>();
    public Dictionary<int, GameObject> dirTempDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Edge length of one cube in world units, recomputed by Init from the screen width. The prefab
    /// is scaled as if it were 100 units across.
    /// </summary>
    public float size = 100;
    public float distance = 0.08f;
    public Color white = new Color(255, 255, 255);
    public Color red = new Color(255, 0, 0);
    public Color blue = new Color(0, 0, 255);
    public Color yellow = new Color(255, 255, 0);
    public Color green = new Color(0, 255, 0);
    public Color orange = new Color(255, 100, 0);
    public Color black = new Color(0, 0, 0);

    private float rotateSpeed = 1500;
    //快速魔方模式
    private int TIME_MODE = 1;

    //游戏状态
    private int STATUS_GAME = 1;
    /// <summary>
    /// A turn always settles on a multiple of this many degrees, so a turned row or column ends
    /// either reversed or unchanged.
    /// </summary>
    private float rotateSize = 180;

    //开始按钮
    public Button playBtn;
    //返回按钮
    public Button backBtn;
    //继续按钮
    public Button againBtn;
    //下一关
    public Button nextLevelBtn;
    //暂停重返菜单
    public Button backMenuBtn;
    //缩小按钮
    public Button minusBtn;
    //增加按钮
    public Button addBtn;
    //随机按钮
    public Button randomBtn;
    //查看按钮
    public Button lookBtn;
    //当前纪录
    public Text current_level_text;
    //最佳纪录
    public Text best_level_text;
    //当前纪录
    public Text current_time_text;
    //最佳纪录
    public Text best_time_text;
    //当前纪录
    public Text finished_current_level_text;
    //最佳纪录
    public Text finished_best_level_text;
    //当前纪录
    public Text finished_current_time_text;
    //最佳纪录
    public Text finished_best_time_text;

    //图片
    public RawImage image;
    public Image lookBgImage;
    public Image finishBgImage;
    //完成了暂停
    public GameObject finishedWindowObj;

    UnityEngine.Events.UnityAction playAction;
    UnityEngine.Events.UnityAction againAction;
    UnityEngine.Events.UnityAction backAction;
    UnityEngine.Events.UnityAction minusAction;
    UnityEngine.Events.UnityAction addAction;
    UnityEngine.Events.UnityAction randomAction;
    UnityEngine.Events.UnityAction lookAction;
    UnityEngine.Events.UnityAction nextLevelAction;


    
    /// <summary>
    /// -1 while no turn is in progress, 1 for a row turned about the up axis, 2 for a column turned
    /// about the forward axis.
    /// </summary>
    int rotateDir = -1;
    /// <summary>
    /// Row (y) or column (z) being turned, or -1 between turns.
    /// </summary>
    int rotateIndex = -1;

    
    /// <summary>
    /// Value of model for the level mode. It is also the default of model when Start leaves model
    /// unset.
    /// </summary>
    int LEVEL_MODE = 0;
    
    //模式 1为图片 2 为速度
    int model;

    //游戏状态
    int STATUS_WAIT = 0;
    /// <summary>
    /// STATUS_WAIT until the play button is pressed. OnGUI handles input only while this equals
    /// STATUS_GAME.
    /// </summary>
    int status;

    //是否正在旋转
    bool isRotating = false;
    public GameObject rotateObj;
    //每次的总共角度
    float angleTotal = 0;

    /// <summary>
    /// Zero while no timed game runs. Otherwise it holds Time.time from when play was pressed, and
    /// briefly the elapsed seconds once the puzzle is solved.
    /// </summary>
    float time = 0;

    /// <summary>
    /// Minimum drag length in pixels before a drag turns a layer. Start sets it to 5% of screen
    /// width, which is 54 pixels on a 1080-wide screen.
    /// </summary>
    float fingerActionSensitivity;

    //方向
    public Vector3 dirVector = Vector3.zero;
    public Vector3 CenterVec = Vector3.zero;

    //记录点中位置
    Vector2 first = Vector2.zero;
    /// <summary>
    /// Current mouse point. After each step that turns a layer, first is set to it, so the next
    /// step measures only new movement.
    /// </summary>
    Vector2 second = Vector2.zero;

    public List<GameObject> CubeList;

    /// <summary>
    /// Scratch buffer for the cubes of one turned layer. It is sized maxX*maxSize in Init and
    /// recreated after each turn.
    /// </summary>
    public GameObject[] dirArray;

    /// <summary>
    /// Finger positions from the previous pinch frame, used to measure how much the pinch changed.
    /// </summary>
    Touch oldTouch1;
    Touch oldTouch2;

    /// <summary>
    /// Records the screen size, stretches the look background to fill the screen and makes the
    /// reference picture a square 14% of screen width (about 151 pixels on a 1080-wide screen).
    /// </summary>
    void GetScreenSize() {

        float scaler = 1.0f;

        int height = Mathf.CeilToInt(Screen.height * scaler);
        int width = Mathf.CeilToInt(Screen.width * scaler);
        Debug.Log("height = " + height);
        Debug.Log("width = " + width);
        screenSize = new Vector2(width, height);

        lookBgImage.rectTransform.sizeDelta = screenSize;
        image.rectTransform.sizeDelta = new Vector2(screenSize.x, screenSize.x) * 0.14f;

    }

	// Use this for initialization
	void Start () {
        time = 0;
        GetScreenSize();
        fingerActionSensitivity = Screen.width * 0.05f;
        //需要读取图片模式
        Debug.Log("Tools.mod = " + Tools.mod);
        // Any mode other than the level mode is a timed game. Its grid is Tools.level cubes in y
        // and z, so the level texts are hidden and the time texts shown.
        if (Tools.mod != LEVEL_MODE) {
            maxY = Tools.level;
            maxZ = Tools.level;
            model = TIME_MODE;
            current_level_text.enabled = false;
            best_level_text.enabled = false;

            current_time_text.enabled = true;
            best_time_text.enabled = true;
        }
        //创建一个空父类
        DadyCube = new GameObject();
        DadyCube.name = "Dady";
        DadyCube.transform.parent = this.transform;
        DadyCube.transform.position = Vector3.zero;

        //新游戏监听
        playAction = () =>
        {
            // The clock starts only on the first play of a timed game. Pressing play again while
            // time is nonzero keeps the earlier start.
            if (model == TIME_MODE && time == 0) {
                time = Time.time;
            }
            status = STATUS_GAME;
            RandomCube();
            // Scaling to zero hides the play button without deactivating it; againAction and
            // nextLevelAction scale it back up.
            playBtn.transform.localScale = Vector3.zero;
        };
        //继续游戏监听
        againAction = () =>
        {
            finishedWindowObj.SetActive(false);
            // The old cubes must go before Init, because Init adds keys from 0 upward to dirDic
            // and Dictionary.Add throws on a duplicate key.
            DestroyAll();
            Init();
            status = STATUS_WAIT;
            playBtn.transform.localScale = Vector3.one;
        };
        //返回游戏监听
        backAction = () =>
        {
            finishedWindowObj.SetActive(false);
            Debug.Log("backAction");
            // Loads scene index 0, leaving this scene.
            Application.LoadLevel(0);
        };
        //下一游戏监听
        nextLevelAction = () =>
        {
            finishedWindowObj.SetActive(false);
            DestroyAll();
            // Grows maxY and maxZ by one before the grid is rebuilt.
            ChangeLevel(1);
            Init();
            status = STATUS_WAIT;
            playBtn.transform.localScale = Vector3.one;
        };
        //缩小
        minusAction = () =>
        {
            DestroyAll();
            // At size 1 ChangeLevel refuses the shrink, so the same grid is rebuilt.
            ChangeLevel(-1);
            Init();
        };
        //扩大
        addAction = () =>
        {
            DestroyAll();
            ChangeLevel(1);
            Init();
        };
        //打乱
        randomAction = () =>
        {
            RandomCube();
        };

        //显示
        lookAction = () =>
        {
            // Cubes are shown when the picture is on and hidden when it is off, so the view
            // alternates between the cube grid and the full picture with its background.
            ShowAllCube(image.enabled);
            image.enabled = !image.enabled;
            lookBgImage.enabled = !lookBgImage.enabled;
        };
        //绑定监听
        playBtn.onClick.AddListener(playAction);
        againBtn.onClick.AddListener(againAction);
        backBtn.onClick.AddListener(backAction);
        nextLevelBtn.onClick.AddListener(nextLevelAction);
        backMenuBtn.onClick.AddListener(backAction);
        minusBtn.onClick.AddListener(minusAction);
        addBtn.onClick.AddListener(addAction);
        randomBtn.onClick.AddListener(randomAction);
        lookBtn.onClick.AddListener(lookAction);
        // Builds the first grid after the listeners are bound. status stays at its default, the
        // wait state, until play is pressed.
        Init();
        
	}

    void Update()
    {
        // Updates the on-screen clock only while time holds a start time.
        if (time != 0)
        {
            current_time_text.text = Tools.TimeFormat(Time.time - time);
        }
    }

    /// <summary>
    /// Builds a fresh grid and refreshes the record texts. dirDic and CubeList are expected to be
    /// empty, so callers run DestroyAll first. Example: a 1080-pixel width with maxSize 3 gives
    /// size 60, so cubes sit at 0, 60 and 120 on each axis and are scaled by 0.6.
    /// </summary>
    void Init() {
        maxSize = Max(Max(maxX, maxY), maxZ);
        size = screenSize.x / maxSize / 6;
        Debug.Log("size :" + size);

        current_level_text.text = "当前:" + maxSize + "×" + maxSize;
        int best = PlayerPrefs.GetInt("best", 0);
        best_level_text.text = "最佳:" + best + "×" + best;
        // A stored best time of 0 means no record exists yet for this size.
        if (PlayerPrefs.GetFloat("bestTime" + maxSize, 0) != 0)
        {
            best_time_text.text = "最佳:" + Tools.TimeFormat(PlayerPrefs.GetFloat("bestTime" + maxSize));
        }

        dirArray = new GameObject[maxX * maxSize];
        int number = 0;
        for (int x = 0; x < maxX; x++)
        {
            for (int y = 0; y < maxY; y++)
            {
                for (int z = 0; z < maxZ; z++)
                {
                    GameObject newCube = GameObject.Instantiate(prefabCube, new Vector3(x * size, y * size, z * size), Quaternion.identity);
                    newCube.transform.localScale *= size / 100;
                    // The mesh child is found by path before the cube is renamed, then tagged with
                    // this cube's number, so B becomes B7 for cube 7. isFinished uses this fixed
                    // tag to tell whether the cube is back in its starting slot.
                    GameObject meshObj = GameObject.Find(newCube.name + "/box/" + "B");
                    meshObj.name = "" + meshObj.name + number;
                    newCube.name = "" + (number);
                    dirDic.Add(number++, newCube);
                    CubeList.Add(newCube);
                    // Only the x = 0 layer gets picture tiles, placed on its face child named 3.
                    if (x == 0)
                    {
                        SetMesh(newCube, 3, y, z);
                    }
                }
            }
        }

        //调整相机到适宜位置
        if (maxSize > 1)
        {
            // Centres the camera between cube 0 and cube maxSize*maxSize-1, then nudges it along z
            // by a tenth of a cube.
            Camera.main.transform.position = (dirDic[maxSize * maxSize - 1].transform.position + dirDic[0].transform.position) / 2
                + new Vector3(0, 0, size / 10);
        }
    }
    //设置颜色
    void SetColor(GameObject cube, Color color)
    {
        MeshRenderer meshRenderer = cube.GetComponent<MeshRenderer>();
        meshRenderer.material.color = color;
    }
    //设置图片材质
    void SetMaterial(GameObject cube)
    {
        MeshRenderer meshRenderer = cube.GetComponent<MeshRenderer>();
        meshRenderer.material = material;
    }

    

    
    /// <summary>
    /// Input is read in OnGUI because OnTouch uses Event.current for mouse presses, drags and
    /// releases.
    /// </summary>
    void OnGUI() {
        if (status == STATUS_GAME) {
            OnTouch();
        }
    }

    void OnTouch()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            first = Event.current.mousePosition;
            Debug.Log("点中 : " + first);
            // Cleared first, so a press that hits nothing makes the following drags and the
            // release do nothing.
            rotateObj = null;
            //射进该点后看是物体
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//Mouse是鼠标，可换成参数Vector2 position  
            RaycastHit hit;
            bool isCollider = Physics.Raycast(ray, out hit);
            Debug.DrawLine(ray.origin, hit.point);
            Debug.Log(isCollider);

            if (isCollider)
            {
                GameObject gameObj = hit.collider.gameObject;
                this.rotateObj = gameObj;
                Debug.Log("射中" + gameObj.name);
            }
        }
        if (Event.current.type == EventType.MouseDrag)
        {
            second = Event.current.mousePosition;


            if (rotateObj == null)
            {
                return;
            }


            float x = second.x - first.x;
            float y = second.y - first.y;

            float distance = x * x + y * y;
            // Compares squared lengths to avoid a square root. With a 54-pixel threshold, a drag
            // must exceed 2916 squared pixels.
            if (distance > fingerActionSensitivity * fingerActionSensitivity) {
                // A mostly horizontal drag turns a row about the up axis; a mostly vertical drag
                // turns a column about the forward axis.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {

                    // Turns the cube number into its row. With maxY = maxZ = 3, cube 7 gives 7 / 3
                    // = 2.
                    rotateIndex = int.Parse(rotateObj.name) / maxY;
                    // The axis is fixed at the first step of a turn. Later steps in the other
                    // direction are ignored until the button is released.
                    if (!isRotating)
                    {
                        rotateDir = 1;
                        dirVector = Vector3.up;
                    }
                    else
                    {
                        if (rotateDir == 2)
                        {
                            return;
                        }
                    }

                    // Dragging right passes true, which spins the layer through negative angles.
                    Rotate(x > 0);
                }
                else
                {

                    // Turns the cube number into its column. With maxZ = 3, cube 7 gives 7 % 3 =
                    // 1.
                    rotateIndex = int.Parse(this.rotateObj.name) % maxZ;
                    if (!isRotating)
                    {
                        rotateDir = 2;
                        dirVector = Vector3.forward;
                    }
                    else
                    {
                        if (rotateDir == 1)
                        {
                            return;
                        }
                    }
                    // GUI event y grows downward, so an upward drag passes true.
                    Rotate(y < 0);

                }
                first = second;
            }

        }
        if (Event.current.type == EventType.MouseUp)
        {
            if (rotateObj != null)
            {
                // Only a press that hit something ends in a snap. RotateResult also clears
                // rotateObj.
                RotateResult();
            }
        }

		// Pinch zoom adds the change in finger distance since the last frame, divided by 1000, to
		// both field of view and orthographic size. Spreading the fingers by 200 pixels adds 0.2.
		if (Input.touchCount == 2) {
			//当以直线方向移动两个手机触发
			//直线距离
			Touch newTouch1 = Input.GetTouch(0);
			Touch newTouch2 = Input.GetTouch(1);
			//只有按下时
			if(newTouch2.phase == TouchPhase.Began) {
				//将它设为方旧的手指的
				oldTouch2 = newTouch2;
				oldTouch1 = newTouch1;
				// Returns after storing the baseline, so the frame where the second finger lands
				// produces no zoom.
				return;
			}
			float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
			float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
			float offSet = newDistance - oldDistance;
			float scaleFactor = offSet / 1000f;
			Camera.main.fieldOfView = Camera.main.fieldOfView + scaleFactor;
			Camera.main.orthographicSize = Camera.main.orthographicSize + scaleFactor;
			oldTouch1 = newTouch1;
			oldTouch2 = newTouch2;
			
		}

		// Wheel up widens the view by 2 degrees of field of view and 0.5 of orthographic size,
		// each only while under its cap. Wheel down narrows them only while above their floor.
		if (Input.GetAxis("Mouse ScrollWheel")>0)
		{
			if(Camera.main.fieldOfView<=160){
				Camera.main.fieldOfView +=2;
			}
			if(Camera.main.orthographicSize <= 2000) {
				Camera.main.orthographicSize += 0.5f;
			}
			
			
			
		}
		
		if (Input.GetAxis("Mouse ScrollWheel")<0)
		{
			if(Camera.main.fieldOfView>2) {
				Camera.main.fieldOfView -= 2;
			}
			if(Camera.main.orthographicSize >= 1) {
				Camera.main.orthographicSize -= 0.5f;
			}
			
		}
    }

    //旋转方向相反
    void Rotate(bool isClockWise)
    {
        // The layer is gathered under the pivot only on the first step of a drag. Later steps just
        // add angle to the same pivot.
        if (!isRotating)
        {
            isRotating = true;

            //三个父类，效率最低
            switch (rotateDir)
            {
                case 0:
                    CenterVec = new Vector3(0, 50 * (maxY - 2), 50 * (maxZ - 2) + 60);
                    DadyCube.transform.position = CenterVec;
                    break;
                case 1:
                    // The pivot is moved before parenting, so the layer turns about this point
                    // rather than the world origin. With maxX = 1, maxZ = 3 and size 60, the point
                    // is (-6, 0, 66).
                    CenterVec = new Vector3(size / 2 * (maxX - 2) + size * 0.4f, 0, size / 2 * (maxZ - 2) + size * 0.6F);
                    DadyCube.transform.position = CenterVec;
                    int index = 0;
                    for (int x = 0; x < maxX; x++)
                    {
                        for (int y = 0; y < maxY; y++)
                        {
                            for (int z = 0; z < maxZ; z++)
                            {
                                // Collects every cube whose y equals the row, walking slots in
                                // Init's creation order, so children are added in ascending slot
                                // order.
                                if (y == rotateIndex)
                                {
                                    dirDic[index].transform.parent = DadyCube.transform;
                                }
                                index++;
                            }
                        }
                    }

                    break;
                case 2:
                    CenterVec = new Vector3(size / 2 * (maxX - 2) + size * 0.4f, size / 2 * (maxY - 2), 0);
                    DadyCube.transform.position = CenterVec;

                    // Steps through slots maxZ apart, starting at the column offset, which picks
                    // every cube whose z equals rotateIndex. With one x layer and maxY = maxZ = 3,
                    // column 1 takes slots 1, 4 and 7.
                    for (int i = 0; i < maxX * maxY * maxZ; i += maxZ)
                    {

                        dirDic[i + rotateIndex].transform.parent = DadyCube.transform;
                    }
                    break;
            }
        }

        // 1500 degrees per second, scaled by frame time. At 60 frames per second, one drag step
        // turns about 25 degrees.
        float speed = isClockWise ? -rotateSpeed : rotateSpeed;
        speed = Time.deltaTime * speed;
        DadyCube.transform.Rotate(dirVector, speed);


        // Keeps the signed sum of every step of this drag for RotateResult.
        angleTotal += speed;




    }
    //旋转结果 4个情况
    void RotateResult()
    {
        // A release with no turn step leaves everything as it was, including rotateObj.
        if (angleTotal != 0)
        {
            int count = (int)(Mathf.Abs(angleTotal) / rotateSize);
            float remain = Mathf.Abs(angleTotal) % rotateSize;
            // Less than a third of a half-turn past the last multiple is undone; otherwise the
            // layer completes the next half-turn. Example: 250 degrees gives count 1 and remain
            // 70, so it turns 110 more to reach 360 and count becomes 2. -130 gives remain 130, so
            // it turns -50 to reach -180 and count is 1.
            if (remain < rotateSize / 3)// < 60
            {
                DadyCube.transform.Rotate(dirVector, -angleTotal % rotateSize);

            }
            else// >60
            {
                count++;
                if (angleTotal < 0)
                {
                    DadyCube.transform.Rotate(dirVector, Mathf.Abs(angleTotal % rotateSize) - rotateSize);
                }
                else
                {
                    DadyCube.transform.Rotate(dirVector, rotateSize - angleTotal % rotateSize);// > 0
                }
            }
            Debug.Log(count + ",是否执行" + (Mathf.Abs(angleTotal) / rotateSize));
			// An odd number of half-turns reverses the layer, so slot ownership must be remapped.
			// An even number leaves every cube in its slot.
			if( count % 2 == 1) {
                Debug.Log("孩子个数：" + DadyCube.transform.childCount);
                // Child order matches the ascending slot order in which the layer's cubes were
                // parented.
                for (int i = 0; i < DadyCube.transform.childCount; i++)
                {
                    string objName = DadyCube.transform.GetChild(i).name;
                    dirArray[i] = dirDic[int.Parse(objName)];
                }


                for (int i = 0; i < DadyCube.transform.childCount; i++)
                {


                    int name = int.Parse(dirArray[i].name);
                    // The i-th child's slot receives the cube from the mirrored position, so slots
                    // a, b, c get the cubes that were in c, b, a.
                    dirDic[name] = dirArray[DadyCube.transform.childCount - i - 1];
                }
                // Renames each cube to its new slot key, keeping the rule that a cube's name
                // equals its key.
                for (int i = 0; i < dirDic.Count; i++)
                {
                    if (dirDic[i].name != "" + i)
                    {
                        dirDic[i].name = "" + i;
                    }
                }
                
            }
            
            

            // Children are detached before the pivot's angles are reset, so the cubes keep their
            // turned orientation while the pivot returns to zero for the next turn.
            DadyCube.transform.DetachChildren();
            isRotating = false;
            rotateDir = -1;
            dirVector = Vector3.zero;
            rotateIndex = -1;
            count = 0;
            rotateObj = null;
            angleTotal = 0;
            dirArray = new GameObject[maxX * maxSize];
            DadyCube.transform.localEulerAngles = Vector3.zero;
            if (isFinished())
            {

                Debug.Log("完成？");
                if (model == LEVEL_MODE)
                {
                    // In level mode, only a larger solved size replaces the stored best.
                    if (maxSize > PlayerPrefs.GetInt("best", 0))
                    {
                        PlayerPrefs.SetInt("best", maxSize);
                        best_level_text.text = "最佳:" + maxSize + "×" + maxSize;
                        
                    }
                    DestroyAll();
                    finished_current_level_text.text = current_level_text.text;
                    finished_best_level_text.text = best_level_text.text;

                    finished_current_time_text.enabled = false;
                    finished_best_time_text.enabled = false;

                    finished_current_level_text.enabled = true;
                    finished_best_level_text.enabled = true;
                    finishedWindowObj.SetActive(true);
                }
                else
                {
                    //时间模式的计算此处
                    time = Time.time - time;
                    // time now holds the elapsed seconds. It becomes the record when it beats the
                    // stored best or when no best exists (a stored 0).
                    if ((time < PlayerPrefs.GetFloat("bestTime" + maxSize, 0)) || (PlayerPrefs.GetFloat("bestTime" + maxSize, 0) == 0))
                    {

                        PlayerPrefs.SetFloat("bestTime" + maxSize, time);
                        best_time_text.text = "最佳:" + Tools.TimeFormat(time);

                    }
                    DestroyAll();
                    // Zeroing time stops the clock in Update and lets the next play start a fresh
                    // timer.
                    time = 0;

                    finished_current_time_text.text = current_time_text.text;
                    finished_best_time_text.text = best_time_text.text;

                    finished_current_level_text.enabled = false;
                    finished_best_level_text.enabled = false;
                    finished_current_time_text.enabled = true;
                    finished_best_time_text.enabled = true;
                    finishedWindowObj.SetActive(true);
                }
                
            }
        }
    }

    //随机打乱
    void RotateAuto() {

        //isY 产生随机方向 
        bool isY = Mathf.FloorToInt(Random.Range(0, 2)) == 0;
        //顺时钟
        bool isClockWise = Mathf.FloorToInt(Random.Range(0, 2)) == 0;
        //随机选择第几行
        int index = Mathf.FloorToInt(Random.Range(0, maxSize));

        // Each shuffle move is one exact half-turn of a random row or column, applied at once
        // without animation. index runs from 0 to maxSize - 1, because the integer Random.Range
        // excludes its maximum.
        Debug.Log("isY ? " + isY + ", 顺时针" + isClockWise + ":第" + index);
        if (isY)
        {
            dirVector = Vector3.up;
            CenterVec = new Vector3(size / 2 * (maxX - 2) + size * 0.4f, 0, size / 2 * (maxZ - 2) + size * 0.6f);
            DadyCube.transform.position = CenterVec;
            int id = 0;

            for (int x = 0; x < maxX; x++)
            {
                for (int y = 0; y < maxY; y++)
                {
                    for (int z = 0; z < maxZ; z++)
                    {
                        if (y == index)
                        {
                            dirDic[id].transform.parent = DadyCube.transform;
                        }
                        id++;
                    }
                }
            }
        }
        else
        {
            dirVector = Vector3.forward;
            CenterVec = new Vector3(size / 2 * (maxX - 2) + size * 0.4f, size / 2 * (maxY - 2), 0);
            DadyCube.transform.position = CenterVec;

            // Picks the column the same way as Rotate's case 2.
            for (int i = 0; i < maxX * maxY * maxZ; i += maxZ)
            {

                dirDic[i + index].transform.parent = DadyCube.transform;
            }
        }

        float rotate = isClockWise ? -1 : 1;
        Debug.Log("childCount " + DadyCube.transform.childCount);
        // A move is always exactly one half-turn, so the slot remap below always runs.
        DadyCube.transform.Rotate(dirVector, rotateSize * rotate);
        for (int i = 0; i < DadyCube.transform.childCount; i++)
        {
            string objName = DadyCube.transform.GetChild(i).name;
            dirArray[i] = dirDic[int.Parse(objName)];
        }


        // Reverses slot ownership for the layer, the same way RotateResult does after an odd
        // count.
        for (int i = 0; i < DadyCube.transform.childCount; i++)
        {


            int name = int.Parse(dirArray[i].name);
            dirDic[name] = dirArray[DadyCube.transform.childCount - i - 1];
        }
        for (int i = 0; i < dirDic.Count; i++)
        {
            if (dirDic[i].name != "" + i)
            {
                dirDic[i].name = "" + i;
            }
        }
        // Detaches before resetting the pivot, so the cubes keep the half-turn.
        DadyCube.transform.DetachChildren();
        dirArray = new GameObject[maxX * maxSize];
        DadyCube.transform.localEulerAngles = Vector3.zero;
        dirVector = Vector3.zero;
    }

 
    void ShowDirDic()
    {
        // Logs every slot key with the cube now in it.
        foreach (KeyValuePair<int,GameObject> pair in dirDic)
        {
            Debug.Log(pair.Key + " - " + pair.Value);
        }

    }

    int Max(int x, int y)
    {
        return (x > y ? x : y);
    }

    //分割图片成块
    void Split(int width, int height)
    {
        // Lays out width by height picture-tile quads in rows 160 units apart, starting from
        // (-400, -200) and parented to this object's parent. x is advanced before each placement,
        // so the first quad of a row sits at -240. Each quad is scaled to the texture's pixel size
        // and given tile (i, j) by SetUv.
        float x = -400;
        float y = -200;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                GameObject newSmallPart = CreateObj();
                SetUv(newSmallPart.GetComponent<MeshFilter>().mesh, i, j);
                newSmallPart.transform.localScale
                    = new Vector3(material.mainTexture.width, material.mainTexture.height, 1);
                x += 160;
                newSmallPart.transform.parent = this.transform.parent;
                newSmallPart.transform.localPosition = new Vector3(x, y, 1);
                newSmallPart.transform.name = i + " , " + j;
            }
            x = -400;
            y += 160;
        }
    }

    void setTexture()
    {

    }

    //创建空物体
    GameObject CreateObj()
    {
        // Returns a new object with a mesh filter and a renderer using the picture material. SetUv
        // then supplies its triangles and UVs.
        GameObject newObj = new GameObject();
        newObj.AddComponent<MeshFilter>();
        MeshRenderer meshRender = newObj.AddComponent<MeshRenderer>();
        meshRender.material = material;
        return newObj;
    }

    //设置 mesh 的三角形
    void SetUv(Mesh mesh, int i, int j)
    {
        //三角形绘制模式
        int[] triangles = new int[6];
        // Two triangles, 0-1-3 and 1-2-3, share the edge 1-3 and together cover a four-corner
        // quad.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 3;
        triangles[3] = 1;
        triangles[4] = 2;
        triangles[5] = 3;

        Debug.Log("triangles = " + mesh.triangles);
        mesh.triangles = triangles;

        //均衡分配材料
        Vector2 uv0 = new Vector2(1 / (float)maxZ * j, 1 / (float)maxY * i);
        // Tile (i, j) covers one rectangle of the picture. With maxY = maxZ = 3, i = 1 and j = 2
        // spans u from 0.667 to 1 and v from 0.333 to 0.667.
        Vector2 uv1 = new Vector2(1 / (float)maxZ * j, 1 / (float)maxY * (i + 1));
        Vector2 uv2 = new Vector2((1 / (float)maxY) * (j + 1), (1 / (float)maxY) * (i + 1));
        Vector2 uv3 = new Vector2((1 / (float)maxY) * (j + 1), 1 / (float)maxY * i);

        // The corner order matches the triangle indices above.
        mesh.uv = new Vector2[] { uv0, uv1, uv2, uv3 };
    }

    //设置 mesh
    void SetMesh(GameObject cube, int num, int y, int z)
    {
        // The face child is found by the path cube/box/num, so the cube must already have its
        // numeric name. Columns count from the far z end: with maxZ = 3, z = 0 gets column 2.
        GameObject child = GameObject.Find(cube.name + "/box/" + num);
        MeshRenderer meshRenderer = child.GetComponent<MeshRenderer>();
        meshRenderer.material = material;
        SetUv(child.GetComponent<MeshFilter>().mesh, y, maxZ - z - 1);
        Debug.Log(child.transform.localScale + " , " + child.transform.localPosition);
    }

    //随机打乱
    void RandomCube() {
        // Shuffles with 8 half-turns per unit of maxSize (24 for a 3-wide grid), and repeats the
        // whole shuffle whenever the result is already solved.
        for(int i=0;i<8 * maxSize;i++) {
            RotateAuto();
        }

        if (isFinished())
        {
            Debug.Log("不幸随机到完整状态，那就再来一次");
            RandomCube();
        }
    }


    bool isFinished()
    {
        // A slot passes only if the cube in it carries the tag B plus that slot number, given at
        // creation, and its rotation has zero x, y and z parts, meaning no net turn. Returns false
        // at the first failing slot; an empty dirDic counts as solved.
        for (int i = 0; i < dirDic.Count; i++)
        {
            GameObject box = GameObject.Find(dirDic[i].name + "/box/" + "B" + dirDic[i].name);
            if (box == null)
            {
                Debug.Log(i + ",,,,,box.name = null");
                return false;
            }
            Vector3 boxRotation = new Vector3(dirDic[i].transform.rotation.x,
                dirDic[i].transform.rotation.y,
                dirDic[i].transform.rotation.z);
            if (boxRotation != Vector3.zero)
            {
                Debug.Log(boxRotation + ",,,,,boxRotation != zero");
                return false;
            }


        }

        return true;
    }

    

    void DestroyAll()
    {
        // DestroyImmediate removes the cubes at once rather than at frame end, so their numeric
        // names are free when Init rebuilds in the same call.
        for (int i = 0; i < dirDic.Count; i++)
        {
            DestroyImmediate(dirDic[i]);
        }
        
        CubeList.Clear();
        
        dirDic.Clear();
        
    }

    void ChangeLevel(int i)
    {
        // Changes only maxY and maxZ. A shrink is refused once maxY is 1 or less, and growth has
        // no cap.
        if (maxY <= 1 && i < 0)
        {
            return;
        }


        maxY += i;
        maxZ += i;
    }
    //显示该切面
    void ShowAllCube(bool isShow)
    {
        // Shows or hides every cube in the grid.
        for (int i = 0; i < dirDic.Count; i++)
        {
            dirDic[i].SetActive(isShow);
        }
    }
}
