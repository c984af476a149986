/*
 * Builds and clears the 5 by 4 grid of LevelBox tiles. Start sizes the tile prefab from the
 * LevelsBoard, and createLevels relies on that. createLevels clears old tiles and places new ones
 * as children, choosing one of three horizontal layouts by screen aspect. Each tile gets its
 * number, 1 to 20, through Nr, which dresses it.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {
	
	public GameObject levelBox;

    Transform Board;
    float box;
    
    float xstart = -0.35f;
    float xstart_4_3 = -0.27f;
    float xstart_16_10 = -0.32f;
    float ystart = 0.35f;
    float xpause = 0.6f;
    float xpause_4_3 = 0.18f;
    float xpause_16_10 = 0.5f;
    float ypause = 0.2f;
    float boxDim = 0.2f;
    
    int lw = 5;
    int lh = 4;
	// Use this for initialization
	void Start ()
	{
        Board = GameObject.Find("LevelsBoard").transform;

        // The tile side becomes 0.2 of the board's y scale. The prefab itself is rescaled, so
        // every later instance inherits that size.
        boxDim = Board.localScale.y*boxDim;

        levelBox.transform.localScale = new Vector3(boxDim, boxDim, 1);
        
	}

    public void createLevels(int nrchapter)
    {
        deleteLevels();
        // The x of column c is board x + board scale x × start + c × (tile width + gap). Rows step
        // downward from ys in the same way.
        float xs = Board.position.x + Board.localScale.x*xstart;
        float xp = levelBox.transform.lossyScale.x + xpause;

        float xs_4_3 = Board.position.x + Board.localScale.x*xstart_4_3;
        float xp_4_3 = levelBox.transform.lossyScale.x + xpause_4_3;

        float xs_16_10 = Board.position.x + Board.localScale.x*xstart_16_10;
        float xp_16_10 = levelBox.transform.lossyScale.x + xpause_16_10;

        float ys = Board.position.y + Board.localScale.y*ystart;
        float yp = levelBox.transform.lossyScale.y + ypause;
        

        
         for (int y = 0; y < lh; y++)
         {
             for (int x = 0; x < lw; x++)
             {
				int nr = y * lw + x + 1;


                // Aspect picks the layout: 1024x768 (1.33) uses the 4_3 values, 1280x800 (1.6) the
                // 16_10 values, and 1920x1080 (1.78) the default.
                if (Screen.width <= Screen.height * 1.55f)
                {
                    GameObject go = Instantiate(levelBox, new Vector3(xs_4_3 + x * xp_4_3, ys - y * yp, 0), Quaternion.identity) as GameObject;
                    go.transform.parent = transform;
                    go.GetComponent<LevelBox>().Nr = nr;
                }
                else if (Screen.width <= Screen.height * 1.7f)
                {

                    GameObject go = Instantiate(levelBox, new Vector3(xs_16_10 + x * xp_16_10, ys - y * yp, 0), Quaternion.identity) as GameObject;
                    go.transform.parent = transform;
                    go.GetComponent<LevelBox>().Nr = nr;
                }
                else
                {
                    GameObject go = Instantiate(levelBox, new Vector3(xs + x * xp, ys - y * yp, 0), Quaternion.identity) as GameObject;
                    go.transform.parent = transform;
                    go.GetComponent<LevelBox>().Nr = nr;
                   
                }

             }
         }
    }

    public void deleteLevels()
    {
        
        foreach (Transform child in transform)
        {
            // Destroy takes effect at the end of the frame, so old tiles stay in the hierarchy
            // alongside newly spawned ones until then.
            Destroy(child.gameObject);

        }
    }
}
