using UnityEngine;

public class TestCollider : MonoBehaviour {

    public void OnTriggerEnter ( Collider other  )
    {
        Debug.Log("Detected trigger with: " + other.name + " on layer: " + other.gameObject.layer);
    }

    /// <summary>
    /// Unity calls OnCollisionEnter, not this name, so this method is not invoked as a collision
    /// callback.
    /// </summary>
    public void OnColliderEnter ( Collision colinfo )
    {
        Debug.Log("Detected collision with: " + colinfo.gameObject.name + " on layer: " + colinfo.gameObject.layer);
    }

}
