using UnityEngine;

// One spawned bonus coin.
public class PickupBonusCoinSingle : MonoBehaviour
{
	public int coinValue = 1;
}
