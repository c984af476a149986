using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]

public class LightRay : MonoBehaviour
{
	/// <summary>
	/// MAX_LT is the full life of a ray in seconds, and IMT is the fade time at each end of that
	/// life.
	/// </summary>
	private const float MAX_LT = 3.0f;
	//MY fantastic time TO SHINE
	private const float IMT = 0.5f;
	private float lifetime;
	private Mesh mesh;
	public Color transp;
	public Color shine;

	void Start()
	{
	}

	void Update()
	{
		setRayCol();
	}

	//Lets Shine!
	public void addRay(Vector3 p, float w, float lr, float gy, Shader sh)
	{
		GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Rayek";
        renderer.material.shader = sh;
		transform.position = new Vector3 (p.x, p.y, 1.1f);
		// lr scales the full life, so an lr of 0.5 gives 1.5 seconds; this class never counts
		// lifetime down.
		lifetime = MAX_LT * lr;

		// Here we create the actual verticies for the mesh.  Combined with the triangles below they create the shape.
		Vector3[] hatVerticies = new Vector3[4];

		hatVerticies[0] = Vector3.zero;
		hatVerticies[1] = new Vector3 (w , 0, 0);
		// The bottom edge shifts sideways by gy times the sun direction, so the beam slants with
		// the sun and keeps its width w.
		hatVerticies[2] = new Vector3 (gy * SunSource.getCurrentDir(), -gy, 0);
		hatVerticies[3] = new Vector3 (gy * SunSource.getCurrentDir() + w, -gy, 0);

		// Create our triangle map.  We have replaced our square with 2 triangles so we now have 6 elements.

		int[] hatTriangles =
		{
			1, 2, 0,
			1, 3, 2
		};

		transp = new Color(1,1,1,0);
		shine = new Color(1,0.98f,0.8f,0.7f);

		// Set our mesh data
		mesh.vertices = hatVerticies;
		mesh.triangles = hatTriangles;

		setRayCol();
	}
	
	public void setRayCol()
	{
		Color shyn;
		// Alpha ramps over IMT at both ends, so a lifetime of 0.25 with shine.a at 0.7 gives an
		// alpha of 0.35.
		if(lifetime < IMT)
		{
			shyn = new Color(shine.r, shine.g, shine.b, lifetime * (shine.a/IMT));
		}
		else if( lifetime > MAX_LT - IMT)
		{
			shyn = new Color(shine.r, shine.g, shine.b, (MAX_LT - lifetime) * (shine.a/IMT));
		}
		else
		{
			shyn = shine;
		}
		
		// The top vertices are transparent and the bottom ones are lit, so the beam fades toward
		// its origin.
		Color[] cols = {transp, transp, shyn, shyn};
		
		mesh.colors = cols;
	}
}
