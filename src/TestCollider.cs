/*
 * Logs the name and layer number of each collider that starts a trigger or collision contact with
 * this object.
 */
using UnityEngine;

public class TestCollider : MonoBehaviour {

    public void OnTriggerEnter ( Collider other  )
    {
        Debug.Log("Detected trigger with: " + other.name + " on layer: " + other.gameObject.layer);
    }

    public void OnCollisionEnter ( Collision colinfo )
    {
        Debug.Log("Detected collision with: " + colinfo.gameObject.name + " on layer: " + colinfo.gameObject.layer);
    }

}
