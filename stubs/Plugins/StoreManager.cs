// Stand-in for the billing plugin (StoreManager): the store answers unpaid, so a purchase unlocks
// nothing. Only a test's own call may set nextPurchasePaid; then Buy ends in PlayerData.PremiumBought.
using UnityEngine;

public static class StoreManager
{
	public static bool nextPurchasePaid;

	public static void Create()
	{
		Debug.Log("[Store] Create");
	}

	public static void InitIAP()
	{
		Debug.Log("[Store] InitIAP");
	}

	public static void Buy()
	{
		if (nextPurchasePaid)
		{
			nextPurchasePaid = false;
			Debug.Log("[Store] purchase paid");
			PlayerData.PremiumBought();
		}
		else
		{
			Debug.Log("[Store] purchase refused: unpaid");
		}
	}

	public static void Restore()
	{
		Debug.Log("[Store] restore: no purchases to restore");
	}

	public static bool CanRestore()
	{
		return true;
	}
}
