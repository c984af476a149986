/*
 * Lays a grid of sample points over the parent window's collider and, while visible, tests them
 * every few physics steps against the colliders WindowTrig tracks. Awake finds the ground below
 * the window with a downward raycast and makes sure the parent has a WindowTrig. Start sizes the
 * grid by system memory, places the points, and adds a trigger box along the ground. Each setLight
 * pass stores the covered fraction in shadowRatio, which LightIcon reads. It enables this object's
 * collider while any point is uncovered and may spawn a "Ray" child at an uncovered point.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class LightGen : MonoBehaviour
{

    private const float FREQ = 0.05f;
    private const int MAX_RAYS = 5;
    private const float BRW = 0.02f; //Buffer.Random Width
    private const float RRW = 0.06f; //Ray Random Width

    public Color lightColor;
    public Color shadowColor;
    public Color clearColor;

    private Color shineColor;

    private Transform ground;
    private float sunPos;
    private float gDetectDis = 10f;
    private WindowTrig windowtrig;
    private BoxCollider boxCollider;
    private Mesh mesh;
    private int mw;
    private int mh;
    private Vector3[] vertices;
    private Color[] colors;
    private float mzp;         // z position of mesh
    private float wh;          //height of window mesh
    private float ww;          //width of window mesh
    private float wx;          //x of window mesh
    private float wy;          //y of window mesh
    private float gy;          //y of ground
    private float gh;          //height of ground
    private float sw;          //total shadow width
    private float freqBuf;     //buffer for note frequency
    private float arpa;        //active rays position amount
    private bool  nRay;        //true if we can add ray
    [HideInInspector]public float shadowRatio;
    public bool isVisible = true;

    void Awake()
    {
        // initialize shine color
        shineColor = new Color(clearColor.r, clearColor.g, clearColor.b, clearColor.a * 0.5f);

        // Only the level-ground layer can be hit within 10 units. Start reads ground's collider,
        // so a ground surface must lie inside that range.
        int mask = 1 << LayerConts.LEVEL_GROUND;
        RaycastHit hit;
        Vector3 dir = Vector3.down;
	    if (Physics.Raycast(transform.parent.transform.position, dir, out hit, gDetectDis, mask))
	    {
            ground = hit.transform;
        }

        // Makes sure a WindowTrig exists before Start looks it up.
        if (!(transform.parent).GetComponent<WindowTrig>())
        {
            (transform.parent).gameObject.AddComponent<WindowTrig>();
        }
    }

    void Start()
    {
        // Grid size depends on system memory in MB: above 1200 gives 16x4, above 600 gives 10x3,
        // above 300 gives 4x2, and anything else 2x2. Each side is at least 2, so the spacing
        // divisions by (mw - 1) and (mh - 1) never divide by zero.
        if (SystemInfo.systemMemorySize > 1200)
        {
            mw = 16;
            mh = 4;
        }
        else if (SystemInfo.systemMemorySize <= 1200 && SystemInfo.systemMemorySize > 600)
        {
            mw = 10;
            mh = 3;
        }
        else if (SystemInfo.systemMemorySize <= 600 && SystemInfo.systemMemorySize > 300)
        {
            mw = 4;
            mh = 2;
        }
        else if (SystemInfo.systemMemorySize <= 300)
        {
            mw = 2;
            mh = 2;
        }

        Vector3 ts = transform.parent.transform.localScale;
        // Cancels the parent's scale, so a parent scale of 2 gives this object a scale of 0.5.
        transform.localScale = new Vector3(1f/ts.x, 1f/ts.y, 1f/ts.z);

        windowtrig = transform.parent.gameObject.GetComponent<WindowTrig>();

        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Lighter";
        vertices = new Vector3[mw * mh];
        colors = new Color[mw * mh];
        mzp = 1.0f; 

        wx = (transform.parent).collider.bounds.center.x;
        wy = (transform.parent).collider.bounds.center.y;
        ww = (transform.parent).collider.bounds.size.x;
        wh = (transform.parent).collider.bounds.size.y;
        gy = ground.collider.bounds.center.y;
        gh = ground.collider.bounds.size.y;

        // fill mesh with vertices
        for (int i = 0; i < mw; i++)
        {
            for (int j = 0; j < mh; j++)
            {
                // Points are stored column by column at index i*mh + j and run edge to edge across
                // the window's bounds. With ww = 3 and mw = 16, the columns sit 0.2 apart.
                vertices[i*mh + j] = new Vector3(wx - ww/2 + i * (ww / (mw - 1)), wy - wh / 2 + j * (wh / (mh - 1)), mzp);
                colors[i * mh + j] = lightColor;
            }
        }

        sunPos = SunSource.getCurrentDir();
        // The shadow width is the window width plus its height stretched by the sun slope. With
        // sunPos 0.4, ww 2 and wh 3, that gives 2 + 1.2 = 3.2.
        sw = ww + wh * Mathf.Abs(sunPos);
        // The strip begins at the window's left edge, shifted by the height of the window bottom
        // above the ground top times the slope. A negative slope also adds the window height's
        // projection, so wh 3 with sunPos -0.4 moves it 1.2 further left.
        float px = wx - ww / 2 + (wy - wh / 2 - (gy + gh / 2 )) * sunPos;
        if (sunPos < 0) px += wh*sunPos;
        transform.position = new Vector3(px, gy + gh/2, -2.1f);

        boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        boxCollider.size = new Vector3(sw, 0.3f, 1.0f);
        // In local units, the box runs from this object's position to the right over the full
        // shadow width, and 0.3 units down from the ground top.
        boxCollider.center = new Vector3(sw / 2, -0.15f, 0.0f);

        // Sets the starting visibility; OnBecameVisible and OnBecameInvisible keep it up to date
        // after this.
        isVisible = renderer.isVisible;

    }

    void OnBecameVisible()
    {
        isVisible = true;
    }

    void OnBecameInvisible()
    {
        isVisible = false;
    }

    void FixedUpdate()
    {
        // freqBuf grows by 0.02 on each physics step, and setLight runs once it passes 0.05. A
        // visible light therefore updates every third fixed step, while an invisible one keeps
        // building up and updates on its first visible step.
        freqBuf += BRW;
        if (isVisible && freqBuf>FREQ) {
            freqBuf = 0f;
            setLight();
        }
    }

    protected void setLight()
    {
        // Works out the same memory-based grid size as Start, which allocated the vertex arrays at
        // that size.
        if (SystemInfo.systemMemorySize > 1200)
        {
            mw = 16;
            mh = 4;
        }
        else if (SystemInfo.systemMemorySize <= 1200 && SystemInfo.systemMemorySize > 600)
        {
            mw = 10;
            mh = 3;
        }
        else if (SystemInfo.systemMemorySize <= 600 && SystemInfo.systemMemorySize > 300)
        {
            mw = 4;
            mh = 2;
        }
        else if (SystemInfo.systemMemorySize <= 300)
        {
            mw = 2;
            mh = 2;
        }

        bool noLight = false;
        int  rayFlag;
        if (nRay)
        {
            // Picks one candidate at random: rayFlag is floor(Random.value * arpa), where arpa is
            // the previous pass's candidate count. A ray spawns when this pass's running count
            // reaches that index, so if this pass has fewer candidates, none spawns. A value of -1
            // never matches.
            rayFlag = (int)(Random.value * arpa);
        }
        else
        { rayFlag = -1; }
        arpa = 0f;
        
        int  shadowed = 0;

        for (int i = 0; i < mw * mh; i++)
        {
            if (!windowtrig.pointInBound(vertices[i]))   //sprawdzanie czy punkt w polu okna
            {
                noLight = true;
                // A point counts as a ray candidate only if it lies more than 0.08 left of the
                // window's right edge and below its top edge.
                if (transform.parent.collider.bounds.center.x + transform.parent.collider.bounds.size.x * 0.5f - vertices[i].x > 0.08f)
                {
                    if (transform.parent.collider.bounds.center.y + transform.parent.collider.bounds.size.y * 0.5f > vertices[i].y)
                    {
                        ++arpa;
                        if (arpa - 1 == rayFlag && SystemInfo.systemMemorySize > 300)
                        {
                            // The ray width is 0.02 plus up to 0.06. The last argument is the ray
                            // count after adding, divided by five, e.g. 0.6 for the third ray.
                            addRay(vertices[i], Random.value * RRW + BRW, (getRaysAm()+1)/(float)MAX_RAYS);
                        }
                    }
                }
            }
            else
            {
                shadowed++;
            }
        }

        if (noLight)
        {
            // This object's collider stays enabled only while at least one grid point is
            // uncovered.
            if (collider.enabled == false)
                collider.enabled = true;
        }
        else
        {
            if (collider.enabled == true)
                collider.enabled = false;
        }

        // nRay decides whether the next pass draws a rayFlag.
        if ( getRaysAm() < MAX_RAYS )
        {
            nRay = true;                       //we can add more rays
        }
        else
        {
            nRay = false;
        }

        // The fraction of grid points that lie inside a tracked collider, from 0 to 1; for
        // example, 16 covered out of 64 gives 0.25.
        shadowRatio = (float)shadowed/((float)mh*mw);
    }

    public int getRaysAm()
    {
        int count = 0;
        // Counts by name, so every child of the parent named "Ray" is included, whatever created
        // it.
        foreach (Transform ch in transform.parent)
        {
            if(ch.name=="Ray")
                count++;
        }

        return count;
    }

    public void addRay(Vector3 p, float w, float lr)
    {
        GameObject myRay = new GameObject();
        myRay.transform.parent = transform.parent;
        myRay.name = "Ray";
        LightRay lightRay = myRay.AddComponent<LightRay>();
        // The height argument is the point's distance above the ground's top surface, and the ray
        // reuses this renderer's shader.
        lightRay.addRay(p, w, lr, p.y - (gy + gh / 2), renderer.material.shader);
    }
}
