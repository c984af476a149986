/*
 * Finds extreme vertices of this object's mesh and logs them on the first Update. getBound returns
 * four points, with each slot updated as the vertices are scanned.
 */
using UnityEngine;

public class GlowMath : MonoBehaviour
{
	private const int VA = 4;
	
	Vector3[] test;
	
	
	public Vector3[] getGlowVer(Vector3[] v){
		Vector3[] res = new Vector3[v.Length + VA];
		return res;
	}
	
	public int[] getGlowTrg(Vector3[] v, int[] t){
		int[] res = new int[t.Length + 6 * VA];
		return res;
	}
	
	void Update ()	{
		if (test == null) {
			test = getBound( GetComponent<MeshFilter>().mesh.vertices );
			for ( int i = 0; i < test.Length; i++) {
				Debug.Log( test[i] );
			}
		}
	}
	
	protected Vector3[] getBound (Vector3[] v){
		Vector3[] res = new Vector3[VA];
		for (int i = 0; i < res.Length; i++) {
			// All slots start from the first vertex, so an empty vertex array throws here.
			res [i] = v[0];
		}
		// Slot 0 keeps the smallest x, with ties going to larger y. Slot 1 keeps the smallest y,
		// with ties to smaller x. Slot 2 keeps the largest y, with ties to larger x. Slot 3 keeps
		// the largest x, with ties to smaller y.
		for (int i = 0; i < v.Length; i++) {
			int j = 0;
			if (v[i].x < res[j].x){
				res[j] = v[i];
			}else if(v[i].x == res[j].x){
				if (v[i].y > res [j].y){
					res[j] = v[i];
				}
			}
			j = 1;
			if (v[i].y < res[j].y){
				res[j] = v[i];
			}else if (v[i].y == res[j].y) {
				if (v[i].x < res [j].x) {
					res [j] = v[i];
				}
			}
			j = 2;
			if (v[i].y > res[j].y){
				res[j] = v[i];
			}else if (v[i].y == res[j].y) {
				if (v[i].x > res [j].x) {
					res [j] = v[i];
				}
			}
			j = 3;
			if (v[i].x > res[j].x){
				res[j] = v[i];
			}else if (v[i].x == res[j].x) {
				if (v[i].y < res [j].y) {
					res [j] = v[i];
				}
			}
			
		}
		return res;
	}
}
