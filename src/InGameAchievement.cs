/*
 * Tracks one achievement's state and progress. CheckComplete(value) updates a float counter or a
 * list of collected values according to completionType until countLimit is reached.
 * GetCompletionPercentage turns that progress into 0–100, and SetProgress loads it back from a
 * reported percentage. Write and Read serialize the state as a tagged binary record. SetSettings
 * copies rewards and icons from the difficulty settings. The dirty flag marks changes not yet
 * written; Write and Read clear it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake therefore also runs in the editor, creating the list and resetting state there.
/// </summary>
[ExecuteInEditMode]
public class InGameAchievement : MonoBehaviour 
{	
	/// <summary>
	/// Write puts a tag before each field. Read dispatches on the tags and stops at
	/// ID_ACHIEVEMENT_END.
	/// </summary>
	private const string ID_ACHIEVEMENT_ID = "ID_ACHIEVEMENT_ID";
	private const string ID_STATE 		   = "ID_STATE";
	private const string ID_COUNTER 	   = "ID_COUNTER";
	private const string ID_COLLECTED 	   = "ID_COLLECTED";
	private const string ID_ACHIEVEMENT_END = "ID_ACHIEVEMENT_END";
	
	public enum AchievementDifficulty
	{
		Gold		= 0,
		Silver		= 1,
		Bronze		= 2
	}

		
	public enum AchievementCategory
	{
		Weapon,
		GameMode,
		Armory,
		Objective,
		All
	}

	
	public enum AchievementType
	{
		MiniGoal,
		BigAchievement,
		All
	}

	
	public enum AchievementState
	{
		Dormant,
		Active,
		Complete
	}

	
	public enum CompletionType
	{
		OnceOff,
		Counter,
		CollectionUnique,
		UnderLimit,
		OverLimit,
		LifeCounter,
		LevelCounter,
		ChainLimit,
		OverLimitRecordProgress,
		CounterNoProgress,
		CollectionUniqueNoProgress,
		CollectionConsecutive,
		DamageCounter,
		LevelCollectionUnique,
		CollectionConsecutiveRecordProgress,
		DamageCounterRecordProgress
	}


	public AchievementState defaultState 		= AchievementState.Active;
	public bool submitOnlineProgress 			= true;
	
	/// <summary>
	/// These are only filled by SetSettings; until then they are zero or null.
	/// </summary>
	private int xpGain 							= 0;
	private int coins 							= 0;
	private Material iconMaterial 				= null;
	private Material greyIconMaterial 			= null;
	private Texture iconTexture 				= null;
	private Texture backgroundTexture 			= null;
	private Texture greyIconTexture 			= null;
	
	public int XPGain { get { return xpGain; } }
	
	public int Coins { get { return coins; } }
	
	public Material IconMaterial { get { return iconMaterial; } }
	
	public Material GreyIconMaterial { get { return greyIconMaterial; } }
	
	public Texture IconTexture { get { return iconTexture; } }
	
	public Texture BackgroundTexture { get { return backgroundTexture; } }
	
	public Texture GreyIconTexture { get { return greyIconTexture; } }
	
	public AchievementDifficulty difficulty;
			
	public AchievementCategory category;
	
	public string achievementID;
	
	public InGameAchievement[] piggybackAchievements;
	
	public int miniGoalOrder 					= 0;
		
	public string displayTitle;
	
	public string description1;
	public string description2;
	public string description3;

	public AchievementType achievementType;

	/// <summary>
	/// Private and not serialized. A mini goal keeps the enum default, Dormant, until Activate or a
	/// loaded Complete changes it.
	/// </summary>
	private AchievementState state;
	
	public CompletionType completionType;
	public int countLimit;
	
	public GameModes[] specificMode;
	
	/// <summary>
	/// Holds the running total for counter types, the current streak for ChainLimit and the latest
	/// capped value for OverLimitRecordProgress.
	/// </summary>
	private float counter 						= 0.0f;
	/// <summary>
	/// Distinct values for unique collections, or the current run for consecutive ones; null until
	/// InitialiseCollectedList.
	/// </summary>
	private List<float> collected 				= null;
	private bool dirty 							= false;
	
	public bool coinsJustAwarded 				= false;
	
	private bool debugSave 						= false;
	private bool hasBeenReported 				= false;
	
	public void CoinsAwarded()
	{
		coinsJustAwarded = true;
	}
	
	/// <summary>
	/// Big achievements get only coins, so their xpGain stays 0. The category's int value indexes
	/// both icon arrays, so the arrays need an entry for each category used, up to index 4 for All.
	/// </summary>
	public void SetSettings(InGameAchievementManager.AchievementDifficultySettings newSettings)
	{
		if(achievementType == AchievementType.BigAchievement)
		{
			coins = newSettings.coins;
		}	
		else
		{
			coins = newSettings.miniCoins;
			xpGain = newSettings.miniGoalXP;
		}	
		iconMaterial = newSettings.displayIcons[(int)category].IconMaterial;
		iconTexture = newSettings.displayIcons[(int)category].Icon;
		greyIconMaterial = newSettings.greyDisplayIcons[(int)category].IconMaterial;
		greyIconTexture = newSettings.greyDisplayIcons[(int)category].Icon;
		backgroundTexture = newSettings.backgroundTexture;
	}
	
	/// <summary>
	/// Creates the list only once. Capacity is preset to countLimit only for unique-collection
	/// types with a positive limit; otherwise it starts at 0.
	/// </summary>
	private void InitialiseCollectedList()
	{
		if(collected == null)
		{
			int capacity = 0;
			if(countLimit > 0)
			{
				if(completionType == CompletionType.CollectionUnique || completionType == CompletionType.CollectionUniqueNoProgress || completionType == CompletionType.LevelCollectionUnique)
				{
					capacity = countLimit;
				}
			}
			collected = new List<float>(capacity);
		}
	}
	
	private void Awake()
	{
		InitialiseCollectedList();
		// Sets big achievements to defaultState; mini goals are left as they are, which is Dormant
		// on a new object.
		Reset(true, false);
	}
	
	private bool IsActiveInMode(GameModes mode)
	{
		// A null or empty mode list makes the achievement active in every mode.
		if(specificMode == null || specificMode.Length == 0)
		{
			return true;
		}
		for(int i=0; i<specificMode.Length; i++)
		{
			if(specificMode[i] == mode)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Unlike the overload below, this one ignores the game mode and completes only OnceOff; other
	/// types just report whether they are already complete.
	/// </summary>
	public bool CheckComplete()
	{
		if(state == AchievementState.Dormant)
		{
			return false;
		}
		if(state != AchievementState.Complete && completionType == CompletionType.OnceOff)
		{
			state = AchievementState.Complete;
			dirty = true;
		}
		return state == AchievementState.Complete;
	}
	
	private static bool debugAchievement = false;
	
	public bool CheckComplete(float value)
	{
		// Dormant, or active in another mode, returns false and leaves progress untouched; an
		// already complete achievement returns true before any change.
		if(state == AchievementState.Dormant)
			return false;
		
		if(!IsActiveInMode(GameModeManager.GetGameMode()))
			return false;
		
		if(state == AchievementState.Complete)
			return true;
	
		switch(completionType)
		{
			case CompletionType.OnceOff:
				state = AchievementState.Complete;
				dirty = true;
				break;
			
			case CompletionType.CollectionUnique:
			case CompletionType.CollectionUniqueNoProgress:
			case CompletionType.LevelCollectionUnique:
				if(collected != null)
				{
					// Repeats are ignored by exact float equality, e.g. limit 3 with values 1, 1,
					// 2, 5 collects {1, 2, 5} and completes on 5.
					if(!collected.Contains(value))
					{
						dirty = true;
						collected.Add(value);
					}
					if(collected.Count >= countLimit)
					{
						state = AchievementState.Complete;
					}
				}
				break;
			
			case CompletionType.Counter:
			case CompletionType.LifeCounter:
			case CompletionType.LevelCounter:
			case CompletionType.CounterNoProgress:
			case CompletionType.DamageCounter:
			case CompletionType.DamageCounterRecordProgress:
				dirty = true;
				// Example: limit 10, counter 8, value 5 gives 13, which is clamped to 10 and
				// completes.
				counter += value;
				if(counter >= countLimit)
				{
					counter = countLimit;
					state = AchievementState.Complete;
				}
				break;
			
			case CompletionType.ChainLimit:
				// Any positive value extends the streak by one and zero or less restarts it, e.g.
				// limit 3 with 1, 1, 0, 1, 1, 1 completes on the last value.
				if(value > 0)
				{
					counter += 1;
				}
				else
				{
					counter = 0;
				}
				if(counter >= countLimit)
				{
					dirty = true;
					counter = countLimit;
					state = AchievementState.Complete;
				}
				break;
			
			case CompletionType.OverLimit:
				// One value at or above the limit completes at once; nothing is kept between
				// calls.
				if(value >= countLimit)
				{
					dirty = true;
					state = AchievementState.Complete;
				}
				break;
			
			case CompletionType.OverLimitRecordProgress:
				if(value >= countLimit)
				{
					state = AchievementState.Complete;
				}
				dirty = true;
				// Stores the latest value capped at the limit, not the best one, e.g. limit 100:
				// 60 then 40 leaves counter at 40.
				counter = Mathf.Min(countLimit, value);
				break;
			
			case CompletionType.UnderLimit:
				// Completes on any value at or below the limit, e.g. limit 5 and value 3.
				if(value <= countLimit)
				{
					dirty = true;
					state = AchievementState.Complete;
				}
				break;
			
			case CompletionType.CollectionConsecutive:
			case CompletionType.CollectionConsecutiveRecordProgress:			
				if(collected != null)
				{
					// Values must each be one more than the previous. A value already in the run
					// is ignored, and a gap clears the run and restarts it with the new value,
					// e.g. limit 3: 4, 5, 7 leaves {7}, then 8, 9 completes.
					if(collected.Contains(value))
					{
						break;
					}
					if(collected.Count > 0)
					{
						if(collected[collected.Count-1] == (value-1))
						{
							collected.Add(value);
						}
						else
						{
							collected.Clear();
						}
					}
					if(collected.Count == 0)
					{
						collected.Add(value);
					}
					if(collected.Count >= countLimit)
					{
						state = AchievementState.Complete;
					}	
				}
				break;
		}
		return (state == AchievementState.Complete);
	}
	
	public bool IsActive()
	{
		return state == AchievementState.Active;
	}
	
	public bool IsComplete()
	{
		return state == AchievementState.Complete;
	}

	/// <summary>
	/// Always clears progress and the reported flag and marks the achievement dirty. State changes
	/// only for the selected kinds: big achievements go to defaultState and mini goals to Dormant.
	/// </summary>
	public void Reset(bool bigAchievements, bool miniGoal)
	{
		hasBeenReported = false;
		dirty = true;
		counter = 0;
		if(achievementType == AchievementType.BigAchievement && bigAchievements)
		{
			state = defaultState;
		}
		if(achievementType == InGameAchievement.AchievementType.MiniGoal && miniGoal)
		{
			state = AchievementState.Dormant;
		}
		if(collected != null)
		{
			collected.Clear();
		}
	}
	
	public void Deactivate(bool includingCompleted) 
    {
		// Complete achievements stay complete unless includingCompleted is true.
		if(includingCompleted || state == AchievementState.Active)
        {
			state = AchievementState.Dormant;
		}
	}
	
	public void Activate()
    {
		if(state == AchievementState.Dormant)
        {
			state = AchievementState.Active;
		}
	}
	
	public void Reset(CompletionType type)
    {
		if(completionType == type)
        {
			// Resets with big-achievement state only, so a mini goal of this type loses its
			// progress but keeps its state.
			Reset(true, false);
		}
	}
	
	public float GetOnlineCompletionPercentage()
	{
		float completion = GetCompletionPercentage();
		// With online progress off, partial progress is reported as 0 while full completion still
		// reports 100.
		if(!submitOnlineProgress && completion < 100.0f)
        {
			completion = 0.0f;
		}
		return completion;
	}
	
	public float GetCompletionPercentage()
    {
		if(state == AchievementState.Complete)
        {
			return 100.0f;
		}
		switch(completionType)
        {
			case CompletionType.OnceOff:
			case CompletionType.UnderLimit:
			case CompletionType.OverLimit:
			case CompletionType.LifeCounter:
			case CompletionType.LevelCounter:
			case CompletionType.ChainLimit:
			case CompletionType.CounterNoProgress:
			case CompletionType.CollectionUniqueNoProgress:
			case CompletionType.CollectionConsecutive:
			case CompletionType.DamageCounter:
			case CompletionType.LevelCollectionUnique:
				return 0.0f;
			case CompletionType.Counter:
			case CompletionType.OverLimitRecordProgress:
			case CompletionType.DamageCounterRecordProgress:
				// Example: counter 3 with limit 12 gives 25.
				return 100.0f * (counter / countLimit);
			case CompletionType.CollectionUnique:
			case CompletionType.CollectionConsecutiveRecordProgress:
				if(collected != null)
                {
					float collectedCount = collected.Count;
					return 100.0f * Mathf.Min(1.0f, collectedCount / countLimit);
				}
				return 0.0f;
		}
		return 0.0f;
	}
	
	public void SetProgress(float completion, bool completed)
    {
        if (debugAchievement)
        {
            Debug.LogError("InGameAchievement.SetProgress()");
        }
		// Mini goals ignore reported progress. A completed report marks the achievement Complete
		// and reported.
		if(achievementType == InGameAchievement.AchievementType.MiniGoal)
        {
			return;
		}
		if(completed)
        {
			hasBeenReported = true;
			if(debugAchievement)
			{
                Debug.LogError("InGameAchievement.SetProgress() completed == true, setting state to Completed");
			}
			state = AchievementState.Complete;
			return;
		}
		completion /= 100.0f;
		switch(completionType)
        {
			case CompletionType.OnceOff:
			case CompletionType.UnderLimit:
			case CompletionType.OverLimit:
			case CompletionType.LifeCounter:
			case CompletionType.LevelCounter:
			case CompletionType.ChainLimit:
			case CompletionType.CounterNoProgress:
			case CompletionType.CollectionUniqueNoProgress:
			case CompletionType.CollectionConsecutive:
			case CompletionType.DamageCounter:
			case CompletionType.LevelCollectionUnique:
			case CompletionType.CollectionConsecutiveRecordProgress:
				break;
			case CompletionType.Counter:
			case CompletionType.OverLimitRecordProgress:
			case CompletionType.DamageCounterRecordProgress:
				// The percentage is turned back into a whole count, e.g. 37.5% of 10 gives 3.75,
				// truncated to 3.
				counter = (int)(completion * countLimit);
                if (debugAchievement)
                {
				    Debug.LogError("InGameAchievement.SetProgress() progress set to " + counter);
                }
				break;
			case CompletionType.CollectionUnique:
				break;
		}
	}
	
	private string GetPlayerPrefsKey(string playerID)
    {
		// Example: player "p1" and achievement "a2" give the key "ACHIEVEMENTp1a2".
		return "ACHIEVEMENT" + playerID + achievementID;
	}
	
	private string GetPlayerPrefsCRCKey(string playerID)
    {
		return "ACHIEVEMENT_CRC" + playerID + achievementID;
	}
	
	public void DeleteSaveData(string playerID, string deviceID, bool playerIDAuthenticed)
    {
        if (debugSave)
        {
            Debug.LogError("InGameAchievement.DeleteSaveData(): deleting key " + GetPlayerPrefsKey(playerID) + " and crc key " + GetPlayerPrefsCRCKey(playerID));
        }
        PlayerPrefs.DeleteKey(GetPlayerPrefsKey(playerID));
        PlayerPrefs.DeleteKey(GetPlayerPrefsCRCKey(playerID));
	}
	
	/// <summary>
	/// Writes tag/value pairs: the ID, the state as its enum name, the counter as a float, then the
	/// collected count followed by each value, then the end tag. collected must already exist,
	/// which Awake or Read ensures.
	/// </summary>
	public void Write(ref BinaryWriter writer)
    {
        if (debugSave)
        {
            Debug.Log("InGameAchievement.Write(): save achievement " + achievementID);
        }
		writer.Write(ID_ACHIEVEMENT_ID);
		writer.Write(achievementID);
		
		writer.Write(ID_STATE);
		writer.Write(state.ToString());
		
		writer.Write(ID_COUNTER);
		writer.Write(counter);
		
		writer.Write(ID_COLLECTED);
		writer.Write(collected.Count);
		for(int i=0; i<collected.Count; i++)
		{
			writer.Write(collected[i]);
		}
		writer.Write(ID_ACHIEVEMENT_END);
		dirty = false;
	}
	
	/// <summary>
	/// A null achievement lets a caller read past one record, discarding its values. Otherwise the
	/// achievement is fully reset first, so mini goals start Dormant and loaded values replace
	/// rather than add to old ones.
	/// </summary>
	public static void Read(InGameAchievement achievement, ref BinaryReader reader)
	{
		if(achievement != null)
		{
			achievement.InitialiseCollectedList();
			achievement.Reset(true, true);
		}
	
		bool noErrors = true;	
		
		while(noErrors)
		{
			// ID_ACHIEVEMENT_ID has no case, so its tag and then the saved ID string are each read
			// as an unmatched id and skipped; the saved ID is not checked against this
			// achievement.
			string id = reader.ReadString();
			switch(id)
			{
				case ID_STATE:
					// Enum.Parse throws on an unknown state name. Only a saved Complete is kept;
					// any other saved state becomes defaultState.
					AchievementState state = (AchievementState)Enum.Parse(typeof(AchievementState), reader.ReadString());
					if(achievement != null)
					{
                        if (state == AchievementState.Complete)
                        {
						    achievement.state = state;
                        }
                        else
                        {
                            achievement.state = achievement.defaultState;
                        }   
		    		}
                    break;
				case ID_COUNTER:
					float counter = reader.ReadSingle();
					if(achievement != null)
					{
						achievement.counter = counter;
					}
					break;
				case ID_COLLECTED:
					int count = reader.ReadInt32();
					for(int i=0; i<count; i++)
					{
						float collected = reader.ReadSingle();
						if(achievement != null)
						{
							achievement.collected.Add(collected);
						}
					}
					break;
				case ID_ACHIEVEMENT_END:
					noErrors = false;
					break;
			}
		}
		if(achievement != null)
		{
			// The loaded values now match what is stored, so nothing is pending a write.
			achievement.dirty = false;
		}
	}
	
	public bool IsDirty()
	{
		return dirty;
	}
	
	/// <summary>
	/// Set true by SetProgress when a completed report arrives and cleared by Reset.
	/// </summary>
	public bool HasBeenReported
	{
		get 
		{ 
			return hasBeenReported;  
		} 
		
		set 
		{ 
			hasBeenReported = value;  
		}
	}
	
	private bool switcher = true;
	
	private void OnEditorGUI()
	{
		// In the editor outside play mode, each call toggles the local position between (1,1,1)
		// and the origin.
		if(Application.isEditor && Application.isPlaying == false)
		{
			if(switcher)
			{
				this.gameObject.transform.localPosition = Vector3.one;
			}
			else
			{
				this.gameObject.transform.localPosition = Vector3.zero;
			}
			
			switcher = !switcher;
		}
	}
}
