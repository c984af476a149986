/*
 * Keeps up to ten colliders that are inside its trigger in a fixed array of slots, and answers
 * whether a point falls within any of them.
 */
using UnityEngine;

/// <summary>
/// This class detects BoudingBoxes above window. 
/// If any Rect is above window, it makes shadow.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class WindowTrig : MonoBehaviour
{
    protected Collider[] colliders;
    protected int maxCol = 10;

    void Start()
    {
        // A null entry marks a free slot.
        colliders = new Collider[maxCol];
        for (int i = 0; i < maxCol; i++)
        {
            colliders[i] = null;
        }
       
    }

    void OnTriggerEnter(Collider other)
    {
        // Takes the first free slot; when all ten are in use, the collider that enters is not
        // recorded.
        for (int i = 0; i < maxCol; i++)
        {
            if (colliders[i] == null) {
                colliders[i] = other;
                break;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        for (int i = 0; i < maxCol; i++)
        {
            // Frees only the first slot that holds this collider.
            if (colliders[i] == other)
            {
                colliders[i] = null;
                break;
            }
        }
    }

    /// <summary>
    /// Tests the point against each tracked collider's world-space bounding box. A point inside the
    /// box but outside a non-box shape therefore still counts, and LightGen counts it as shadowed.
    /// </summary>
    public virtual bool pointInBound(Vector3 v) {
        for (int i = 0; i < maxCol; i++)
        {
            if (colliders[i] != null)
            {
                if(colliders[i].bounds.Contains(v))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true if there is no shadow.
    /// </summary>
    public bool isEmpty()
    {
        bool isEmpty = true;
        foreach (Collider c in colliders)
        {
            if (c != null)
                isEmpty = false;
        }
        return isEmpty;
        
    }

}
