/*
 * Base button driven by trigger colliders. Entering the trigger plays a click at the stored SFX
 * volume, shows the pressed texture and arms the button. Releasing the left mouse button while
 * armed runs buttonFunction, which subclasses override. Leaving the trigger restores the released
 * texture.
 */
using UnityEngine;

public class EchoButton : MonoBehaviour
{

    public Texture releaseTex;
    public Texture pressedTex;

    public bool isPressed = false;

    float SFX_volume;

    // Use this for initialization
    void Awake()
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

    public void Start()
    {
        renderer.material.SetTexture("_MainTex", releaseTex);
        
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
        // Re-reads the volume on every press, so a changed SFX_VOL setting applies at once. The
        // Awake value is only the fallback when the key is missing.
        SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
        gameObject.GetComponent<Audio>().play(0, SFX_volume);
       
        renderer.material.SetTexture("_MainTex", pressedTex);

        isPressed = true;
    }

    void OnTriggerExit(Collider col)
    {
        renderer.material.SetTexture("_MainTex", releaseTex);

        isPressed = false;
    }

    public virtual void  buttonFunction()
    {
    }



}
