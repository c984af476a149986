using UnityEngine;

public class DataConst
{
	public const int NUMBER_OF_LEVELS = 100;
	public const string TAG_NUMBER_OF_GARLIC_IN_LEVEL = "numberofgarlic";
	public const string TAG_CHECKPOINT = "checkpoint";
	public const string TAG_CHECKANIM = "checkanim";
	public const string TAG_SKIP = "skip";

	public static int CHAPTERS_SIZE = 20;
	/// <summary>
	/// Garlic totals required per chapter, one entry per gate.
	/// </summary>
	public static int[] garlicGates ={0,30,90,160,300};
	public const int MAX_GARLIC = 4;
	/// <summary>
	/// Saved garlic includes this offset, so a saved value of 1 means the level is completed with
	/// none collected.
	/// </summary>
	public const int GARLIC_OFFSET = 1;
	public static float volume = 0.5f;
	public const int SKIP_SIZE = 3;
	/// <summary>
	/// Checkpoints granted at start. availableCheck subtracts the ones used.
	/// </summary>
	public const int CHECK_START = 20;
}



// DataManager class contains all the informations about game progress
public class DataManager : MonoBehaviour {
	
	/// <summary>
	/// Last DataManager to Awake wins. There is no duplicate guard.
	/// </summary>
	public static DataManager Instance;
	
	private void Awake() {
		Instance = this;
		// Clears skips whose levels now have garlic and grants a skip for level 1 when it is
		// unplayed.
		refreshSkips();
	}

	public void saveCheckAnim(int chapter, bool animated)
	{
		PlayerPrefs.SetInt(DataConst.TAG_CHECKANIM + chapter, (animated)? 1:0);
	}

	public bool loadCheckAnim(int chapter)
	{
		// Chapter 0 always counts as animated.
		if(chapter == 0)
			return true;
		return PlayerPrefs.GetInt(DataConst.TAG_CHECKANIM + chapter) >0;
	}
	
	public int loadGarlic(int level)
	{
		// Keys are zero-based, so level 1 reads numberofgarlic0. Missing keys read as 0, meaning
		// not completed.
		return PlayerPrefs.GetInt(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(level-1));
	}
	
	public void saveGarlic(int level, int g)
	{
		// Only a higher result is kept, and values are clamped to MAX_GARLIC.
		if( !PlayerPrefs.HasKey(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(level-1))
           ||  g > PlayerPrefs.GetInt(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(level-1)))
		{
			if(g > DataConst.MAX_GARLIC)
				g = DataConst.MAX_GARLIC;
			PlayerPrefs.SetInt(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(level-1), g);
		}

		// Finishing a skipped level frees its slot and skips the next level if it is not yet open.
		if(lvlIsSkiped(level))
		{
			eraseSkip(level);
			if(!isLevelAval(level+ 1))
			{
				saveSkip(level+ 1);
			}
		}
	}
	
	public void setCheckpoint(int level)
	{
		// The flag is permanent, and only eraseData resets it to 0.
		PlayerPrefs.SetInt(DataConst.TAG_CHECKPOINT+(level-1), 1);
	}
	
	public int getCheckpoint(int level)
	{
		return PlayerPrefs.GetInt(DataConst.TAG_CHECKPOINT+(level-1),0);
	}

	public int usedCheckpoint()
	{
		int count = 0;
		for(int lvl = 1; lvl <= DataConst.NUMBER_OF_LEVELS; lvl++)
		{
			if ( PlayerPrefs.HasKey(DataConst.TAG_CHECKPOINT+(lvl-1))) {
				if(getCheckpoint(lvl) > 0)
					count++;
			}
		}
		return count;

	}

	public int garlicCount()
	{
		int count = 0;
		for(int lvl = 1; lvl <= DataConst.NUMBER_OF_LEVELS; lvl++)
		{
			if ( PlayerPrefs.HasKey(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(lvl-1))) {
				if(0 < loadGarlic(lvl))
					count = count + loadGarlic(lvl)-1;
			}
		}
		return count;
	}

	public int availableCheck()
	{
		int count = 0;
		for(int lvl = 1; lvl <= DataConst.NUMBER_OF_LEVELS; lvl++)
		{
			if ( PlayerPrefs.HasKey(DataConst.TAG_CHECKPOINT+(lvl-1))) {
				if(0 < getCheckpoint(lvl))
					count++;
			}
		}
		// Can go negative if more than CHECK_START checkpoints are set.
		return DataConst.CHECK_START - count;
	}
	
