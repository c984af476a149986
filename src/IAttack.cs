/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class IAttack : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
