/*
 * Base for chapter-select buttons. Like EchoButton, it arms on trigger enter with a click sound
 * and runs buttonFunction on left mouse release, but it swaps no textures. sendToLevels opens a
 * chapter's level grid: it records the chapter, moves the camera to the levels board, rebuilds the
 * tiles and sets the board background.
 */
using UnityEngine;

public class EchoChapButton : MonoBehaviour
{
    float SFX_volume;
    public bool isPressed = false;

    // Use this for initialization
    public void Awake()
    {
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

    public void sendToLevels(int nrchapter){

        // Must be stored before createLevels, because each LevelBox reads lastSelectedCh to
        // compute its global level index.
        GlobalVariables.lastSelectedCh = nrchapter;

        BackHelper.lasPosition = BackHelper.LastPosition.MAP;


        GameObject lb = GameObject.FindWithTag("levelsboard");
        GameObject mainCamera = GameObject.FindWithTag("MainCamera");
        mainCamera.transform.position = new Vector3(lb.transform.position.x, lb.transform.position.y, GamePreferences.CAMERA_Z_NORMAL_POSITION);
        
      
        GameObject levelsmanag = GameObject.FindWithTag("levelsmanager");
        // createLevels first clears the previous chapter's tiles, then builds this chapter's grid.
        levelsmanag.GetComponent<LevelsManager>().createLevels(nrchapter);
        lb.GetComponent<LevelsBoard>().setLevelsBackground(nrchapter);

    }

    void OnTriggerEnter(Collider col)
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play(0, SFX_volume);

        isPressed = true;
    }

    void OnTriggerExit(Collider col)
    {
        isPressed = false;
    }

    public virtual void buttonFunction()
    {
    }



}
