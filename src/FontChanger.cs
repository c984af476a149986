/*
 * Localizes four dialog text meshes at scene start from a saved language choice. Awake runs first
 * and settles the language: it uses the stored PlayerPrefs value, or the system language name,
 * which it saves on first launch. Start then finds the four objects by name. For Japanese or
 * Russian it swaps font, material and size and nudges their heights. For Chinese it changes sizes
 * and the first object's height only. Any other language leaves the meshes unchanged.
 */
using UnityEngine;

public class FontChanger : MonoBehaviour {


	/// <summary>
	/// The TextMesh font and the MeshRenderer material are set together in each branch, so each
	/// Font needs its matching Material assigned in the Inspector.
	/// </summary>
	public Font FontRU;
	public Material FontMatRU;

	public Font FontJP;
	public Material FontMatJP;

	/// <summary>
	/// Holds either the stored preference or a SystemLanguage name such as "Japanese", compared by
	/// exact, case-sensitive string in Start.
	/// </summary>
	string language;

	Vector3 textVector;
	void Awake()
	{
		// GetString returns an empty string when the key is absent, so the check below detects a
		// first launch.
		language = PlayerPrefs.GetString("language");
		if(language == "")
		{
			// Enum names such as "Russian" match the literals tested in Start; saving it means
			// later loads take the stored value instead.
			language = Application.systemLanguage.ToString();
			PlayerPrefs.SetString("language",language);
		}
	}
	// Use this for initialization
	void Start () {
		// Find returns null for a missing name, and the language branches dereference all four
		// without a check, so each object must exist in the scene.
		GameObject DialogText1 = GameObject.Find ("DialogText");
		GameObject DialogText2 = GameObject.Find ("DialogText1");
		GameObject DialogText3 = GameObject.Find ("DialogText2");
		GameObject DialogText4 = GameObject.Find ("DialogText3");
		if(language == "Japanese")
		{

			DialogText1.GetComponent<TextMesh>().font = FontJP;
			DialogText1.GetComponent<TextMesh>().fontSize = 64;
			// Offsets are added to the current scene position: the first text moves down 0.05, and
			// the others move up 0.01 for Japanese or down 0.01 for Russian.
			DialogText1.transform.position = new Vector3(DialogText1.transform.position.x, DialogText1.transform.position.y - 0.05f, DialogText1.transform.position.z);
			DialogText1.GetComponent<MeshRenderer>().material = FontMatJP;

			DialogText2.GetComponent<TextMesh>().font = FontJP;
			DialogText2.GetComponent<TextMesh>().fontSize = 56;
			DialogText2.GetComponent<MeshRenderer>().material = FontMatJP;
			DialogText2.transform.position = new Vector3(DialogText2.transform.position.x, DialogText2.transform.position.y + 0.01f, DialogText2.transform.position.z);

			DialogText3.GetComponent<TextMesh>().font = FontJP;
			DialogText3.GetComponent<TextMesh>().fontSize = 56;
			DialogText3.GetComponent<MeshRenderer>().material = FontMatJP;
			DialogText3.transform.position = new Vector3(DialogText3.transform.position.x, DialogText3.transform.position.y + 0.01f, DialogText3.transform.position.z);

			DialogText4.GetComponent<TextMesh>().font = FontJP;
			DialogText4.GetComponent<TextMesh>().fontSize = 56;
			DialogText4.GetComponent<MeshRenderer>().material = FontMatJP;
			DialogText4.transform.position = new Vector3(DialogText4.transform.position.x, DialogText4.transform.position.y + 0.01f, DialogText4.transform.position.z);

		}else if(language == "Russian")
		{

			DialogText1.GetComponent<TextMesh>().font = FontRU;
			DialogText1.GetComponent<TextMesh>().fontSize = 72;

			DialogText1.GetComponent<MeshRenderer>().material = FontMatRU;


			DialogText2.GetComponent<TextMesh>().font = FontRU;
			DialogText2.GetComponent<TextMesh>().fontSize = 56;
			DialogText2.GetComponent<MeshRenderer>().material = FontMatRU;
			DialogText2.transform.position = new Vector3(DialogText2.transform.position.x, DialogText2.transform.position.y - 0.01f, DialogText2.transform.position.z);

			DialogText3.GetComponent<TextMesh>().font = FontRU;
			DialogText3.GetComponent<TextMesh>().fontSize = 56;
			DialogText3.GetComponent<MeshRenderer>().material = FontMatRU;
			DialogText3.transform.position = new Vector3(DialogText3.transform.position.x, DialogText3.transform.position.y - 0.01f, DialogText3.transform.position.z);


			DialogText4.GetComponent<TextMesh>().font = FontRU;
			DialogText4.GetComponent<TextMesh>().fontSize = 56;
			DialogText4.GetComponent<MeshRenderer>().material = FontMatRU;
			DialogText4.transform.position = new Vector3(DialogText4.transform.position.x, DialogText4.transform.position.y - 0.01f, DialogText4.transform.position.z);

		}else if(language == "Chinese")
		{

			// The font and material stay as set in the scene; only sizes and the first text's 0.05
			// drop change.
			DialogText1.GetComponent<TextMesh>().fontSize = 64;
			DialogText1.transform.position = new Vector3(DialogText1.transform.position.x, DialogText1.transform.position.y - 0.05f, DialogText1.transform.position.z);


			DialogText2.GetComponent<TextMesh>().fontSize = 56;

			DialogText3.GetComponent<TextMesh>().fontSize = 56;

			DialogText4.GetComponent<TextMesh>().fontSize = 56;
		
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
