/*
 * Shared enums for prompts, powers, death styles, emotes, level and GUI states, sign directions
 * and age.
 */
using UnityEngine;

public enum AskStatus { Escape, Checkpoint, Erase, EndEscape, MenuEscape, EndSkip, MenuSkip }
public enum BatPowerDynamic { BAT_POWER, TRANSFORMATION_POWER, ILLUSION_POWER, TELEPORT_POWER, DARK_POWER, IDLE }
/// <summary>
/// SHEEP_POWER and HOLOGRAM_POWER equal 1 and 2, the same values as TRANSFORMATION_POWER and
/// ILLUSION_POWER; value 4 is WIND_POWER here but DARK_POWER in BatPowerDynamic.
/// </summary>
public enum BatPowerStatic { BAT_POWER, TRANSFORMATION_POWER, ILLUSION_POWER, TELEPORT_POWER, WIND_POWER, IDLE, SHEEP_POWER = TRANSFORMATION_POWER, HOLOGRAM_POWER = ILLUSION_POWER }
public enum DieStyle { LIGHT, PUNCH }
public enum EmoteStatus { ANGER, EMBARRASSMENT, EXCLAMATION, FEAR, LOVE }
/// <summary>
/// LevelEventManager sets the first six; the other names are the same states under the names their
/// readers use.
/// </summary>
public enum LevelStatus { Started, GameStatic, GameDynamic, Complete, Failed, Finish, SONIC, LevelFailureNewMissionPart,
	/// <summary>
	/// Each alias here equals GameStatic (1), so a check for NextLevel is true in any GameStatic
	/// state.
	/// </summary>
	START = GameStatic, NORMAL = GameStatic, LEVEL_CONTINUE = GameStatic, NextLevel = GameStatic, DYNAMIC_STARTED = GameDynamic,
	Checkpoint = GameDynamic, COMPLETED = Complete, FAIL = Failed, LevelFailure = Failed, LEVEL_FINISHED = Finish }
public enum GUIStatus { HUD, Dialogs, Menu, End, Ask, Launch, WaitEnd, Loading, Demo, Rebind }
public enum SignStatus { RIGHT, UP, LEFT, DOWN }
public enum TimeState { YOUNG, OLD }
