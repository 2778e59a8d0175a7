// Plays the Unity host's part for the scripts in src/: builds one small scene in code, runs the
// engine's calls on it (Awake and OnEnable as components are added, Start, Update frames on the
// enabled behaviours, a collision and a trigger) and prints what came of them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Program
{
	// On the coin prefab: shows each coin that the callout hands AutoPickup.
	public class CoinPickup : MonoBehaviour
	{
		private void AutoPickup(int index)
		{
			Console.WriteLine("Coin " + index + " worth " + GetComponent<PickupBonusCoinSingle>().coinValue + " at " + transform.position);
		}
	}

	/// <summary>
	/// Run reaches only behaviours added through Add or Load, so the Camera, AudioSource and
	/// TextMesh get no Start or Update.
	/// </summary>
	private static List<MonoBehaviour> scene = new List<MonoBehaviour>();

	/// <summary>
	/// Fields the caller sets land after AddComponent returns, so Awake and OnEnable see defaults;
	/// Start, sent later by Run, sees them.
	/// </summary>
	private static T Add<T>(GameObject go) where T : MonoBehaviour, new()
	{
		T behaviour = go.AddComponent<T>();
		scene.Add(behaviour);
		return behaviour;
	}

	// Loads a prefab into the scene, as Unity loads one: Awake sees the inspector values.
	private static T Load<T>(GameObject prefab) where T : MonoBehaviour
	{
		T behaviour = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<T>();
		scene.Add(behaviour);
		return behaviour;
	}

	private static void Run(string method)
	{
		foreach (MonoBehaviour behaviour in scene)
		{
			if (behaviour.enabled)
			{
				// SendMessage reaches every component on the object, so two scene behaviours
				// sharing one object would each get the call twice.
				behaviour.gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static void Main()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.aspect = 1.5f;
		AspectToFOV aspectToFOV = Add<AspectToFOV>(cameraObject);
		// Aspect 1.5 lies midway between the keys, so Start sets fov 65 and orthographicSize 6.
		aspectToFOV.aspectToFOV = new AnimationCurve(new Keyframe(1.25f, 70), new Keyframe(1.75f, 60));
		aspectToFOV.aspectToSize = new AnimationCurve(new Keyframe(1.25f, 7), new Keyframe(1.75f, 5));

		GameObject crate = new GameObject("Crate");
		crate.AddComponent<AudioSource>();
		ImpactSound impactSound = Add<ImpactSound>(crate);
		impactSound.impactSound = new AudioClip { name = "thud" };
		impactSound.minVolumeImpactForce = 1;
		impactSound.maxVolumeImpactForce = 11;

		GameObject intMapPrefab = new GameObject("Achievement IDs");
		intMapPrefab.AddComponent<IDMapStringInt>().achievementIDMap = new[]
		{
			new IDMapStringInt.IDMapEntry { gameId = "first_win", mappedId = 101 },
			new IDMapStringInt.IDMapEntry { gameId = "sharpshooter", mappedId = 102 }
		};
		IDMapStringInt intMap = Load<IDMapStringInt>(intMapPrefab);
		GameObject stringMapPrefab = new GameObject("Leaderboard IDs");
		stringMapPrefab.AddComponent<IDMapStringString>().achievementIDMap = new[]
		{
			new IDMapStringString.IDMapEntry { gameId = "first_win", mappedId = "com.example.first_win" }
		};
		IDMapStringString stringMap = Load<IDMapStringString>(stringMapPrefab);

		Store store = Add<Store>(new GameObject("Store"));
		store.storeItems = new[] { new StoreItem { productID = "gems" }, new StoreItem { productID = "coin_doubler" } };

		GameObject coin = new GameObject("Coin");
		coin.AddComponent<PickupBonusCoinSingle>();
		coin.AddComponent<CoinPickup>();
		GameObject calloutObject = new GameObject("Bonus Coins Callout");
		BonusCoinsRewardCallout callout = Add<BonusCoinsRewardCallout>(calloutObject);
		callout.prefab = coin;
		callout.maxCount = 4;
		callout.coinValueText = calloutObject.AddComponent<TextMesh>();
		GameObject coinSpawn = new GameObject("Coin Spawn");
		coinSpawn.transform.position = new Vector3(0, 1, 0);

		GameObject achievementPrefab = new GameObject("Sharpshooter");
		InGameAchievement sharpshooterPrefab = achievementPrefab.AddComponent<InGameAchievement>();
		sharpshooterPrefab.achievementID = "sharpshooter";
		sharpshooterPrefab.achievementType = InGameAchievement.AchievementType.BigAchievement;
		sharpshooterPrefab.completionType = InGameAchievement.CompletionType.Counter;
		sharpshooterPrefab.countLimit = 3;
		InGameAchievement sharpshooter = Load<InGameAchievement>(achievementPrefab);

		// Sent only after every field above is set; Store.Start walks storeItems, which must not
		// be null by then.
		Run("Start");
		Console.WriteLine("ID maps: sharpshooter -> " + intMap.GetMappedIDFromGameID("sharpshooter") + ", 101 -> " + intMap.GetGameIDFromMappedID(101)
			+ ", first_win -> " + stringMap.GetMappedIDFromGameID("first_win") + ", unknown -> " + intMap.GetMappedIDFromGameID("unknown"));
		Console.WriteLine("Store (" + Contents.content + " edition): purchases available " + store.PurchasesAvailable + ", item data received " + store.ItemDataReceived);
		store.PurchaseProduct("gems", 5);
		Console.WriteLine("Store: gems bought " + Store.GetStoreItem("gems").quantityBought);

		crate.SendMessage("OnCollisionEnter", new Collision { impactForceSum = new Vector3(3, 4, 0) });
		crate.SendMessage("OnTriggerEnter", new Collider());

		// BonusCoinsTests expects this call, with maxCount 4, to give coins worth 4, 2, 2, 2 and
		// show r10.
		callout.Initialise(10, false);
		callout.Spawn(coinSpawn.transform);
		Console.WriteLine("Callout shows " + callout.coinValueText.text);

		// ComponentTests shows 1.505 too close to 1.5 to refit, so frame 1 keeps fov 65; 1.6 and
		// 2.0 refit.
		float[] aspects = { 1.5f, 1.505f, 1.6f, 2.0f };
		for (int frame = 0; frame < aspects.Length; frame++)
		{
			camera.aspect = aspects[frame];
			Run("Update");
			// Counter with limit 3 gains 1 a frame: 33%, 67%, then 100% and complete from frame 2.
			sharpshooter.CheckComplete(1);
			Console.WriteLine("Frame " + frame + ": aspect " + camera.aspect + " -> fov " + camera.fov + ", orthographicSize " + camera.orthographicSize
				+ "; sharpshooter " + sharpshooter.GetCompletionPercentage().ToString("F0") + "%" + (sharpshooter.IsComplete() ? ", complete" : ""));
		}
	}
}
