/*
 * At Start, writes the DataManager's garlic count, with no total, into this TextMesh.
 */
using UnityEngine;

public class GarlicInfo : MonoBehaviour
{
    void Start()
    {
        transform.GetComponent<TextMesh>().text=GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>().garlicCount().ToString();
    }

}
