/*
 * One tile in the level grid. Setting Nr maps the tile to a global level index, nr plus the
 * selected chapter's offset, and dresses it from DataManager. An available level gets its number
 * in the child text and stacked garlic planes; a locked level gets a lock plane. Trigger enter and
 * exit swap textures and arm the tile. A mouse release while armed loads that level asynchronously
 * and tears down the grid.
 */
using UnityEngine;

public class LevelBox : MonoBehaviour {

    
    
    const float P_SPACE = 0.01f;
    public Texture basicTex;
    public Texture pressedTex;
    public Texture[] passedTex;
    public Texture lockTex;
    public Transform usedCheck;
    float SFX_volume;
    public Transform plane;
    int plvl;
	int nr = 0;

    bool isPressed = false;

    DataManager dm;

    public int Nr
    {
        get { return nr; }
        set
        {
            //generowanie poziomu
            plvl = DataConst.CHAPTERS_SIZE * GlobalVariables.lastSelectedCh; 
            nr = value;

			// Nr can be set before Start runs, since it happens right after Instantiate, so dm is
			// looked up here if it is still missing and the planes take the tile's scale here.
			if( dm == null)
				dm = GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>();
			plane.localScale = transform.localScale;

            // A zero checkpoint value hides the usedCheck marker and all of its children.
            if (dm.getCheckpoint(nr+plvl) == 0)
                usedCheck.gameObject.SetActiveRecursively(false);
            if (dm.isLevelAval(nr+plvl))
            {
				foreach (Transform child in transform) {
					if (child.GetComponent<TextMesh>() != null) {
						child.GetComponent<TextMesh> ().text = nr.ToString ();
					}

				}
				int nrgar = dm.loadGarlic(nr+plvl);
				// With nrgar 3, the tile gets passedTex[0] at a P_SPACE gap and passedTex[2] at a
				// 0.02 gap. passedTex therefore needs an entry for the highest garlic count.
				if(nrgar > 0){
					// Placed at the tile's lower-z face minus a small gap, and parented to the
					// tile so it is destroyed with it.
					Transform garlic = Instantiate(plane, new Vector3(transform.position.x , transform.position.y , transform.position.z-transform.localScale.z*.5f-P_SPACE), Quaternion.identity) as Transform;
					garlic.renderer.material.mainTexture = passedTex[0];
					garlic.parent = transform;
					
					if(nrgar > 1){
						Transform garlic2 = Instantiate(plane, new Vector3(transform.position.x , transform.position.y , transform.position.z-transform.localScale.z*.5f-0.02f), Quaternion.identity) as Transform;
						garlic2.renderer.material.mainTexture = passedTex[nrgar-1];
						garlic2.parent = transform;	
					}
				}
				
			}else{
				Transform l = Instantiate(plane, new Vector3(transform.position.x , transform.position.y , transform.position.z-transform.localScale.z*.5f-P_SPACE), Quaternion.identity) as Transform;
				l.renderer.material.mainTexture = lockTex;
				l.parent = transform;
			}

        }
    }

	// Use this for initialization
	void Start () {
        plane.localScale = transform.localScale;

        dm = GameObject.FindGameObjectWithTag("dataManager").GetComponent<DataManager>();
        renderer.material.SetTexture("_MainTex", basicTex);

        if (!PlayerPrefs.HasKey("SFX_VOL"))
        {

            SFX_volume = .5f;

        }
        else
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
	
	}


    // Update is called once per frame
    public void Update()
    {
        if (Input.GetMouseButtonUp(0) && isPressed)
        {
                buttonFunction();
        }

    }

     void OnTriggerEnter(Collider col)
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play(0, SFX_volume);

        renderer.material.SetTexture("_MainTex", pressedTex);

        isPressed = true;
    }

    void OnCollisionEnter(Collision collision) {
        Debug.Log("collision");
    }

     void OnTriggerExit(Collider col)
    {
        renderer.material.SetTexture("_MainTex", basicTex);

        isPressed = false;
    }

    public void buttonFunction()
    {
        // plvl was fixed when Nr was set, so the chapter selected then decides which level is
        // checked and loaded.
        if (dm.isLevelAval(Nr + plvl))
        {
            BackHelper.lasPosition = BackHelper.LastPosition.LEVELSELECT;
			
			Resources.UnloadUnusedAssets();
            Camera.main.transform.Find("LoadingScreen").gameObject.SetActiveRecursively(true);
            Camera.main.GetComponent<MainMenuGUI>().enabled = false;
            // Loads by build index, so the scene order in the build must match this level
            // numbering.
            Application.LoadLevelAsync((Nr + plvl));
            // The grid is destroyed and the board hidden while the load runs; the loading screen
            // enabled above stays visible.
            transform.parent.GetComponent<LevelsManager>().deleteLevels();
            GameObject.FindGameObjectWithTag("levelsboard").gameObject.SetActiveRecursively(false);
        }
    }
}
