/*
 * A sign that also works as a portal. Every instance registers with the PortalPack found under the
 * object name "PortalPack". On each rotation it pairs with another portal facing the same way and
 * links their StairsTrigger children. Textures are indexed by direction: activeTex for a paired
 * portal and portalsTex for one on its own.
 */
using UnityEngine;

public class PortalManager : SignManager {

    private PortalPack pack;
    public Texture[] portalsTex;
    public Texture[] activeTex;

    private PortalManager partner;

	// Use this for initialization
	void Awake () {
        pack = GameObject.Find("PortalPack").GetComponent<PortalPack>();
        pack.addPortal(this);
	}

    public override void rotateSign()
    {
        if (partner != null)
        {
            // When the two directions stop matching, the pairing is cleared on both sides.
            if(partner.currentdir != currentdir){
                partner.erasePartner();
                erasePartner();
            }
        }

        // isEmptySlot also counts this portal, so the check fails only when more than two portals
        // share the direction. A failed check, or facing DOWN, leaves this portal set to DOWN with
        // the unpaired texture.
        if (pack.isEmptySlot(currentdir) && currentdir != SignStatus.DOWN)
        {
            PortalManager pm = pack.getPartner(this);
            if (pm != null)
            {
                setPartner(pm);
                pm.setPartner(this);
            }
            else
            {
                renderer.material.mainTexture = portalsTex[(int)currentdir];
            }

        }
        else
        {
            currentdir = SignStatus.DOWN;
            renderer.material.mainTexture = portalsTex[(int)currentdir];
        }
    }

    public void setPartner(PortalManager pm)
    {
        partner = pm;
        transform.GetComponentInChildren<StairsTrigger>().partner
            = partner.GetComponentInChildren<StairsTrigger>().transform;
        renderer.material.mainTexture = activeTex[(int)currentdir];
    }
    public void erasePartner()
    {
        partner = null;
        transform.GetComponentInChildren<StairsTrigger>().partner = null;
        renderer.material.mainTexture = portalsTex[(int)currentdir];
    }
}
