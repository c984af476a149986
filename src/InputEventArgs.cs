using UnityEngine;

/// <summary>
/// EventArgs class used to dispatch with InputEvent delegates
/// </summary>
public class InputEventArgs : System.EventArgs
{
	/// <summary>
	/// The parameterless constructor stores Event.current, so these args describe the event being
	/// handled when they were created.
	/// </summary>
	protected Event inputEvent;
	
	/// <summary>
	/// Creates an instance of EventArgs, and stores a reference to the current C# Mouse Event
	/// </summary>
	public InputEventArgs() : this(Event.current)
	{
	}
	
	/// <summary>
	/// Creates an instance of EventArgs, and passes a specified C# Mouse Event to it
	/// </summary>
	/// <param name='inputEvent'>
	/// C# Event to store
	/// </param>
	public InputEventArgs(Event inputEvent)
	{
		this.inputEvent = inputEvent;
	}
	
	/// <summary>
	/// Property that provides access to the stored C# event associated with this eventargs
	/// </summary>
	public Event InputEvent
	{
		get { return inputEvent; }
	}
}
