/*
 * Sets the board texture to tex[nrChapter], so tex needs an entry for each chapter index used.
 */
using UnityEngine;

public class LevelsBoard : MonoBehaviour {

    
	public Texture[] tex;
    int currentChapter;

    public void setLevelsBackground(int nrChapter){
        renderer.material.SetTexture("_MainTex", tex[nrChapter]);
    }
}
