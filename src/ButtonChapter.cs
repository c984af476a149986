/*
 * Opens a chapter's levels only when DataManager.loadCheckAnim returns true for nrchapter.
 */
using UnityEngine;

public class ButtonChapter : EchoChapButton 
{
	public int nrchapter;
	
	public override void buttonFunction()
	{
		if(DataManager.Instance.loadCheckAnim(nrchapter))
		{
			sendToLevels(nrchapter);
		}
	}
}
