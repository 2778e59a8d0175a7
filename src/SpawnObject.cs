using UnityEngine;

// Spawns count copies of prefab at spawnTransform: the first on Spawn(), then one each Update frame.
public class SpawnObject : MonoBehaviour
{
	public GameObject prefab;
	public int count = 1;
	public Transform spawnTransform;

	private int spawned = 0;
	private bool spawningSet = false;

	public virtual GameObject Spawn()
	{
		// A call from outside the set starts a fresh one.
		if (!spawningSet)
		{
			spawned = 0;
		}
		spawned++;
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.position = spawnTransform.position;
		return go;
	}

	public virtual void Update()
	{
		if (spawned == 0 || spawned >= count)
		{
			return;
		}
		spawningSet = true;
		Spawn();
		spawningSet = false;
	}
}
