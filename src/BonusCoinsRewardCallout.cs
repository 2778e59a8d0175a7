/*
 * Splits a coin reward across spawned pickups. Initialise computes a per-pickup value and a
 * remainder, scaled by the coin mint value when requested. Each Spawn then gives a pickup its
 * value, with the remainder going to the first one, and sends it an auto-pickup message.
 * Initialise must run before spawning.
 */
using UnityEngine;

// Spawns n coins representing the total value of 'coins'
public class BonusCoinsRewardCallout : SpawnObject
{
	public TextMesh coinValueText;
	int coins = 0;

	public int maxCount;

	private bool useCoinMint;
	private int usedCoinValue;

	int valuePerSpawnedCoin = 0;
	int leftOverCoins = 0;

	bool first = true;

	int coinCount = 0;

	public void Initialise (int _coins, bool _useCoinMint)
	{
		coinCount = 0;
		useCoinMint = _useCoinMint;
		coins = _coins;

		first = true;

		count = maxCount;

		if (useCoinMint)
		{
			int coinMintValue = Wallet.GetCoinMintValue ();
			usedCoinValue = coins * coinMintValue;
			count = count * coinMintValue;
		}
		else
		{
			usedCoinValue = coins;
		}

		// With usedCoinValue 10 and count 3, each pickup is worth 3, leaving 1 for the first
		// pickup, which gets 4.
		valuePerSpawnedCoin = usedCoinValue / count;

		leftOverCoins = usedCoinValue % count;

		// With a total below count, such as 2 for 3 pickups, only 2 pickups are spawned, each
		// worth 1.
		if (valuePerSpawnedCoin == 0)
		{
			count = leftOverCoins;
			valuePerSpawnedCoin = 1;
			leftOverCoins = 0;
		}

		coinValueText.text = "r" + usedCoinValue.ToString ();

	}

	public override void Update ()
	{
		base.Update ();
	}

	public void Spawn(Transform coinSpawn)
	{
		spawnTransform = coinSpawn;
		Spawn ();
	}

	public override GameObject Spawn ()
	{
		GameObject go = base.Spawn ();

		PickupBonusCoinSingle pickupBonusCoinSingle = go.GetComponent<PickupBonusCoinSingle> ();
		if (pickupBonusCoinSingle != null )
		{
			if (first)
			{
				first = false;
				pickupBonusCoinSingle.coinValue = valuePerSpawnedCoin + leftOverCoins;
			} 
			else
				pickupBonusCoinSingle.coinValue = valuePerSpawnedCoin;
		}
		// coinCount passes the pickup's spawn order to AutoPickup.
		go.SendMessage ("AutoPickup", coinCount , SendMessageOptions.DontRequireReceiver);

		coinCount++;
		return go;
	}
}