	public void eraseData()
	{
		for(int lvl = 1; lvl <= DataConst.NUMBER_OF_LEVELS; lvl++)
		{
			// Every level's checkpoint is reset, and garlic where a level has its key. Keys are set
			// to 0, not deleted.
			if ( PlayerPrefs.HasKey(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(lvl-1))) {
				PlayerPrefs.SetInt(DataConst.TAG_NUMBER_OF_GARLIC_IN_LEVEL+(lvl-1),0);
			}
			PlayerPrefs.SetInt(DataConst.TAG_CHECKPOINT+(lvl-1), 0);
		}
		// Resets check animations for chapters 0 through 4.
		for(int i = 0; i < 5; ++i)
		{
			saveCheckAnim(i, false);
		}
		for(int i = 0; i < DataConst.SKIP_SIZE; i++)
		{
			PlayerPrefs.SetInt(DataConst.TAG_SKIP + i, 0);
		}
	}


	//--------------SKIP--------
	///<summary>
	///Checks if lvl is avaliable. It is avaliable when has garlic or is skiped
	///</summary>
	public bool isLevelAval(int lvl)
	{
		
		// Level 1 is always open. Other levels open on garlic of at least 1 or a skip slot.
		if( loadGarlic(lvl) > 0 || lvl == 1)
			return true;
		
		for(int skip = 0; skip < DataConst.SKIP_SIZE; skip++)
		{
			if (getSkip(skip) == lvl)
				return true;
		}
		return false;

	}

	///<summary>
	///Gets value of skip cell.
	///</summary>
	///<param name="skip">Skip id. Can be only between 0 and 2</param>
	public int getSkip(int skip)
	{
		// 0 marks an empty slot, so level numbers start at 1.
		return PlayerPrefs.GetInt(DataConst.TAG_SKIP + skip, 0);
	}

	///<summary>
	///Saves skip to first free slot
	///</summary>
	///<param name="lvl">Lvl.</param>
	public void saveSkip(int lvl)
	{
		// Prevents the same level filling two slots. When all slots are full, the call does
		// nothing.
		if(lvlIsSkiped(lvl)) //if skiped don't do anything
			return;
		for(int skip = 0; skip < DataConst.SKIP_SIZE; skip++) //if not skipped
		{
			if(getSkip(skip) == 0)
			{
				PlayerPrefs.SetInt(DataConst.TAG_SKIP + skip, lvl);
				return;
			}
		}
	}

	///<summary>
	///Number of free skip slots. From 0 to 3
	///</summary>
	public int freeSkips()
	{
		int count = 0;
		for(int i = 0; i< DataConst.SKIP_SIZE; i++)
		{
			if (getSkip(i) == 0)
				count++;
		}
		return count;
	}

	///<summary>
	///Erases skip lvl.
	///</summary>
	///<param name="lvl">Lvl.</param>
	public void eraseSkip(int lvl)
	{
		// Clears every slot holding lvl, not only the first.
		for(int i = 0; i< DataConst.SKIP_SIZE; i++)
		{
			if (getSkip(i) == lvl)
				PlayerPrefs.SetInt(DataConst.TAG_SKIP + i, 0);
		}
	}

	///<summary>
	///Lvl is skiped.
	///</summary>
	///<param name="lvl">Lvl.</param>
	public bool lvlIsSkiped(int lvl)
	{
		for(int skip = 0; skip < DataConst.SKIP_SIZE; skip++)
			
		{
			if (getSkip(skip) == lvl)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Refreshes all skiped lvls. Only for 1lvl and lvls with garlic
	/// </summary>
	public void refreshSkips()
	{
		for(int skip = 0; skip < DataConst.SKIP_SIZE; skip++)
		{
			// Completed levels no longer need a skip, so their slots are freed.
			if((getSkip(skip) != 0)
			   &&(loadGarlic(getSkip(skip)) > 0))
			{
				PlayerPrefs.SetInt(DataConst.TAG_SKIP+skip, 0);
			}
			
		}
		// An unplayed level 1 gets a skip slot.
		if(!lvlIsSkiped(1) && loadGarlic(1) ==0)
			saveSkip(1);
	}
}
