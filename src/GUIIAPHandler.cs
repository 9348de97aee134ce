/*
 * Turns a purchase index into rewards. BuyItem subscribes OnPurchasedSuccess to the one-shot
 * success event of GUIInAppPurchase and then starts the matching store purchase, or fires the
 * event directly when testIAP is set. The handler grants the coins and may turn ads off.
 */
using UnityEngine;
using EVVOTEC.InAppPurchase;

public class GUIIAPHandler : SingleInstance<GUIIAPHandler>
{
	[SerializeField] private int purchasedIndex;
	/// <summary>
	/// Indexed like iapids: entry 2 grants 720 coins and entry 0 grants none.
	/// </summary>
	[SerializeField] int[] iapCoinsNumber =
	   {0,/*0*/ 240,/*1*/ 720,/*2*/ 1340,/*3*/ 2940,/*4*/ 6240,/*5*/ 400/*6*/,
	   };
	/// <summary>
	/// For each index, whether the purchase permanently turns ads off.
	/// </summary>
	[SerializeField] bool[] iapRemoveAdFlag =
	   {true,/*0*/ false,/*1*/ false,/*2*/ false,/*3*/ true,/*4*/ true,/*5*/ true/*6*/,
	   };

	public bool testIAP = false;
	void Awake()
	{
		SingleInstance<GUIIAPHandler>.Instance = this;
	}

	public void BuyItem(int idx)
	{
		if (idx < 0 || idx >= GUIInAppPurchase.Instance.iapids.Length)
			return;
		// Kept in a field because the success callback takes no arguments; a second BuyItem before
		// the first completes overwrites it.
		purchasedIndex = idx;
		GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += OnPurchasedSuccess;
		if (testIAP)
		{
			GUIInAppPurchase.Instance.DoPurchaseProcessSuccessEvent();
		}
		else
		{
			GUIInAppPurchase.Instance.BuyProductID(GUIInAppPurchase.Instance.iapids[idx]);
		}
	}

	private void OnPurchasedSuccess()
	{
		SingleInstance<GameData>.Instance.GetCoin(iapCoinsNumber[purchasedIndex]);
		// Index 0 grants zero coins, so no coin animation plays for it.
		if (iapCoinsNumber[purchasedIndex] > 0)
		{
			SingleInstance<UIViewController>.Instance.PlayCoinAnimation();
		}
		SingleInstance<GameData>.Instance.IAPCount+=1;
		if (!SingleInstance<AdController>.Instance.DontShowADEveryAgain && iapRemoveAdFlag[purchasedIndex])
		{
			SingleInstance<AdController>.Instance.DontShowADEveryAgain = true;
		}
	}
}
