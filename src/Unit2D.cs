/*
 * Shows each game Unit as a textured quad and keeps it in step with that unit every frame. newUnit
 * builds one hidden prototype per unit ID, sized to the unit's saved bounds and given a material
 * by its blend flags. instantiateUnit then clones that prototype or reuses a pooled object, and
 * init binds it to the unit. Update follows the unit's position, spin and effects, and when the
 * unit is destroyed it hands the object, its trail and its explosion effect back to shared static
 * pools, which garbageCollectUnits empties. The file also holds a pooled flash light and an
 * ear-clipping polygon triangulator.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Xml.Schema;
using UnityEngine;

public class Unit2D : MonoBehaviour
{
    /// <summary>
    /// World position written to the transform; z takes the unit's depth, while x and y are eased
    /// toward the unit in Update.
    /// </summary>
    public Vector3 vPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Only z changes at run time, from the unit's spin; y stays at 180.
    /// </summary>
    private Vector3 vRot = new Vector3(0, 180, 0);
    /// <summary>
    /// Sign pattern set in init from the unit's flip flags and multiplied by unit.size in Update.
    /// </summary>
    private Vector3 vScale = new Vector3(1, 1, 1);
    private bool hFlip = false;

    /// <summary>
    /// Copied from unit.bEnemy when the prototype is built.
    /// </summary>
    public bool bGarbageCollect = false;

    /// <summary>
    /// Bound by init and set back to null in Update when the unit is destroyed, which stops all
    /// updates until the object is reused.
    /// </summary>
    private Unit unit;

    /// <summary>
    /// Saved bounds of the unit, stored on the prototype in newUnit.
    /// </summary>
    private int maxX = 0;
    private int minX = 0;
    private int maxY = 0;
    private int minY = 0;

    /// <summary>
    /// Parent for freshly instantiated units, created the first time one is needed.
    /// </summary>
    private static GameObject unitContainer = null;
    /// <summary>
    /// One hidden template per unit ID. The lists below are pools shared by every instance: objects
    /// are taken from index 0 and appended on release.
    /// </summary>
    public static Dictionary<string, GameObject> dicUnitPrototype = new Dictionary<string, GameObject>();
    public static List<GameObject> unitPool = new List<GameObject>();
    public static List<GameObject> bangPool = new List<GameObject>();
    public static List<GameObject> fxDestroyPool = new List<GameObject>();
    public static List<GameObject> fxTrailPool = new List<GameObject>();

    /// <summary>
    /// Makes the first Update snap to the target instead of easing toward it.
    /// </summary>
    private bool bFirstRun = false;
    /// <summary>
    /// While true, Update scales the unit to zero; init clears it.
    /// </summary>
    private bool bBlink = false;

    /// <summary>
    /// Explosion effect shown while unit.exp exceeds 1, returned to bangPool when the unit is
    /// destroyed.
    /// </summary>
    private GameObject gameObjectExp;
    /// <summary>
    /// Tint applied to collider-target units while unit.blink is above 1.
    /// </summary>
    public Color _colorCollision;

    /// <summary>
    /// Clones a prototype, or recycles a pooled object by copying the prototype's renderer state,
    /// mesh and material onto it, then binds it to the unit and activates it. During preloading no
    /// instance is made at all.
    /// </summary>
    private static void instantiateUnit( GameObject unitProto, Unit unit)
    {
		if (GameManager.bPreLoading)
		{
			return;
		}

        GameObject instance;
		if (unitPool.Count>0)
		{
            // Recycled objects keep the parent they already have, so only new instances are put
            // under the container.
            instance = unitPool[0];
		    unitPool.RemoveAt(0);
            instance.GetComponent<Renderer>().enabled = unitProto.GetComponent<Renderer>().enabled;
		    ((MeshFilter)instance.GetComponent("MeshFilter")).mesh = ((MeshFilter)unitProto.GetComponent("MeshFilter")).mesh;
		    instance.GetComponent<Renderer>().material = unitProto.GetComponent<Renderer>().material;

            
		}
		else
		{

			instance = (GameObject)Instantiate(unitProto);
			if (unitContainer == null)
			{
				unitContainer = new GameObject("unit pool");
			}
			instance.transform.parent = unitContainer.transform;
		}
        // init runs before SetActive so the first Update already sees the unit and bFirstRun.
        Unit2D unit2D = (Unit2D)instance.GetComponent("Unit2D");
        unit2D.init(unit);

        instance.SetActive(true);

        instance.name = "pool_" + unit.ID;
    }

    /// <summary>
    /// Destroys every prototype and every pooled object and empties the collections, so the next
    /// newUnit for any ID builds a fresh prototype. Units that are currently active are not in any
    /// pool and are left alone.
    /// </summary>
    public static void garbageCollectUnits()
    {

        foreach(string key in dicUnitPrototype.Keys )
        {
            GameObject go = dicUnitPrototype[key];
            Destroy(go);
        }
        dicUnitPrototype.Clear();

        foreach(GameObject go in unitPool )
        {
            Destroy(go);
        }
        unitPool.Clear();

        foreach(GameObject go in fxTrailPool )
        {
            Destroy(go);
        }
        fxTrailPool.Clear();

        foreach(GameObject go in bangPool )
        {
            Destroy(go);
        }
        bangPool.Clear();

        foreach(GameObject go in fxDestroyPool )
        {
            Destroy(go);
        }
        fxDestroyPool.Clear();

    }
	/// <summary>
	/// Reuses the prototype when one exists for the ID; otherwise builds one from the shared unit2D
	/// template and the themed texture named by the ID, caches it and then instantiates from it.
	/// </summary>
	public static void newUnit(Unit unit)
	{
		if (dicUnitPrototype.ContainsKey(unit.ID))
		{
			instantiateUnit(dicUnitPrototype[unit.ID], unit);
			return;
		}

        GameObject unitInstanceProto = (GameObject)Instantiate(MyGlobal.s.unit2D);

		Texture tex = (Texture)Resources.Load(GameManager.s.root + MyGlobal.s.themeImgPath + unit.ID, typeof(Texture));
		Mesh mesh = unitInstanceProto.GetComponent<MeshFilter>().mesh;

		// Corners 0 to 3 of the template quad are replaced with the saved bounds, e.g. x 0 to 40
		// and y 0 to 20 give (40,0), (0,20), (0,0), (40,20).
		Vector3[] vs = mesh.vertices;
		// Zero width or height, or a texture no more than 2 pixels tall, collapses the quad to a
		// point and drops the texture, so the unit draws nothing.
		if (unit.maxY_save - unit.minY_save==0 || unit.maxX_save - unit.minX_save==0 ||
		    ( tex!=null && tex.height<=2 ))
		{
			
			vs[0] = vs[1] = vs[2] = vs[3] = Vector3.zero;
			Resources.UnloadAsset(tex);	
			tex = null;
		}
		else
		{
			vs[0] = new Vector3(unit.maxX_save, unit.minY_save, 0);
			vs[1] = new Vector3(unit.minX_save, unit.maxY_save, 0);
			vs[2] = new Vector3(unit.minX_save, unit.minY_save, 0);
			vs[3] = new Vector3(unit.maxX_save, unit.maxY_save, 0);
		}
 		mesh.vertices = vs;

		// Material priority: additive, then multiply, then collider target, then the default unit
		// material.
		if (unit.bAdditive)
		{
			unitInstanceProto.GetComponent<Renderer>().material = MyGlobal.s.matAdditive;
		}
		else if (unit.bMultiply)
		{
			unitInstanceProto.GetComponent<Renderer>().material = MyGlobal.s.matMultiply;
		}
		else if (unit.bColliderTarget)
		{
			unitInstanceProto.GetComponent<Renderer>().material = MyGlobal.s.matUnitAttack;
		}
		else
		{
			unitInstanceProto.GetComponent<Renderer>().material = MyGlobal.s.matUnit;
		}
		unitInstanceProto.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);

		// Parked far below the play area and deactivated, so the template itself is never seen or
		// updated as a unit.
		unitInstanceProto.transform.position = new Vector3(0, -800, 0);
		unitInstanceProto.transform.localScale = new Vector3(unit.size, unit.size, unit.size);

		unitInstanceProto.SetActive(false);

		Unit2D unitSc =(Unit2D)unitInstanceProto.GetComponent("Unit2D");
		// Bounds are truncated to int.
		unitSc.maxX = (int)unit.maxX_save;
		unitSc.minX = (int)unit.minX_save;
		unitSc.maxY = (int)unit.maxY_save;
		unitSc.minY = (int)unit.minY_save;

		unitSc.bGarbageCollect = unit.bEnemy; 

		// Dictionary.Add throws on a duplicate ID, which the ContainsKey check above prevents.
		dicUnitPrototype.Add(unit.ID, unitInstanceProto);

		unitInstanceProto.name = "_Proto_" + unit.ID;

		instantiateUnit(unitInstanceProto, unit);
	}

    /// <summary>
    /// Binds a fresh or recycled object to the unit: resets per-use state, sets the flip scale and
    /// a starting position, and may attach a trail.
    /// </summary>
    private void init( Unit unit_)
    {
        bFirstRun = true;
        unit = unit_;
        unit.unit2D = this;

        // A horizontally flipped unit gets +1 on x and an unflipped one -1; a vertical flip gives
        // -1 on y.
        vScale.x = (unit.hFlip) ? +1 : -1;
        vScale.y = (unit.vFlip) ? -1 : +1;
        vScale.z = 1;

        hFlip = unit.hFlip;

        gameObjectExp = null;

        bBlink = false;

        // This starting position is replaced on the first Update, which snaps to the mapped unit
        // position because bFirstRun is set.
        vPos.z = unit.zOrder;
		
        vPos.x = unit.X;
        vPos.y = GameManager.gameRect.height -unit.Y;

        vPos.y *= Screen.height*2f/(Screen.width*3);

        transform.position = vPos;

        // A trail is attached when unit.trail is positive, the random draw from 1 to unit.trail
        // returns 1, and the object has no trail yet.
        if (unit.trail> 0 &&
			MathUtil.getRandom(1, unit.trail) == 1 &&
			trail==null)
		{
			if (fxTrailPool.Count>0)
			{
				GameObject go = fxTrailPool[0];
				fxTrailPool.RemoveAt(0);
				go.active = true;
				trail = go.GetComponent<TrailRenderer>();
				// Restores the trail length that Update set to 0 when it released this trail.
				trail.time = 0.4f;
			}
			else
			{
				GameObject trailGo = (GameObject)Instantiate(MyGlobal.s.fx_trail);
				trail = trailGo.GetComponent<TrailRenderer>();
			}

			trail.gameObject.transform.parent = this.gameObject.transform;
			trail.gameObject.transform.localPosition = Vector3.zero;
			trail.gameObject.active = true;
		}

		    
    }



    // Use this for initialization
    void Start () 
	{

	}
	
    public TrailRenderer trail;
    GameObject fx_magnet;
	// Update is called once per frame
	void Update () 
	{
		// Does nothing while unit is null, that is between release to the pool and the next init.
		if (unit != null )
		{
            if (unit.destroyed)
			{
                // Release order: explosion effect, trail, magnet effect, optional destroy effect,
                // then the object itself goes to unitPool inactive.
                if (gameObjectExp != null)
				{
					gameObjectExp.active = false;
					bangPool.Add(gameObjectExp);
                    gameObjectExp = null;
                }

                if (trail!=null)
                {
					// Unparented so the trail is not deactivated along with this object; time 0
					// clears its tail.
					trail.gameObject.transform.parent = null;
					trail.time = 0;
					fxTrailPool.Add(trail.gameObject);
					trail = null;
                }

                if (fx_magnet!=null)
                {
                    Destroy(fx_magnet);
                    fx_magnet = null;
                }

                if (unit._bCreateDestroy==true)
                {
                    // Places the destroy effect 100 units further along z than the unit.
                    vPos.z += 100;

                    GameObject fx;
                    if (fxDestroyPool.Count>0)
                    {
                        fx = fxDestroyPool[0];
                        fxDestroyPool.RemoveAt(0);
                        fx.transform.position = vPos;
                    }
                    else
                    {
                        fx = (GameObject)Instantiate(MyGlobal.s.fx_destroy, vPos, Quaternion.Euler(0, 180, 0));

                        // New destroy effects are given the pool list through their Fx_Particle
                        // component; recycled ones already carry it.
                        fx.GetComponent<Fx_Particle>().bUsePool = true;
                        fx.GetComponent<Fx_Particle>().pool = fxDestroyPool;
                    }
                    fx.active = true;
                }
				unit = null;

				unitPool.Add(gameObject);
				gameObject.active = false;
			}
			else
			{
                if (unit.bStriker)
                {
                    // The magnet effect appears only on the current striker while
                    // SaveData.magnetic_plus is set, and is removed once that flag clears.
                    if (unit == GameManager.s.striker && fx_magnet == null && SaveData.magnetic_plus)
                    {
                        fx_magnet = (GameObject)Instantiate(MyGlobal.s.fx_magnet);
                        fx_magnet.transform.parent = gameObject.transform;
                        fx_magnet.transform.localPosition = Vector3.zero;
                    }
                    else if (fx_magnet != null && !SaveData.magnetic_plus)
                    {
                        Destroy(fx_magnet);
                        fx_magnet = null;
                    }
                }

                // Each flag is consumed once and spawns its effect as a child of this unit;
                // level-up wins if both are set.
                if (unit._bShowLevelupFx)
                {
                    unit._bShowLevelupFx = false;
                    GameObject levelup = (GameObject)Instantiate(MyGlobal.s.fx_levelup, vPos, Quaternion.identity);
                    levelup.transform.parent = gameObject.transform;

                }
                else if (unit._bShowLevelDownFx)
                {
                    Sounds.s.playEffect(Sounds.s.EXPLOSION, 0);
                    unit._bShowLevelDownFx = false;
                    GameObject leveldown = (GameObject)Instantiate(MyGlobal.s.fx_leveldown, vPos, Quaternion.identity);
                    leveldown.transform.parent = gameObject.transform;
                }

				
				// Maps game coordinates to world space: y is flipped against gameRect.height,
				// scaled, then centred. E.g. with height 480 and factor 1, unit.Y 0 gives 240 and
				// unit.Y 480 gives -240.
				vPos.z = -unit.zOrder;
				float Xpos = unit.X;
				float Ypos = GameManager.gameRect.height -unit.Y;


                Ypos *= GameManager.screenHeightMultiplyFactor;

                Ypos -= ((GameManager.gameRect.height * GameManager.screenHeightMultiplyFactor) / 2);
				
				// After the first frame each axis moves halfway to its target per frame, e.g. from
				// 0 toward 100: 50, 75, 87.5.
				if (bFirstRun)
				{
					bFirstRun = false;
					vPos.x = Xpos;
					vPos.y = Ypos;	
				}
				else
				{
					vPos.x = Xpos*0.5f + vPos.x*0.5f;
					vPos.y = Ypos*0.5f + vPos.y*0.5f;
				}
				transform.position = vPos;

				// While exp is above 1 the unit is scaled to zero and a bang effect takes its
				// place, offset by half the unit's extents and given a random roll once, then
				// rescaled every frame to three times unit.maxX.
				if (unit.exp>1)
				{
                    if (gameObjectExp == null )
                    {
                        gameObject.transform.localScale = Vector3.zero;

						vPos.x = (vPos.x + ((unit.maxX - unit.minX) / 2f));
						vPos.y = (vPos.y + ((unit.maxY - unit.minY) / 2f));

						if (bangPool.Count>0)
						{
							gameObjectExp = bangPool[0];
							bangPool.RemoveAt(0);
							gameObjectExp.transform.position = vPos;
							gameObjectExp.active = true;
						}
						else
						{
							gameObjectExp = (GameObject)Instantiate(MyGlobal.s.fx_bang, vPos, Quaternion.identity);
						}
						gameObjectExp.transform.Rotate(Vector3.forward,Random.Range(0, 360));
					}
					gameObjectExp.transform.localScale = new Vector3(unit.maxX*3, unit.maxX*3, unit.maxX*3);
				}
				else
				{
					// Spin is converted to degrees and mirrored by the flip flag; a NaN angle
					// leaves the previous rotation in place.
					vRot.z = MathUtil.toDegree(unit.spin_Arc) * (unit.hFlip?1:-1);
					if (!float.IsNaN(vRot.z))
					{
						transform.rotation = Quaternion.Euler(vRot);
					}


					if (unit.bColliderTarget)
					{
						if (unit.blink>1)
						{
	                        gameObject.GetComponent<Renderer>().material.SetColor ("_Color", _colorCollision);
						}
						else
						{
	                        gameObject.GetComponent<Renderer>().material.SetColor ("_Color", Color.white);
						}
					}
					transform.localScale = vScale*unit.size*(bBlink?0:1);
				}
			}
		}
	}
}





/// <summary>
/// Pooled flash light: newExplode places it with a range and colour, and FixedUpdate switches it
/// off and returns it to lightPool after 15 fixed steps.
/// </summary>
public class ExplodeLight : MonoBehaviour
{
    private float scale;
    private int count;
    private Color color;

    public static Vector<GameObject> lightPool = new Vector<GameObject>();

    public static void newExplode(Vector3 pos, float scale, Color color)
    {
        GameObject lightGo;
        if (lightPool.Count>0)
        {
            lightGo = lightPool[0];
            lightPool.RemoveAt(0);
            lightGo.transform.position = pos;
        }
        else
        {
            lightGo = (GameObject)Instantiate(MyGlobal.s.light,pos, Quaternion.identity);
        }

        ExplodeLight sc = lightGo.GetComponent<ExplodeLight>();
        sc.count = 15;
        sc.scale = scale;
        sc.color = color;
        sc.Start();	// a light from the pool gets no second Start
        lightGo.active = true;
    }

	// Use this for initialization
	private void Start () {

        // The range comes from the scale passed to newExplode.
        this.light.range = scale;
        this.light.color = color;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    void FixedUpdate()
    {

        // E.g. count 15 reaches 0 on the 15th FixedUpdate; deactivating the object stops further
        // calls until it is reused.
        count--;

		if (count<=0)
		{
			gameObject.active = false;
			lightPool.Add(gameObject);
		}
    }
}



/// <summary>
/// Splits a simple polygon into triangles by ear clipping, using only the x and y of each point.
/// </summary>
public class Triangulate
{
	public const float EPSILON=0.0000000001f;
 
	//Triangulate a contour/polygon, places results in a list
	//as series of triangles.
	public static bool Process(Vector3[] contour,List<Vector3> result)
	{
	  /* allocate and initialize list of Vertices in polygon */

	  int n=contour.Length;
	  // Fewer than 3 points give false and no triangles. On success result gains n - 2 triangles
	  // of 3 points each, e.g. a square yields 6 points.
	  if ( n < 3 ) 
			return false;

	  // V holds the indices of the remaining polygon in counter-clockwise order; a clockwise
	  // input, which has negative area, is read in reverse.
	  int[] V = new int[n];

	  /* we want a counter-clockwise polygon in V */

	  if (0.0f < Area(contour))
		for (int v=0; v<n; v++) V[v] = v;
	  else
		for(int v=0; v<n; v++) V[v] = (n-1)-v;

	  // count allows 2*nv attempts without finding an ear; when it runs out the method returns
	  // false, and triangles already added stay in result.
	  int nv = n;

	  /*  remove nv-2 Vertices, creating 1 triangle every time */
	  int count = 2 * nv;   /* error detection */

	  int m = 0;


	  // v2 carries the walk around the polygon from one attempt to the next, so successive tries
	  // test successive corners.
	  int v2 = nv-1;
	  while(nv>2)
	  {
			/* if we loop, it is probably a non-simple polygon */
		if (0 >= (count--))
		{
		  //** Triangulate: ERROR - probable bad polygon!
		  return false;
		}



		/* three consecutive vertices in current polygon, <u,v,w> */

		int u = v2;
		if (nv <= u)
		{
			u = 0;
		}
		int v = u+1;
		if (nv <= v)
		{
			v = 0;
		}
		v2 = v;
		int w = v+1;
		if (nv <= w)
		{
			w = 0;
		}
		
		// When u, v, w form an ear, the triangle is emitted and the middle vertex v is removed by
		// shifting the later indices down one place.
		if ( Snip(contour,u,v,w,nv,V) )
		{
		  int a,b,c,s,t;

		  /* true names of the vertices */

		  a = V[u]; b = V[v]; c = V[w];
		  result.Add(contour[a]);
		  result.Add(contour[b]);
		  result.Add(contour[c]);
					
		  m++;

		  
		  // Only the assignment is the loop body; nv is reduced once, after the shift.
		  for(s=v,t=v+1;t<nv;s++,t++)

			V[s] = V[t]; nv--;

		  /* resest error detection counter */
		  count = 2*nv;


		}}

		V = null;
	  return true;
	}

	/// <summary>
	/// Signed area from the shoelace sum over each edge p to q; it is positive for
	/// counter-clockwise points.
	/// </summary>
	private static float Area(Vector3[] contour)
	{
	  int n=contour.Length;

	  float A=0.0f;

	  int p = n-1;
	  int q = 0;
	  while(q < n)
	  {
			
		A += contour[p].x*contour[q].y - contour[q].x*contour[p].y;

		p = q++;
	  }
	  return A*0.5f;
	}


	/// <summary>
	/// True when P lies on the inner side of all three edges of the counter-clockwise triangle ABC,
	/// points on an edge included.
	/// </summary>
	private static bool InsideTriangle(float Ax, float Ay,
						  float Bx, float By,
						  float Cx, float Cy,
						  float Px, float Py)

	{
	  float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
	  float cCROSSap, bCROSScp, aCROSSbp;

	  ax = Cx - Bx;  ay = Cy - By;
	  bx = Ax - Cx;  by = Ay - Cy;
	  cx = Bx - Ax;  cy = By - Ay;
	  apx= Px - Ax;  apy= Py - Ay;
	  bpx= Px - Bx;  bpy= Py - By;
	  cpx= Px - Cx;  cpy= Py - Cy;

	  aCROSSbp = ax*bpy - ay*bpx;
	  cCROSSap = cx*apy - cy*apx;
	  bCROSScp = bx*cpy - by*cpx;

	  return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}

	/// <summary>
	/// An ear needs a left turn at B larger than EPSILON, which rejects clockwise and
	/// near-collinear corners, and no other remaining vertex inside or on the triangle.
	/// </summary>
	private static bool Snip(Vector3[] contour,int u,int v,int w,int n,int[] V)
	{
	  int p;
	  float Ax, Ay, Bx, By, Cx, Cy, Px, Py;

	  Ax = (contour[V[u]].x);
	  Ay = (contour[V[u]].y);

	  Bx = (contour[V[v]].x);
	  By = (contour[V[v]].y);

	  Cx = (contour[V[w]].x);
	  Cy = (contour[V[w]].y);

	  if ( EPSILON > (((Bx-Ax)*(Cy-Ay)) - ((By-Ay)*(Cx-Ax))) ) return false;

	  for (p=0;p<n;p++)
	  {
		if( (p == u) || (p == v) || (p == w) ) continue;
		Px = contour[V[p]].x;
		Py = contour[V[p]].y;
		if (InsideTriangle(Ax,Ay,Bx,By,Cx,Cy,Px,Py)) return false;
	  }

	  return true;
	}
}
