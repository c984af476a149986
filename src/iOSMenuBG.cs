/*
 * At start, sets the texture of five named menu boards to tex on screens no wider than 3:2.
 */
using UnityEngine;

public class iOSMenuBG : MonoBehaviour {

    public Texture tex;
	// Use this for initialization
	void Start () {
        // Width over height at most 1.5: a 1024×768 screen (1.33) gets tex, and a 1920×1080 screen
        // (1.78) keeps its own texture.
        if (Screen.width <= Screen.height * 1.5f)
        {
            GameObject titleBoard = GameObject.Find("TitleBoard 1");
            GameObject settingsBoard = GameObject.Find("SettingsBoard");
            GameObject creditBoard = GameObject.Find("CreditBoard");
            GameObject pcTitleBoard = GameObject.Find("PC TitleBoard");
            GameObject pcSettingsBoard = GameObject.Find("PCSettingsBoard");
          
            titleBoard.renderer.material.mainTexture = tex;
            settingsBoard.renderer.material.mainTexture = tex;
            creditBoard.renderer.material.mainTexture = tex;
            pcTitleBoard.renderer.material.mainTexture = tex;
            pcSettingsBoard.renderer.material.mainTexture = tex;
        }

	}

    void Update()
    {

    }

}
