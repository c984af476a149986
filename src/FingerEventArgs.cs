/*
 * Carries a finger input event, and optionally the manipulable object it concerns, to FingerEvent
 * listeners; constructors given no event take Event.current, and the release flag is cleared when
 * read.
 */
using UnityEngine;

/// <summary>
/// EventArgs class used to dispatch with FingerManager.FingerEvent event
/// </summary>
public class FingerEventArgs : System.EventArgs 
{
	protected IManipulableObject manipulableObject;
	protected Event inputEvent;
	private bool justReleasedValue;
	
	public FingerEventArgs() : this(Event.current)
	{
	}
	
	public FingerEventArgs(Event inputEvent)
	{
		this.inputEvent = inputEvent;
	}
	
	public FingerEventArgs(IManipulableObject manipulableObject) : this(manipulableObject, Event.current)
	{
	}
	
	public FingerEventArgs(IManipulableObject manipulableObject, Event inputEvent)
	{
		this.manipulableObject = manipulableObject;
		this.inputEvent = inputEvent;
	}
	
	public IManipulableObject ManipulableObject
	{
		get { return manipulableObject; }
	}
	
	public bool justReleased
	{
		// Reading returns the stored flag and clears it, so a second read of the same args returns
		// false until it is set again.
		get { bool k=justReleasedValue; justReleasedValue=false; return k; }
		set { justReleasedValue = value; }
	}
	
	public Event InputEvent
	{
		get { return inputEvent; }
	}
}
