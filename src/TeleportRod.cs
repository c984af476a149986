using UnityEngine;
using System.Collections;

/** Player power entity, used to teleport some manipulable furnitures*/
public class TeleportRod : MonoBehaviour
{
    private const float END_EM = 50;
    /// <summary>
    /// The charging particle lifetime shrinks from 0.5 to 0 over the hold.
    /// </summary>
    private const float END_LT = 0.5f;

    private const float EXP_EM = 100;
    private const float EXP_LT = 1;
    private const float EXP_TIME = 0.5f;

    /// <summary>
    /// Seconds of holding before the teleport fires.
    /// </summary>
    private const float TEL_TIME = 3f;
	
	
    /** Determines if the teleport is being used. */
    private bool isUsed;
    /** Determines if the teleport is being charged. */
    private bool isPressed;

    /** Entity transform that is being carried by the teleport rod. */
    private Transform target;
    /** Helping to the charging timer. */
    private float telBuf;

    /** Particles reference used when the entity is teleported. */
    public Transform particle;
    /** Position where at the entity is teleported. */
    private Vector3 telPos;

    private float SFX_volume = 1.0f;
	
    public TeleportRod()
    {
    }

    /** Called when the level starts. */
    void Start()
    {
		if (!PlayerPrefs.HasKey("SFX_VOL"))
		{
			SFX_volume = 0.5f;
		}
		else
		{
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
		
    }

    /** Updates the entity on a per-frame basis. */
    void Update()
    {
        // Runs only while charging and before the single use.
        if (isUsed || !isPressed)
        {
            return;
        }

        telBuf -= Time.deltaTime;

        particle.particleSystem.enableEmission = true;
        // For example, with 1.5 s left the lifetime is 0.5 * 1.5 / 3 = 0.25.
        particle.particleSystem.startLifetime = END_LT * telBuf / TEL_TIME;
        particle.particleSystem.Play();
        if (telBuf <  0)
        {
            StartCoroutine(telExplosion(telPos));
            tryTel();
        }
    }

    /** Sets the position of the target to the target position and marks the player as used. */
    protected void tryTel()
    {
        // Only velocity is reset here; isKinematic and useGravity stay as OnObjectTouch set them.
        target.position = telPos;
        target.rigidbody.velocity = Vector3.zero;

        isUsed = true;
        GameVariables.Instance.isTeleported = true;
        target = null;
    }

    /** Handles a screen touch that chooses the teleport position. */
    public void OnScreenTouch(Event eve)
    {
        // Release always stops charging, even with no target.
        if (eve.type == EventType.mouseUp)
        {
            stopCharge();
            return;
        }

        if (isUsed || target == null || eve.type != EventType.mouseDown)
            return;

        Vector3 mouse = Camera.main.ScreenToWorldPoint(eve.mousePosition);
        // Casts from z -10 forward 10 units on layer 10. A blocked destination aborts.
        mouse.z = -10;
        if(Physics.Raycast(mouse, Vector3.forward, 10, 1<<LayerConts.LEVEL_GROUND))
            return;

        // The destination goes in the z 1 plane.
        mouse.z = 1;
        telPos = mouse;
        startCharge();
    }

    /** Called when the bat clicked a manipulable furniture, holds that furniture and marks it as target. */
    public void OnObjectTouch(Transform fur)
    {
        // Only one target is held at a time.
        if (target != null)
            return;

        // Once used, further touches only play the refusal sound.
        if (isUsed)
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
            this.GetComponent<Audio>().singlePlay(1, SFX_volume);
            return;
        }

        // Manipulable children are detached and woken so they stay behind under physics; the last
        // goes first so none is skipped.
        for (int i = fur.childCount - 1; i >= 0; i--)
        {
            Transform child = fur.GetChild(i);
            if (child.tag == "manipulableObject")
            {
                child.parent = null;
                child.rigidbody.WakeUp();
                
            }
        }

        target = fur;
        target.rigidbody.isKinematic = true;
        target.rigidbody.useGravity = false;

        Vector3 pos = target.position;
        StartCoroutine(telExplosion(pos));
        // Parked at z -20 until the teleport places it at telPos.
        pos.z = -20;
        target.position = pos;

    }

    /** Hides the teleport particles and stop them from emiting. */
    protected void stopCharge()
    {
        isPressed = false;
        particle.particleSystem.Stop();
    }

    /** Shows the charging teleport particles to indicates the target position. */
    protected void startCharge()
    {
        isPressed = true;
        particle.position = telPos;

        telBuf = TEL_TIME;
    }

    /** Generates an explosion when the target disappears and appears in the target position. */
    public IEnumerator telExplosion(Vector3 pos)
    {
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        this.GetComponent<Audio>().play(0, SFX_volume);
        particle.position = pos;
        particle.particleSystem.enableEmission = true;
        particle.particleSystem.emissionRate = EXP_EM;
        particle.particleSystem.startLifetime = EXP_LT;
        particle.particleSystem.Play();
        // Explosion particles emit for 0.5 s.
        yield return new WaitForSeconds(EXP_TIME);
        particle.particleSystem.enableEmission = false;
        particle.particleSystem.Stop();
    }
}
