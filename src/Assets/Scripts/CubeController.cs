/*
 * Fills a box of space with cubes picked at random from CubePrefabList, placed 1.08 units apart on
 * each axis up to maxX, maxY and maxZ; maxX = 3 gives x = 0, 1.08 and 2.16. Start builds the grid
 * once, and a right click destroys the listed cubes and builds a new random grid.
 */
using UnityEngine;


public class CubeController : MonoBehaviour {


    //一排cube
    //个数和层数
    public float maxX;
    public float maxY;
    public float maxZ;
    public System.Collections.Generic.List<GameObject> CubePrefabList;
    public System.Collections.Generic.List<GameObject> CubeList;
    
    public void generateCubeSquare()
    {
        for (float x = 0; x < maxX; x += 1.08f)
        {
            for (float z = 0; z < maxZ; z += 1.08f)
            {
                for (float y = 0; y < maxY; y += 1.08f)
                {
                    CubeList.Add(Instantiate(CubePrefabList[Random.Range(0,CubePrefabList.Count)], new Vector3(x, y, z), Quaternion.identity));

                }
            }
        }

    }

	// Use this for initialization
	void Start () {
        generateCubeSquare();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(1))
        {
            for(int i=0;i<CubeList.Count;i++)
            {
                Destroy(CubeList[i]);
            }
            generateCubeSquare();
        }
	}
}
