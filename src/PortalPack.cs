/*
 * Keeps every registered PortalManager and answers two questions: whether a direction has room,
 * and which other portal faces the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PortalPack : MonoBehaviour {

    protected IList<PortalManager> portals = new List<PortalManager>();

    public void addPortal(PortalManager pm)
    {
        portals.Add(pm);
    }

    public bool isEmptySlot(SignStatus ss)
    {
        int directionAmount = 0;
        foreach (PortalManager p in portals)
        {
            if (p.currentdir == ss)
                directionAmount++;
        }

        // Returns false only when three or more portals face ss; two still gives true.
        if (directionAmount > 2)
            return false;
        return true;
    }

    public PortalManager getPartner(PortalManager PM)
    {
        foreach (PortalManager p in portals)
        {
            // Returns the first match in registration order, so when there are several candidates
            // the earliest registered one wins.
            if (p.currentdir == PM.currentdir && p != PM) { return p; }
        }

        return null;
    }
}
