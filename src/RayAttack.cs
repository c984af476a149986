using UnityEngine;
using System.Collections;

/**
 * RayAttack
 */

public class RayAttack : MonoBehaviour, IWitchAttack {

    // Next part of ray
    public Transform chain;
	
    // Update is called once per frame
    void Update () {
    }

    // Method from IWitchAttaack interface
    public void initialize(){        
        // Each segment lives 1 s, then switches on the next one in the chain and hides itself.
        StartCoroutine(shotDownAfter(1f));
    }

    // Delay before we short down.
    // To obtain this we can check the collision, but its more difficult.
    // And doesn't free of bugs.
    private IEnumerator shotDownAfter(float time){
        yield return new WaitForSeconds(time);
        if(chain != null){
            chain.gameObject.SetActiveRecursively(true);
            chain.GetComponent<RayAttack>().initialize();
        }
        // This part is always hidden, even when there is no next part.
        gameObject.SetActiveRecursively(false);
    }
}
