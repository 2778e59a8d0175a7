using System.IO;
using UnityEngine;
using Xunit;
using AchievementType = InGameAchievement.AchievementType;
using CompletionType = InGameAchievement.CompletionType;

public class InGameAchievementTests
{
	static InGameAchievement Achievement(CompletionType completionType, int countLimit, AchievementType achievementType = AchievementType.BigAchievement)
	{
		return Scene.Load<InGameAchievement>(achievement =>
		{
			achievement.achievementID = "A1";
			achievement.achievementType = achievementType;
			achievement.completionType = completionType;
			achievement.countLimit = countLimit;
		});
	}

	/// <summary>
	/// Counter sums values, 1 + 2 = 3 of 4 is 75%; CollectionUnique counts distinct values, 1 and 2
	/// of 3 is 66.667%; the runs 1-2 then 4-5 make 2 of 3; in ChainLimit a 0 breaks the chain, and
	/// it shows 0% until complete; OverLimit needs at least the limit and UnderLimit at most;
	/// OverLimitRecordProgress keeps the last value, so 3 then 2 shows 50%, not 75%.
	/// </summary>
	[Theory]
	[InlineData(CompletionType.Counter, 4, new[] { 1f, 2f }, false, 75)]
	[InlineData(CompletionType.Counter, 4, new[] { 1f, 2f, 5f }, true, 100)]
	[InlineData(CompletionType.CounterNoProgress, 4, new[] { 1f, 2f }, false, 0)]
	[InlineData(CompletionType.CollectionUnique, 3, new[] { 1f, 1f, 2f }, false, 66.667)]
	[InlineData(CompletionType.CollectionUnique, 3, new[] { 1f, 1f, 2f, 3f }, true, 100)]
	[InlineData(CompletionType.CollectionConsecutiveRecordProgress, 3, new[] { 1f, 2f, 4f, 5f }, false, 66.667)]
	[InlineData(CompletionType.CollectionConsecutive, 3, new[] { 1f, 2f, 4f, 5f, 6f }, true, 100)]
	[InlineData(CompletionType.ChainLimit, 3, new[] { 1f, 1f, 0f, 1f, 1f }, false, 0)]
	[InlineData(CompletionType.ChainLimit, 3, new[] { 1f, -1f, 1f, 1f, 1f }, true, 100)]
	[InlineData(CompletionType.OverLimit, 5, new[] { 4f }, false, 0)]
	[InlineData(CompletionType.OverLimit, 5, new[] { 5f }, true, 100)]
	[InlineData(CompletionType.UnderLimit, 5, new[] { 6f }, false, 0)]
	[InlineData(CompletionType.UnderLimit, 5, new[] { 5f }, true, 100)]
	[InlineData(CompletionType.OverLimitRecordProgress, 4, new[] { 3f, 2f }, false, 50)]
	public void CheckCompleteFollowsTheCompletionType(CompletionType completionType, int countLimit, float[] values, bool complete, double percentage)
	{
		InGameAchievement achievement = Achievement(completionType, countLimit);
		bool completed = false;
		foreach (float value in values)
		{
			completed = achievement.CheckComplete(value);
		}
		Assert.Equal(complete, completed);
		Assert.Equal(percentage, achievement.GetCompletionPercentage(), 2);
	}

	[Fact]
	public void CheckCompleteWaitsWhileDormantOrOutsideItsModes()
	{
		InGameAchievement achievement = Achievement(CompletionType.OnceOff, 0);
		achievement.specificMode = new[] { GameModes.Survival };
		// Deactivate(false) leaves it dormant: CheckComplete fails with or without a value.
		achievement.Deactivate(false);
		Assert.False(achievement.CheckComplete(1));
		Assert.False(achievement.CheckComplete());
		achievement.Activate();
		Assert.False(achievement.CheckComplete(1));
		GameModeManager.SetGameMode(GameModes.Survival);
		Assert.True(achievement.CheckComplete(1));
		// The game mode is static; Campaign is put back for the other tests.
		GameModeManager.SetGameMode(GameModes.Campaign);

		InGameAchievement onceOff = Achievement(CompletionType.OnceOff, 0);
		onceOff.specificMode = new[] { GameModes.Survival };
		// CheckComplete without a value completes it even though the mode is now Campaign.
		Assert.True(onceOff.CheckComplete());
	}

	[Fact]
	public void OnlinePercentageIsZeroShortOfCompleteWithoutOnlineProgress()
	{
		InGameAchievement achievement = Achievement(CompletionType.Counter, 4);
		// Without online progress the online figure is 0 until complete; with it, 2 of 4 shows 50;
		// once complete it is 100 either way.
		achievement.submitOnlineProgress = false;
		achievement.CheckComplete(2);
		Assert.Equal(0, achievement.GetOnlineCompletionPercentage());
		achievement.submitOnlineProgress = true;
		Assert.Equal(50, achievement.GetOnlineCompletionPercentage());
		achievement.submitOnlineProgress = false;
		achievement.CheckComplete(2);
		Assert.Equal(100, achievement.GetOnlineCompletionPercentage());
	}

