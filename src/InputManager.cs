/*
 * Listens for FingerManager's manipulable-object hits. In the static phase with the bat power
 * selected, it passes the input event to objects implementing IBatManipulableStatic. Every other
 * power and phase leaves the object as it is.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public delegate void InputEventHandler(Object sender, InputEventArgs args);
    public void Start()
    {
        // Relies on FingerManager.Instance, set in Awake, which Unity runs before any Start for
        // objects loaded with the scene.
        FingerManager.Instance.OnManipulableObjectHit += new FingerManager.FingerEventHandler(ManipulableObjectHit);
    }
    protected void ManipulableObjectHit(Object sender, FingerEventArgs args)
    {

		// A hit without a manipulable object throws in both phases; other level states ignore the
		// hit.
		if (LevelEventManager.LevelStatus == LevelStatus.GameStatic)
		{
			IManipulableObject manipObject = args.ManipulableObject;
			if (manipObject != null)
			{
				switch (VampGirl.selectedStaticPower)
				{
				case BatPowerStatic.TRANSFORMATION_POWER:
	                   
					break;
				case BatPowerStatic.BAT_POWER:
					if (manipObject is IBatManipulableStatic)
					{
						IBatManipulableStatic manipOBat = manipObject as IBatManipulableStatic;
						// args.InputEvent is the press's stored down event on the first hit and
						// the current event afterwards.
						manipOBat.BatMove(args.InputEvent);
					}
					break;
				case BatPowerStatic.ILLUSION_POWER:
					break;
				case BatPowerStatic.WIND_POWER:
					break;
				case BatPowerStatic.TELEPORT_POWER:
					break;
					
				default:
					break;
				}
			}
			else
			{
				throw new System.NullReferenceException("ManipulationObject is null");
			}
		}
    	
		else if (LevelEventManager.LevelStatus == LevelStatus.GameDynamic)
		{
            IManipulableObject manipObject = args.ManipulableObject;
			if (manipObject != null)
			{
               
				switch (VampGirl.selectedDynamicPower)
				{
				
				
				case BatPowerDynamic.BAT_POWER:
					break;
				case BatPowerDynamic.TRANSFORMATION_POWER:
					break;
				case BatPowerDynamic.ILLUSION_POWER:
					break;
				case BatPowerDynamic.DARK_POWER:
					break;
				case BatPowerDynamic.TELEPORT_POWER:
					break;
				default:
					break;
				}
			}
			else
			{
				throw new System.NullReferenceException("ManipulationObject is null");
			}
		}
		else
		{
		}
    }
}
