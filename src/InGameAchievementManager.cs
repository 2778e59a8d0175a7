using UnityEngine;

public class InGameAchievementManager : MonoBehaviour
{
	[System.Serializable]
	public class AchievementIcon
	{
		public Material IconMaterial;
		public Texture Icon;
	}

	// What an achievement of one difficulty gives, and its icons by AchievementCategory.
	[System.Serializable]
	public class AchievementDifficultySettings
	{
		public int coins;
		public int miniCoins;
		public int miniGoalXP;
		public AchievementIcon[] displayIcons;
		public AchievementIcon[] greyDisplayIcons;
		public Texture backgroundTexture;
	}
}