	[Fact]
	public void ResetActivateAndDeactivateMoveTheState()
	{
		InGameAchievement achievement = Achievement(CompletionType.Counter, 4);
		achievement.CheckComplete(4);
		achievement.Deactivate(false);
		Assert.True(achievement.IsComplete());
		achievement.Deactivate(true);
		Assert.False(achievement.IsComplete() || achievement.IsActive());
		achievement.Activate();
		Assert.True(achievement.IsActive());

		achievement.Reset(CompletionType.OnceOff);
		Assert.Equal(100, achievement.GetCompletionPercentage());
		achievement.Reset(CompletionType.Counter);
		Assert.Equal(0, achievement.GetCompletionPercentage());
		Assert.True(achievement.IsActive());

		InGameAchievement miniGoal = Achievement(CompletionType.Counter, 4, AchievementType.MiniGoal);
		Assert.False(miniGoal.IsActive());
		miniGoal.Activate();
		miniGoal.Reset(true, false);
		Assert.True(miniGoal.IsActive());
		miniGoal.Reset(false, true);
		Assert.False(miniGoal.IsActive());
	}

	[Fact]
	public void SetProgressAndSetSettingsTellBigAchievementsFromMiniGoals()
	{
		InGameAchievement achievement = Achievement(CompletionType.Counter, 4);
		InGameAchievement miniGoal = Achievement(CompletionType.Counter, 4, AchievementType.MiniGoal);
		miniGoal.Activate();
		foreach (InGameAchievement each in new[] { achievement, miniGoal })
		{
			// Only the big achievement takes the progress; SetProgress(0, true) completes and
			// reports it but leaves the mini goal incomplete.
			each.SetProgress(75, false);
		}
		Assert.Equal(75, achievement.GetCompletionPercentage());
		Assert.Equal(0, miniGoal.GetCompletionPercentage());
		achievement.SetProgress(0, true);
		miniGoal.SetProgress(0, true);
		Assert.True(achievement.IsComplete() && achievement.HasBeenReported);
		Assert.False(miniGoal.IsComplete());

		InGameAchievementManager.AchievementIcon[] icons = new InGameAchievementManager.AchievementIcon[6];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = new InGameAchievementManager.AchievementIcon { IconMaterial = new Material(), Icon = new Texture() };
		}
		InGameAchievementManager.AchievementDifficultySettings settings = new InGameAchievementManager.AchievementDifficultySettings
		{
			coins = 50, miniCoins = 5, miniGoalXP = 20, displayIcons = icons[0..3], greyDisplayIcons = icons[3..6], backgroundTexture = new Texture()
		};
		achievement.category = InGameAchievement.AchievementCategory.Armory;
		achievement.SetSettings(settings);
		miniGoal.SetSettings(settings);
		// A big achievement gets coins and no XP, a mini goal miniCoins and miniGoalXP; Armory
		// takes the third icon of each set, the mini goal the first display icon.
		Assert.Equal(new[] { 50, 0, 5, 20 }, new[] { achievement.Coins, achievement.XPGain, miniGoal.Coins, miniGoal.XPGain });
		Assert.Equal(new object[] { icons[2].IconMaterial, icons[2].Icon, icons[5].IconMaterial, icons[5].Icon, settings.backgroundTexture, icons[0].Icon },
			new object[] { achievement.IconMaterial, achievement.IconTexture, achievement.GreyIconMaterial, achievement.GreyIconTexture, achievement.BackgroundTexture, miniGoal.IconTexture });
	}

	[Fact]
	public void WriteThenReadRestoresTheSavedProgress()
	{
		InGameAchievement complete = Achievement(CompletionType.CollectionUnique, 2);
		complete.CheckComplete(1);
		complete.CheckComplete(2);
		InGameAchievement collecting = Achievement(CompletionType.CollectionUnique, 3);
		collecting.CheckComplete(7);
		collecting.Deactivate(false);
		InGameAchievement counting = Achievement(CompletionType.Counter, 4);
		counting.CheckComplete(3);
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		foreach (InGameAchievement each in new[] { complete, counting, collecting, counting })
		{
			each.Write(ref writer);
		}
		Assert.False(counting.IsDirty());

		stream.Position = 0;
		BinaryReader reader = new BinaryReader(stream);
		// The null slot still consumes counting's first record, so collecting reads the third
		// record and counting the fourth.
		InGameAchievement[] loaded = { Achievement(CompletionType.CollectionUnique, 2), null, Achievement(CompletionType.CollectionUnique, 3), Achievement(CompletionType.Counter, 4) };
		foreach (InGameAchievement each in loaded)
		{
			InGameAchievement.Read(each, ref reader);
		}
		Assert.True(loaded[0].IsComplete());
		Assert.True(loaded[2].IsActive());
		Assert.Equal(33.333, loaded[2].GetCompletionPercentage(), 2);
		Assert.Equal(75, loaded[3].GetCompletionPercentage());
		Assert.False(loaded[3].IsDirty());

		// Keys run prefix, player and ID together; only player P1's two keys are deleted.
		PlayerPrefs.SetInt("ACHIEVEMENTP1A1", 1);
		PlayerPrefs.SetInt("ACHIEVEMENT_CRCP1A1", 1);
		PlayerPrefs.SetInt("ACHIEVEMENTP2A1", 1);
		complete.DeleteSaveData("P1", "device", true);
		Assert.False(PlayerPrefs.HasKey("ACHIEVEMENTP1A1") || PlayerPrefs.HasKey("ACHIEVEMENT_CRCP1A1"));
		Assert.True(PlayerPrefs.HasKey("ACHIEVEMENTP2A1"));
	}
}
