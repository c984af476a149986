/*
 * Builds a flat quad mesh over the strip between the collider's edge and a target x, shows it on
 * the MeshFilter, then sweeps the rigidbody toward that target. Only when the sweep reports no hit
 * is the stored mesh put back and the body moved there.
 */
using UnityEngine;

public class MeshTest : MonoBehaviour {
	void Start () {
		Vector3 intendedPos = new Vector3(-3f, 0f, 0f);
		Mesh tempMesh = generateColliderMesh(intendedPos);
		Mesh storedMesh = GetComponent<MeshFilter>().mesh;
		GetComponent<MeshFilter>().mesh = tempMesh;

		RaycastHit hit;
		// The direction is the vector from the current position to the target, and the length is
		// the full distance, so anything in the path stops the move.
		if (!rigidbody.SweepTest(intendedPos - transform.position, out hit, Vector3.Distance(intendedPos, transform.position)))
		{
			GetComponent<MeshFilter>().mesh = storedMesh;
			rigidbody.MovePosition(intendedPos);
		}
	}
	
	void Update () {
	
	}

	protected Mesh generateColliderMesh(Vector3 targetPos)
	{
		Vector3 boundsCenter = collider.bounds.center;
		Vector3 boundsSize = collider.bounds.size;

		float xMin = 0f;
		float xMax = 0f;
		float yTop = 0f;
		float yBottom = 0f;

		yTop = boundsCenter.y + boundsSize.y/2;
		yBottom = boundsCenter.y - boundsSize.y/2;

		// Example: a collider centred at x=0 and 1 wide with a target at x=-3 gives xMin=-3 and
		// xMax just left of -0.5. An equal x leaves a zero-width quad at 0.
		if (targetPos.x < boundsCenter.x)
		{
			// left (direction of movement)
			xMax = boundsCenter.x - boundsSize.x/2 - float.Epsilon;
			xMin = targetPos.x;
		}
		else if (targetPos.x > boundsCenter.x)
		{
			// right (direction of movement)
			xMin = boundsCenter.x + boundsSize.x/2 + float.Epsilon;
			xMax = targetPos.x;
		}
		else
		{
			// xMin and xMax stay 0
		}

		Vector3[] vertices = new Vector3[] {
			new Vector3(xMin, yTop),
			new Vector3(xMax, yTop),
			new Vector3(xMax, yBottom),
			new Vector3(xMin, yBottom),
		};

		Vector3[] normals = new Vector3[] {
			new Vector3(0f, 0f, -1f),
			new Vector3(0f, 0f, -1f),
			new Vector3(0f, 0f, -1f),
			new Vector3(0f, 0f, -1f)
		};

		Vector2[] uv = new Vector2[] {
			new Vector2(xMin, yTop),
			new Vector2(xMax, yTop),
			new Vector2(xMax, yBottom),
			new Vector2(xMin, yBottom)
		};

		int[] triangles = new int[] {
			0, 2, 3,
			0, 1, 2
		};

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();


		return mesh;
	}
}
