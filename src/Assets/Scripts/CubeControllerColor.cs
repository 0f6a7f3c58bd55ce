/*
 * Builds a grid of CubePrefab copies spaced 1.08 units apart on each axis up to maxX, maxY and
 * maxZ, and gives each cube its own random colour. Start builds the grid once. A right click keeps
 * the same cubes and gives each one a new colour, with every channel drawn from 0 to 1.
 */
using UnityEngine;


public class CubeControllerColor : MonoBehaviour {

    public GameObject CubePrefab;
    public System.Collections.Generic.List<GameObject> CubeList;
    public float maxX;
    public float maxY;
    public float maxZ;

    public void generateCubeSquare()
    {
        for (float x = 0; x < maxX; x += 1.08f)
        {
            for (float z = 0; z < maxZ; z += 1.08f)
            {
                for (float y = 0; y < maxY; y += 1.08f)
                {
                    GameObject cube = Instantiate(CubePrefab, new Vector3(x, y, z), Quaternion.identity);
                    CubeList.Add(cube);
                    ColorCube(cube);
                }
            }
        }
    }

	void Start () {
        generateCubeSquare();
	}

	void Update () {
        if (Input.GetMouseButtonDown(1))
        {
            for (int i = 0; i < CubeList.Count; i++)
            {
                ColorCube(CubeList[i]);
            }
        }
	}

    //随机颜色
    void ColorCube(GameObject cube)
    {
        MeshRenderer meshRenderer = cube.GetComponent<MeshRenderer>();
        float r = Random.Range(0f, 1f);
        float g = Random.Range(0f, 1f);
        float b = Random.Range(0f, 1f);
        Color color = new Color(r, g, b);
        meshRenderer.material.color = color;
    }
}
