using UnityEngine;

/// <summary>
/// A utility to ensure a IManipulableObject has a ManipulationObjectScript property, which allows for 
/// polymorphism in objects, without the need to rewrite all the mouse events.
/// </summary>
public class ScriptWrapper : MonoBehaviour 
{
	/// <summary>
	/// This method finds the first IManipulableObject in the GameObject hierarchy.
	/// </summary>
	/// <value>
	/// IManipulableObject, if found. Otherwise, null
	/// </value>
	public IManipulableObject ManipulationObjectScript
	{
		get
		{
			// Only this GameObject's components are searched, and the first one implementing
			// IManipulableObject wins.
			foreach(MonoBehaviour scr in GetComponents<MonoBehaviour>())
				if (scr is IManipulableObject)
					return scr as IManipulableObject;
			
			return null;
		}
	}
}
