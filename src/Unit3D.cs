/*
 * Builds a flat, tinted polygon mesh for each unit that has a background colour and keeps it
 * aligned with that unit. newUnit triangulates the unit's outline once per ID into a cached
 * prototype and clones it for every unit, and instantiateUnit copies the tint, flip scale and unit
 * onto the clone. Update follows the unit's spin, size and position, and destroys the object once
 * the unit is destroyed; nothing is pooled.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using UnityEngine;

public class Unit3D : MonoBehaviour
{
	private Vector3 vPos = new Vector3(0,0,0);
	private Vector3 vRot = new Vector3(0,0,0);
    private Vector3 vScale = new Vector3(1, 1, 1);

    public bool hFlip = false;

	private Unit unit;

    public static Dictionary<string, GameObject> dicUnit3D = new Dictionary<string, GameObject>();


    private static void instantiateUnit( GameObject unitProto, Unit unit)
    {
        GameObject instance = (GameObject)Instantiate(unitProto);

        // Setting the colour through .material gives this clone its own material instance, so each
        // unit keeps its own tint.
        instance.GetComponent<Renderer>().material.SetColor("_Color", unit.bgColor.unityColor);

		Unit3D unit3D = (Unit3D)instance.GetComponent("Unit3D");
        unit3D.unit = unit;

        unit3D.vScale.x = (unit.hFlip) ? +1 : -1;
        unit3D.vScale.y = (unit.vFlip) ? -1 : +1;
        unit3D.vScale.z = 1;

        unit3D.hFlip = unit.hFlip;
    }
	/// <summary>
	/// Units without bgColor get no 3D shape.
	/// </summary>
	public static void newUnit(Unit unit)
	{

		if (unit.bgColor==null)
		{
			return;
		}

		// A missing ID is detected through KeyNotFoundException; any known ID reuses the cached
		// prototype.
		try
		{
            GameObject unitProto = dicUnit3D[unit.ID];
            instantiateUnit(unitProto,unit);
            return;
		}
		catch (KeyNotFoundException)
		{
		}

		Debug.Log("======================" + unit.ID);



        // Outline points come from the parallel xs and ys arrays, counted by the length of xs.
        Vector3[] vs = new Vector3[unit.xs.Length];
		int i=0;
		for(int j=0;j<unit.xs.Length;j++ )
        {
            vs[i] = new Vector3( unit.xs[j], unit.ys[j], 0 );
            i++;
        }
        List<Vector3> vsTriangleList = new List<Vector3>();
        Triangulate.Process(vs,vsTriangleList);



        Vector3[] vertices = new Vector3[vsTriangleList.Count];
        Vector3[] normals = new Vector3[vsTriangleList.Count];
        int[] triangles = new int[vsTriangleList.Count];

		Vector3 v_n = new Vector3(0,0,1);
		// Each triangle gets its own three vertices: index j points at vertex j, and every normal
		// faces +z.
		for(int j=0;j<vertices.Length;j++)
		{
			vertices[j] = vsTriangleList[j];
			triangles[j] = j;
			normals[j] = v_n;
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.normals = normals;

        // The prototype stays active, parked at y -800.
        GameObject newUnit = (GameObject)Instantiate(MyGlobal.s.unit2D);
		newUnit.GetComponent<MeshFilter>().mesh = mesh;
		newUnit.transform.position = new Vector3(0, -800, 0);
        newUnit.transform.localScale = new Vector3(unit.size, unit.size, unit.size); 


        dicUnit3D.Add(unit.ID, newUnit);

        instantiateUnit(newUnit,unit);
	}

	// Use this for initialization
	void Start ()
	{

    
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (unit!=null)
        {
            if (unit.destroyed)
            {
                Destroy(this.gameObject);

            }
            else
            {
				vRot.z = MathUtil.toDegree(unit.spin_Arc)*(unit.hFlip?1:-1);
                transform.rotation = Quaternion.Euler(vRot);

                transform.localScale = vScale * unit.size;

				// Both x and y are mirrored here, against gameRect.width and gameRect.height,
				// whereas Unit2D mirrors only y.
				vPos.x = GameManager.gameRect.width - unit.X;
				vPos.y = GameManager.gameRect.height - unit.Y;
                transform.position = vPos;
            }
        }
	}
}
