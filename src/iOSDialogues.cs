/*
 * Adjusts a dialogue scene once at start for the screen's aspect ratio by shifting the object
 * named ribbon right and resizing the three character objects. Up to 1.4 width-to-height, the
 * ribbon moves 0.5 and the characters get scale 1 and drop 0.05. Up to 1.55, the ribbon moves 0.3
 * and the characters get scale 1.1. Up to 1.7, only the ribbon moves, by 0.2. Wider screens are
 * unchanged.
 */
using UnityEngine;

public class iOSDialogues : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A 4:3 screen (about 1.33) takes this branch, 3:2 (1.5) takes the second, 16:10 (1.6) the
		// third, and 16:9 (about 1.78) matches none.
		if (Screen.width <= Screen.height*1.4f){
			GameObject Ribbon = GameObject.Find ("ribbon");
			GameObject CharacterC = GameObject.Find ("CenterCharacter");
			GameObject CharacterL = GameObject.Find ("LeftCharacter");
			GameObject CharacterR = GameObject.Find ("RightCharacter");
			Ribbon.transform.position = new Vector3 (Ribbon.transform.position.x + 0.5f, Ribbon.transform.position.y, Ribbon.transform.position.z);			
			CharacterC.transform.localScale = new Vector3 (1f, 1f, 1f);
			CharacterL.transform.localScale = new Vector3 (1f, 1f, 1f);
			CharacterR.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			Vector3 posCC = CharacterC.transform.position;
			Vector3 posCL = CharacterL.transform.position;
			Vector3 posCR = CharacterR.transform.position;
			
			posCC.y = CharacterC.transform.position.y - 0.05f;
			posCL.y = CharacterL.transform.position.y - 0.05f;
			posCR.y = CharacterR.transform.position.y - 0.05f;
			CharacterC.transform.position = posCC;
			CharacterL.transform.position = posCL;
			CharacterR.transform.position = posCR;
		}else if (Screen.width <= Screen.height * 1.55f){	
			GameObject Ribbon = GameObject.Find ("ribbon");
			GameObject CharacterC = GameObject.Find ("CenterCharacter");
			GameObject CharacterL = GameObject.Find ("LeftCharacter");
			GameObject CharacterR = GameObject.Find ("RightCharacter");
			Ribbon.transform.position = new Vector3 (Ribbon.transform.position.x + 0.3f, Ribbon.transform.position.y, Ribbon.transform.position.z);			
			CharacterC.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			CharacterL.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			CharacterR.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
		}else if (Screen.width <= Screen.height * 1.7f){
			GameObject Ribbon = GameObject.Find ("ribbon");
			Ribbon.transform.position = new Vector3 (Ribbon.transform.position.x + 0.2f, Ribbon.transform.position.y, Ribbon.transform.position.z);			
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
