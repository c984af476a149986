/*
 * Holds the linked portal's StairsTrigger transform, which PortalManager sets when pairing and
 * clears when unpairing.
 */
using UnityEngine;

public class StairsTrigger : MonoBehaviour {

    public Transform partner;
}
