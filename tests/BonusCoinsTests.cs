using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BonusCoinsTests
{
	// On the coin prefab: notes each coin as AutoPickup reaches it.
	class AutoPickupRecorder : MonoBehaviour
	{
		public static List<string> picked = new List<string>();

		void AutoPickup(int index)
		{
			picked.Add(index + ":" + GetComponent<PickupBonusCoinSingle>().coinValue + "@" + transform.position);
		}
	}

	/// <summary>
	/// Coin values always add up to the shown reward: 4 + 2 + 2 + 2 = 10; with the mint at 2, 10
	/// coins show r20 as 6 + 7 × 2; 3 coins give three coins of 1, fewer than maxCount 5.
	/// </summary>
	[Theory]
	[InlineData(10, 4, false, "r10", new[] { 4, 2, 2, 2 })]
	[InlineData(10, 4, true, "r20", new[] { 6, 2, 2, 2, 2, 2, 2, 2 })]
	[InlineData(3, 5, false, "r3", new[] { 1, 1, 1 })]
	public void CalloutSpawnsCoinsThatAddUpToTheReward(int coins, int maxCount, bool useCoinMint, string shown, int[] coinValues)
	{
		GameObject coin = new GameObject("Coin");
		coin.AddComponent<PickupBonusCoinSingle>();
		coin.AddComponent<AutoPickupRecorder>();
		GameObject go = new GameObject("Callout");
		BonusCoinsRewardCallout callout = go.AddComponent<BonusCoinsRewardCallout>();
		callout.prefab = coin;
		callout.maxCount = maxCount;
		callout.coinValueText = go.AddComponent<TextMesh>();
		GameObject spawnPoint = new GameObject("SpawnPoint");
		spawnPoint.transform.position = new Vector3(1, 2, 3);
		List<string> expected = new List<string>();
		for (int i = 0; i < coinValues.Length; i++)
		{
			expected.Add(i + ":" + coinValues[i] + "@(1.0, 2.0, 3.0)");
		}

		Wallet.SetCoinMintValue(2);
		AutoPickupRecorder.picked.Clear();
		// A frame before Initialise must spawn nothing.
		Scene.Frame(callout);
		Assert.Empty(AutoPickupRecorder.picked);
		// A second Initialise and Spawn spawn a fresh set.
		for (int round = 0; round < 2; round++)
		{
			AutoPickupRecorder.picked.Clear();
			callout.Initialise(coins, useCoinMint);
			callout.Spawn(spawnPoint.transform);
			for (int frame = 0; frame < 12; frame++)
			{
				Scene.Frame(callout);
			}
			Assert.Equal(shown, callout.coinValueText.text);
			Assert.Equal(expected, AutoPickupRecorder.picked);
		}
		// The mint value is static, so it is set back to 1 for the other tests.
		Wallet.SetCoinMintValue(1);
	}
}
