/*
 * Turns a trap off when an object tagged "enemy" or "Player" enters its trigger: it plays the
 * parent's "particle" children, swaps the parent's texture, moves the trigger to z 10 and plays a
 * sound. On a checkpoint it comes back 0.1 seconds later, unless it fired while the level status
 * was START. It unsubscribes from level events at finish.
 */
using UnityEngine;
using System.Collections;

public class LightTrap : MonoBehaviour {

    public Texture disableTexture;

    Texture enableTexture;

    bool isKilled = false;

    // Thegoor sound sorry my broken englesh :D

    float SFX_volume;


	// Use this for initialization
	void Start () {
        // The parent's texture at start becomes the enabled look that enableTrap restores.
        enableTexture = transform.parent.renderer.material.mainTexture;
        LevelEventManager.OnCheckpoint += OnCheckpoint;
        LevelEventManager.OnLevelFinish += OnFinish;
        // Keep sound volume
        if(!PlayerPrefs.HasKey("SFX_VOL")){
			SFX_volume = 0.5f;
		}else{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
	}
	
	// Update is called once per frame
	void Update () {}

    private void OnCheckpoint(){
        // The re-enable waits 0.1 seconds instead of running inside the checkpoint handler.
        StartCoroutine(lateEnable(0.1f));
    }

    private IEnumerator lateEnable(float time){
        yield return new WaitForSeconds(time);
        enableTrap();
    }

    private void OnFinish(){
        LevelEventManager.OnCheckpoint -= OnCheckpoint;
        LevelEventManager.OnLevelFinish -= OnFinish;
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "enemy" || other.tag == "Player"){
            explode();
            disableTrap();
            if(LevelEventManager.LevelStatus == LevelStatus.START){
                // Only firing during START counts as a kill, so firing in any other status is
                // undone at the next checkpoint.
                isKilled = true;
            }            
        }
    }

    private void explode(){
        foreach(Transform t in transform.parent){            
            if(t.name == "particle"){
                t.particleSystem.Play();
            }
        }
        
    }

    private void disableTrap(){
        Vector3 pos = transform.position;
        // Moving the trigger to z 10 takes it off the z 0 where enableTrap puts it back.
        pos.z = 10f;
        transform.position = pos;
        transform.parent.renderer.material.mainTexture = disableTexture; 
		
		SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
		GetComponent<Audio>().play(0, SFX_volume);
    }

    private void enableTrap(){
        if(isKilled){
            return;
        }
        Vector3 pos = transform.position;
        pos.z = 0f;
        transform.position = pos;
        transform.parent.renderer.material.mainTexture = enableTexture; 
    }
}
