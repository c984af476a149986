using UnityEngine;

/// <summary>
/// Enum members start at zero in declared order, so reordering changes any stored or compared
/// integer value.
/// </summary>
public enum AskStatus { Escape, Checkpoint, Erase, EndEscape, MenuEscape, EndSkip, MenuSkip }
public enum BatPowerDynamic { BAT_POWER, TRANSFORMATION_POWER, ILLUSION_POWER, TELEPORT_POWER, DARK_POWER, IDLE }
public enum BatPowerStatic { BAT_POWER, TRANSFORMATION_POWER, ILLUSION_POWER, TELEPORT_POWER, WIND_POWER, IDLE }
public enum DieStyle { LIGHT, PUNCH }
public enum EmoteStatus { ANGER, EMBARRASSMENT, EXCLAMATION, FEAR, LOVE }
public enum GUIStatus { HUD, Dialogs, Menu, End, Ask, Launch, WaitEnd, Loading, Demo, Rebind }
public enum SignStatus { RIGHT, UP, LEFT, DOWN }
public enum TimeState { YOUNG, OLD }
