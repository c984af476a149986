/*
 * Static hub that holds the level's current status and raises level and phase events. Each
 * status-changing Trigger method sets the status before notifying, so handlers read the new
 * LevelStatus. Every Trigger checks for subscribers before raising. Pause, resume and checkpoint
 * only notify and leave the status unchanged.
 */
using UnityEngine;

public static class LevelEventManager
{

    public delegate void GameEventHandler();
    public static event GameEventHandler OnLevelStart;
    public static event GameEventHandler OnLevelComplete;
    public static event GameEventHandler OnLevelFail;
    public static event GameEventHandler OnLevelFinish;
    public static event GameEventHandler OnGameStaticStart;
    public static event GameEventHandler OnGameDynamicStart;
    public static event GameEventHandler OnCheckpoint;
    public static event GameEventHandler OnPause;
    public static event GameEventHandler OnResume;
    public static void TriggerPause()
    {
        if (OnPause != null)
        {
            OnPause();
        }
    }
    public static void TriggerResume()
    {
        if (OnResume != null)
        {
            OnResume();
        }
    }

    /// <summary>
    /// When true, status changes are written to the log.
    /// </summary>
    public static bool enableDebug = false;

    /// <summary>
    /// Status goes to Started and OnLevelStart runs, then the static phase begins at once, so
    /// afterwards LevelStatus is GameStatic.
    /// </summary>
    public static void TriggerLevelStart()
    {
        if (enableDebug) Debug.Log("[Level] Started");
        levelStatus = LevelStatus.Started;
        if (OnLevelStart != null)
        {
            OnLevelStart();
        }
        TriggerGameStaticStart();
    }
    public static void TriggerLevelComplete()
    {
        if (enableDebug) Debug.Log("[Level] Completed");
        levelStatus = LevelStatus.Complete;
        if (OnLevelComplete != null)
        {
            OnLevelComplete();
        }
    }
    public static void TriggerLevelFail()
    {
		// A repeated failure is dropped, so OnLevelFail fires once until another trigger changes
		// the status.
		if(levelStatus == LevelStatus.Failed)
		{
			return;
		}
        if (enableDebug) Debug.Log("[Level] Failed");
        levelStatus = LevelStatus.Failed;
        if (OnLevelFail != null)
        {
			OnLevelFail();
		}
    }
    public static void TriggerLevelFinish()
    {
        if (enableDebug) Debug.Log("[Level] Finished");
        levelStatus = LevelStatus.Finish;
        if (OnLevelFinish != null)
        {
            OnLevelFinish();
        }
    }
    public static void TriggerGameStaticStart()
    {
        if (enableDebug) Debug.Log("[Game][Static] Started");
        levelStatus = LevelStatus.GameStatic;
        if (OnGameStaticStart != null)
        {
            OnGameStaticStart();
        }

    }
    public static void TriggerGameDynamicStart()
    {
        if (enableDebug) Debug.Log("[Game][Dynamic] Started");
        levelStatus = LevelStatus.GameDynamic;
        if (OnGameDynamicStart != null)
        {
            OnGameDynamicStart();
        }

    }
    public static void TriggerCheckpoint()
    {
        if (OnCheckpoint != null)
        {
            OnCheckpoint();
        }
    }
    public static LevelStatus LevelStatus
    {
        get
        {
            return levelStatus;
        }
    }

    /// <summary>
    /// Holds the enum's default value until the first trigger runs.
    /// </summary>
    private static LevelStatus levelStatus;
	
	/// <summary>
	/// Static events keep their subscribers across scene loads. This drops the seven level and
	/// phase lists, while OnPause and OnResume keep theirs.
	/// </summary>
	public static void ClearEvents()
	{
		OnLevelStart = null;
		OnLevelComplete = null;
		OnLevelFail = null;
		OnLevelFinish = null;
		OnGameStaticStart = null;
		OnGameDynamicStart = null;
		OnCheckpoint = null;
	}
	

}
