/*
 * Follows the direction of the SignManager on its first parent, with a delay. Whenever the sign
 * changes direction, this object reports UP for 0.8 seconds and then takes on the new direction.
 */
using UnityEngine;

public class EleTrigger : MonoBehaviour {

    private const float CHANGE_TIME = 0.8f;

    private SignManager sm;
    public SignStatus currentdir;
    private float bufTime;
    private SignStatus bufStat;

	// Use this for initialization
	void Awake () {
        sm = transform.parent.GetComponent<SignManager>();
        // Detaching after the SignManager is cached means this object no longer moves with the
        // sign's transform.
        transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {

        if (bufTime > 0)
        {
            bufTime -= Time.deltaTime;
            if (bufTime <= 0) { currentdir = bufStat; }
            // A change during the wait restarts the 0.8 seconds with the newest direction.
            if (bufStat != sm.currentdir) { setStat(); }
        }
        else
        {
            if (currentdir != sm.currentdir) { setStat(); }
        }
	}
    
    protected void setStat()
    {
        bufStat = sm.currentdir;
        currentdir = SignStatus.UP;
        bufTime = CHANGE_TIME;
    }
}
