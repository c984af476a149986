/*
 * Implements a back button that moves the main camera between boards, which are scene areas found
 * by tag. The static BackHelper.lasPosition names where "back" should lead. Each step updates it
 * before moving: MAP goes to the map board; LEVELSELECT reopens the last chapter's levels, or the
 * demo board in small builds; anything else goes to the title board, or opens the exit prompt if
 * already there. Start runs the same step when the value is not MENU, so entering the scene lands
 * on the recorded board.
 */
using UnityEngine;

public class BackHelper
{
	public enum LastPosition{MENU,MAP,LEVELSELECT,DEMO};
	/// <summary>
	/// Static, so the value survives scene loads and is shared by every ButtonBack.
	/// </summary>
	public static LastPosition lasPosition = LastPosition.MENU;
}

public class ButtonBack : EchoButton 
{
	private GameObject mc; 
	
	// Use this for initialization
	void Start () 
	{
		if(BackHelper.lasPosition != BackHelper.LastPosition.MENU)
		{
			translateCam();
		}
	}
	
	public override void buttonFunction()
	{
		translateCam();
	}

	public void translateCam()
	{	
		// isOnBoard and goToBoard read mc, so this lookup must run before either of them.
		mc = GameObject.FindWithTag("MainCamera");
		switch(BackHelper.lasPosition)
		{
		case (BackHelper.LastPosition.MAP):{
				BackHelper.lasPosition = BackHelper.LastPosition.MENU;
				MapBoard.Instance.setChapters();
				goToBoard("mapboard");
			    break;
			}
		case (BackHelper.LastPosition.LEVELSELECT):{
				// More than 30 scenes takes the full-game path, and 30 or fewer the demo path.
				if(Application.levelCount > 30)
				{
					BackHelper.lasPosition = BackHelper.LastPosition.MAP;
					GameObject c = GameObject.Find("ButtonChapter");
					c.GetComponent<EchoChapButton>().sendToLevels(GlobalVariables.lastSelectedCh);
				}
				else
				{
					BackHelper.lasPosition = BackHelper.LastPosition.MENU;
					goToBoard("demoboard");
				}
			    break;
			}
		default:
		{
				if(isOnBoard("pctitleboard"))
				{
					GameObject.Find("ButtonExit").GetComponent<ButtonExit>().buttonFunction();
				}
				else
				{
					goToBoard("pctitleboard");
				}
			break;
		}
				
		}
	}
	
	public bool isOnBoard(string tag)
	{
		Vector3 bCoord = GameObject.FindWithTag(tag).transform.position;
		Vector3 mCoord = mc.transform.position;
		// Compares only x and y, exactly; goToBoard copies a board's x and y, so a camera placed
		// by it matches.
		if(bCoord.x == mCoord.x && bCoord.y == mCoord.y)
		{
			return true;
		}
		return false;
	}
	
	public void goToBoard(string s)
	{
		GameObject newMapBoard = GameObject.FindWithTag(s);
		// Copies the board's x and y and uses the standard camera depth from GamePreferences.
		mc.transform.position = new Vector3 (newMapBoard.transform.position.x,newMapBoard.transform.position.y,GamePreferences.CAMERA_Z_NORMAL_POSITION);
	}
}
