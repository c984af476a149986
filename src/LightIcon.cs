/*
 * Spawns a sun ring and a sun indicator above the window that holds the parent LightGen. The
 * ring's texture switches on when the window is fully shadowed, and the indicator turns as
 * shadowRatio changes.
 */
using UnityEngine;

public class LightIcon : MonoBehaviour {

    private const float S_ANG = 65f;
    private const float E_ANG = 115f;
    private const float Z_POS = -5f;
    private const float Y_POS = 0.32f;
	// Use this for initialization

    public Transform sunInd;
    public Transform sunRing;
    public Texture onTex;
    private Texture offTex;
    private LightGen lg;
    private Vector3 position;
    private float prevRatio = 0.5f;

	void Start () {

        lg = (Functions.findInParents(transform, typeof(LightGen))).GetComponent<LightGen>();

        Bounds WinTrig = (Functions.findInParents(transform, typeof(WindowTrig))).collider.bounds;

        position = WinTrig.center;
        // The int cast drops the fraction of the window's top edge before 0.32 is added, so a top
        // of 4.7 gives 4.32.
        position.y = (int) (position.y+WinTrig.size.y*0.5f) + Y_POS;
        position.z = Z_POS;

        // The prefab fields are replaced by the spawned instances, so Update works on those
        // instances.
        sunRing = Instantiate(sunRing, position, Quaternion.identity) as Transform;

        position.z += 0.1f;
        sunInd = Instantiate(sunInd, position, Quaternion.identity) as Transform;

        sunInd.renderer.material.SetFloat("_CutX", position.x);
        sunInd.renderer.material.SetFloat("_CutY", position.y);
        sunInd.renderer.material.SetFloat("_Rad2", 0.01f);
        // The rotation pivot is moved 0.36 below the icons, but only after they have been placed.
        position.y -= 0.36f;
        offTex = sunRing.renderer.material.mainTexture;
	}
	
	// Update is called once per frame
	void Update () {

        float ratio = Mathf.Clamp01(lg.shadowRatio);

        // The texture is reassigned only when the state flips, not on every frame.
        if (ratio == 1.0f) //Anti spam switch ON
        {
            if (sunRing.renderer.material.mainTexture == offTex)
            {
                sunRing.renderer.material.mainTexture = onTex;
            }
        }
        else//Anti spam switch OFF
        {
            if (sunRing.renderer.material.mainTexture == onTex)
            {
                sunRing.renderer.material.mainTexture = offTex;
            }
        }
        



        // Rotation follows the change in ratio, so a rise from 0.5 to 1.0 turns the indicator -25
        // degrees about the z axis. Because prevRatio starts at 0.5, the total angle follows the
        // ratio itself.
        float rot = ((ratio - prevRatio)) * -50f;
        sunInd.RotateAround(position, Vector3.forward, rot);
        prevRatio = ratio;

	}
}
