/*
 * At Start, shows the DataManager's availableCheck count as the text of this object's TextMesh.
 */
using UnityEngine;

public class CheckInfo : MonoBehaviour{

	// Use this for initialization
	void Start () {
        transform.GetComponent<TextMesh>().text = GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>().availableCheck().ToString();
	}
    
}
