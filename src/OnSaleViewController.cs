/*
 * Sale popup that buys through GUIIAPHandler and removes itself from the view stack once the
 * purchase succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnSaleViewController : MonoBehaviour, IPopupView
{
	public void Buy(int purchaseId)
	{
		// Subscribed before BuyItem so it runs together with the reward handler; the event clears
		// it after one success or failure.
		EVVOTEC.InAppPurchase.GUIInAppPurchase.Instance.PurchaseProcessSuccessEvent += () =>
		{
			closeViewOnSale();
		};
		SingleInstance<GUIIAPHandler>.Instance.BuyItem(purchaseId);
	}
	void OnEnable()
	{
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(this.gameObject);
	}
	public void CloseView()
	{
		gameObject.SetActive(false);
	}
	public void closeViewOnSale()
	{
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
	}
}
