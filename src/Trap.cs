/*
 * Turns a trap into an illusion when clicked during play with the illusion power selected and its
 * cooldown at zero. The trap then shows illusionTex at full white, activates the bait, and
 * restarts the illusion cooldown.
 */
using UnityEngine;

public class Trap : MonoBehaviour, IInteractiveObject
{
    private LevelGUIManager gm;

    public Texture illusionTex;
    private Texture byfTex;

    public bool isIll;

    public Transform bait;

    private float bufIllTime;

    public void OnContact(Event e)
    {
        // Nothing in this class clears isIll, so this alone converts a trap only once.
        if (VampGirl.selectedStaticPower == BatPowerStatic.ILLUSION_POWER &&
            !isIll && gm.coolTime[(int)BatPowerStatic.ILLUSION_POWER] <= 0.0f && LevelEventManager.LevelStatus == LevelStatus.LEVEL_CONTINUE)
        {
            tranInIll();
        }
    }
    
	// Use this for initialization
    void Start()
    {
        gm = Camera.main.GetComponent<LevelGUIManager>();
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }

    public void tranInIll()
    {
        isIll = true;
        renderer.material.color = new Color(1, 1, 1, 1);
        renderer.material.mainTexture = illusionTex;
        bait.gameObject.active = true;
        // The full cooldown length comes from the static table and is written into the live
        // countdown.
        bufIllTime = LevelGUIManager.COOLTIME[(int)BatPowerStatic.ILLUSION_POWER];
        gm.coolTime[(int)BatPowerStatic.ILLUSION_POWER] = bufIllTime;
    }
}
