using UnityEngine;

public class Functions{
	/// <summary>
	/// The search starts at the parent, so the child itself is never checked. It returns null at
	/// the root.
	/// </summary>
	public static Transform findInParents(Transform child,System.Type type)
	{
		if (child.parent == null)
		{
			return null;
		}
		if (child.parent.GetComponent(type)!=null)
		{			
			return child.parent;
		}
		return findInParents(child.parent, type);
	}
	/// <summary>
	/// The search is depth first in sibling order and returns the first descendant that has the
	/// component.
	/// </summary>
	public static Transform findInChilds(Transform parent, System.Type type)//   <<<<----------- RECURSIVE
	{
		foreach (Transform child in parent)
		{
			if (child.GetComponent(type) != null)
			{
				return child;
			}
			Transform tChild = findInChilds(child, type);
			if (tChild != null)
			{
				return tChild;
			}
		}
		return null;
	}	
	/// <summary>
	/// Only children with a renderer whose material has _Color change, and the walk goes deeper
	/// only below those children. The Clamp01 result is discarded, so alfa is used as passed.
	/// </summary>
	public static void setAlpfaInChilds(Transform parent, float alfa)
	{
		Mathf.Clamp01 (alfa);
		foreach (Transform child in parent)
		{
			if(child.renderer != null && child.renderer.material.HasProperty("_Color"))
			{
				Color c = child.renderer.material.color;
				child.renderer.material.color = new Color(c.r, c.g, c.b, alfa);
				setAlpfaInChilds(child, alfa);
			}
		}
	}




};
