/*
 * Hides the chain with a transparent white colour while it is above its grandparent, and shows it
 * opaque otherwise.
 */
using UnityEngine;

public class Chain : MonoBehaviour {
	
	private void Update () {
		if(transform.position.y > transform.parent.parent.position.y)
		{
			if(renderer.material.color.a > 0.0f)
				renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		else
		{
			if(renderer.material.color.a < 1.0f)
				renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
}
