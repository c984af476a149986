/*
 * Shows the DataManager garlic count over a per-chapter total: 30 for chapter 2, 90 for chapter 3
 * and 160 for chapter 5. Any other chapter leaves the TextMesh text unchanged.
 */
using UnityEngine;

public class GarlicCount : MonoBehaviour
{
    public int chapter;
	// Use this for initialization
	void Start ()
	{
        if(chapter == 2)
            transform.GetComponent<TextMesh>().text=GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>().garlicCount().ToString()+"/30";
        if(chapter == 3)
            transform.GetComponent<TextMesh>().text=GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>().garlicCount().ToString()+"/90";
        if (chapter == 5)
            transform.GetComponent<TextMesh>().text=GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>().garlicCount().ToString()+"/160";
	}
	
}
