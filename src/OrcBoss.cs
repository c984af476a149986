/*
 * Holds a boss kinematic until releaseBoss turns on gravity. Any collision after that plays a
 * sound, marks it fallen and pushes it to z -1. If the collider was the Player, Update activates
 * magicCam once the boss drops below y 0.8. A checkpoint makes it kinematic again and hides
 * magicCam. Unless isKilled is set, it also returns to the position saved at dynamic start with z
 * -0.03. The emote shows LOVE until the fall and EMBARRASSMENT after it.
 */
using UnityEngine;

public class OrcBoss : MonoBehaviour, IInteractiveObject {

    const float Y_CAM_ON = 0.8f;
    const float Z_DIS_POS = 0.6f;

    AnimationHelper ah;

    bool isFell = false;

    [HideInInspector]
    public bool isKilled = false;

    bool toCheck = false;

    float animBuf = 0;

    public Transform magicCam;

    [HideInInspector] public EmoteManager em;

    Vector3 chPos;

    // Thegoor sound sorry my broken englesh :D

    float SFX_volume;

    // Use this for initialization
    void Start () {
        em = Functions.findInChilds(transform, typeof(EmoteManager)).GetComponent<EmoteManager>();
        ah = GetComponent<AnimationHelper>();

        LevelEventManager.OnGameDynamicStart += OnDynamicStart;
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
    void Update () { 
        // The base animation runs every frame and is overridden by the fallen calls below.
        ah.AnimateSprite(8,8 ,0,0,32);
        if(isFell){
             em.setEmote(EmoteStatus.EMBARRASSMENT, 0.5f);
            // animBuf is set to 1 by a collision, so the first fallen variant plays for one
            // second, then the one with third argument 1 takes over.
            if(animBuf > 0){
                animBuf-=Time.deltaTime;
                ah.AnimateSprite(8,8 ,0,4,1);
            }else{
                ah.AnimateSprite(8,8 ,1,4,1);
            }
        }else{
            em.setEmote(EmoteStatus.LOVE, 0.5f);
        }
        if(toCheck){
            // Checked every frame after a Player hit, so magicCam turns on as soon as y goes below
            // 0.8.
            if(transform.position.y < Y_CAM_ON){
                magicCam.gameObject.SetActiveRecursively(true);
            }
        }
    }

    public void OnContact(Event e){
        if(e.type == EventType.MouseDown){
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
			GetComponent<Audio>().play(1, SFX_volume);
        }
    }

    public void releaseBoss(){
        // The z shift applies only during START, while gravity is enabled in any status.
        if(LevelEventManager.LevelStatus == LevelStatus.START){
            Vector3 p = transform.position;
            p.z = Z_DIS_POS;
            transform.position = p;
        }        
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
    }

    protected void OnDynamicStart(){
        chPos = transform.position;
    }

    protected void OnCheckpoint(){
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        // A killed boss keeps its fallen position and state, but still becomes kinematic and loses
        // gravity.
        if(!isKilled){
            transform.position = chPos;
            isFell = false;
            Vector3 p = transform.position;
            p.z = -0.03f;
            transform.position=p;
        }        
        toCheck = false;
        magicCam.gameObject.SetActiveRecursively(false);        
    }

    protected void OnFinish(){
        LevelEventManager.OnGameDynamicStart -= OnDynamicStart;
        LevelEventManager.OnCheckpoint -= OnCheckpoint;
        LevelEventManager.OnLevelFinish -= OnFinish;
    }

    private void OnCollisionEnter(Collision c) {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        GetComponent<Audio>().play(0, SFX_volume);
        isFell = true;
        animBuf = 1f;
        Vector3 p = transform.position;
        p.z = -1f;
        transform.position = p;
        if(c.collider.tag == "Player"){
            toCheck = true;
        }
    }
}
