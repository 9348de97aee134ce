/*
 * Wraps Unity IAP purchasing: on Start it fills iapids with product IDs and starts store
 * initialization, keeping the controller in static fields shared by all instances. BuyProductID
 * remembers the chosen product and starts the purchase. When the store calls ProcessPurchase, the
 * success callbacks a caller queued fire once and are cleared. The remembered product's receipt is
 * then sent to a verification server. IGetData retries that request, and on a "yes" reply it logs
 * the item and, once each, the first-purchase day and level through FlurryManager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Text;

using SimpleJSON;
using EVVOTEC.InAppPurchase;

namespace EVVOTEC.InAppPurchase
{
	public class GUIInAppPurchase : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Static, so the initialized store survives scene loads and is shared by every instance;
		/// IsInitialized requires both this and the extension provider.
		/// </summary>
		private static IStoreController m_StoreController;
		private static IExtensionProvider m_StoreExtensionProvider;

		/// <summary>
		/// One-shot: ProcessPurchase and DoPurchaseProcessSuccessEvent invoke and then null it, and
		/// OnPurchaseFailed nulls it, so subscribers must register again before each purchase.
		/// </summary>
		public Action PurchaseProcessSuccessEvent;
		/// <summary>
		/// Raised only by BuyProductID, when a purchase is requested before OnInitialized has
		/// stored the controller.
		/// </summary>
		public Action PurchaseProcessFailedNotInitializedEvent;

		public static GUIInAppPurchase THIS;
		/// <summary>
		/// Filled from iapids in InitializePurchasing; each ID is registered under the same name
		/// for both the Apple and Google stores.
		/// </summary>
		static string[] kProductIDConsumableArray;
		public string[] iapids;
		[SerializeField]
		private string verifyUrl = "http://203.0.113.10/WordServer/ws2.php?inapp_purchase_data={0}&inapp_data_signature={1}";
		/// <summary>
		/// Set in BuyProductID just before the purchase starts; PurchaseVerify reads its receipt
		/// and IGetData its product ID, so it always refers to the latest purchase request.
		/// </summary>
		private Product PurchasedProduct;
		public static GUIInAppPurchase Instance
		{
			get
			{
				if (THIS == null)
				{
					// Requires an active GameObject named "Singleton" with this component; if Find
					// returns null, the GetComponent call throws.
					THIS = GameObject.Find("Singleton").GetComponent<GUIInAppPurchase>();

				}
				return THIS;
			}
		}
		void Start()
		{
			// Each index lines up with iapCoinsNumber and iapRemoveAdFlag in GUIIAPHandler, so
			// reordering this list changes which reward each purchase grants.
			iapids = new string[]
					   {
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.adremove",/*0*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.tie1",/*1*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.tie3",/*2*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.tie5",/*3*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.tie10",/*4*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.tie20",/*5*/
						"word.search.connect.wordstacks.link.find.crossy.story.wordsstory.word.games.sp3",/*6*/
					   };
			if (m_StoreController == null)
			{ // 如果還沒初始化，就執行初始化
				InitializePurchasing();
			}
		}

		// [[IAP-2]] 初始化
		public void InitializePurchasing()
		{
			// Prevents the products from being registered a second time once the store is already
			// running.
			if (IsInitialized())
			{
				return;
			}
			// Create a builder, first passing in a suite of Unity provided stores.
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// 定義有多少種 IAP ID
			kProductIDConsumableArray = new string[iapids.Length];
			// Every ID is registered as Consumable, so the store lets the same product be bought
			// repeatedly.
			for (int i = 0; i < iapids.Length; i++)
			{
				kProductIDConsumableArray[i] = iapids[i];
				builder.AddProduct( //消耗性產品 = Consumable
					kProductIDConsumableArray[i],
					ProductType.Consumable,
					new IDs {
						/*--- 苹果 ---*/
						{kProductIDConsumableArray[i], AppleAppStore.Name},
						/*--- 谷歌 ---*/
						{kProductIDConsumableArray[i], GooglePlay.Name},
					}
				);
			}
			// Asynchronous: the result comes later through OnInitialized or OnInitializeFailed,
			// and until then BuyProductID takes its not-initialized branch.
			UnityPurchasing.Initialize(this, builder);
		}

		private bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}
		// [[IAP-3]] 購買指定 iap id 的道具
		public void BuyProductID(string productId)
		{
			if (IsInitialized())
			{
				// WithID gives null for an ID that InitializePurchasing did not register, which
				// leads to the failure log below.
				Product product = m_StoreController.products.WithID(productId);

				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					// 送出購買請求
					PurchasedProduct = product;
					// The outcome comes back through ProcessPurchase on success or
					// OnPurchaseFailed on failure.
					m_StoreController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");

				// Only this branch notifies callers; the branch for a missing or unavailable
				// product only logs and leaves the success subscribers registered.
				if (PurchaseProcessFailedNotInitializedEvent != null)
					PurchaseProcessFailedNotInitializedEvent();
			}
		}

		public void RestorePurchases()
		{
			// If Purchasing has not yet been set up ...
			if (!IsInitialized())
			{
				// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
				Debug.Log("RestorePurchases FAIL. Not initialized.");
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				// ... begin restoring purchases
				Debug.Log("RestorePurchases started ...");

				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions((result) =>
				{
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			}
			// Otherwise ...
			else
			{
				// We are not running on an Apple device. No work is necessary to restore purchases.
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		// [[IAP-3]] (原生層回呼 Unity 的函式) 初始化成功會進到這個 Function
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("OnInitialized: PASS");
			// Storing both makes IsInitialized true, which enables BuyProductID and
			// RestorePurchases.
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

		// [[IAP-2-Failed]] (原生層回呼 Unity 的函式)
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		// 購物成功後會發一個通知，這就是取得 Product，再根據收據服務端發道具
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			// Rewards are granted here, before server verification, so they do not wait for the
			// verification reply.
			if (PurchaseProcessSuccessEvent != null)
			{
				PurchaseProcessSuccessEvent();
				// Cleared so that a later purchase does not grant these rewards again.
				PurchaseProcessSuccessEvent = null;
			}

			if (PurchasedProduct != null)
			{
				try
				{
					// Verifies the receipt of the product saved by BuyProductID; exceptions
					// derived from SystemException are logged, so the method still returns
					// Complete.
					PurchaseVerify(PurchasedProduct.receipt);
				}
				catch (SystemException ex)
				{
					Debug.LogError(ex);
				}
			}
			else
			{
				Debug.LogError("IAP Completed But Purchased Product is null");
			}


			// Complete tells Unity IAP that the purchase has been handled and should not be
			// delivered again.
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Fires the success callbacks without any store transaction; GUIIAPHandler calls it when
		/// testIAP is set.
		/// </summary>
		public void DoPurchaseProcessSuccessEvent()
		{
			if (PurchaseProcessSuccessEvent != null)
			{
				PurchaseProcessSuccessEvent();
				PurchaseProcessSuccessEvent = null;
			}
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// Drops the queued reward handlers, so a failed purchase grants nothing and the
			// handlers do not fire on a later purchase.
			if (PurchaseProcessSuccessEvent != null)
			{
				PurchaseProcessSuccessEvent = null;
			}
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}

		// [[IAP-4]]
		private void PurchaseVerify(string receipt)
		{
			// The receipt is JSON whose Payload field is itself a JSON string; the json and
			// signature fields are read from that inner object.
			JSONNode receiptStr = JSON.Parse(receipt);
			JSONNode data = JSON.Parse(receiptStr["Payload"]);
			string jsonData = data["json"].Value;
			string signature = data["signature"].Value;

			// Both strings are UTF-8 encoded and then turned into Base64 for the query; for
			// example, the text "ab" becomes "YWI=".
			byte[] jsonByte = Encoding.UTF8.GetBytes(jsonData);
			byte[] signByte = Encoding.UTF8.GetBytes(signature);
			string jsonBase64 = Convert.ToBase64String(jsonByte);
			string signBase64 = Convert.ToBase64String(signByte);

			string url = verifyUrl;

			string getUrl = string.Format(url, jsonBase64, signBase64);
			StartCoroutine(IGetData(getUrl));
		}
		/// <summary>
		/// Number of extra attempts after the first failed request, so at most six requests are
		/// made in total.
		/// </summary>
		int maxReConnectTimes = 5;
		private string resultString = string.Empty;
		IEnumerator IGetData(string queryString)
		{

			// WWW sends a GET request; yielding on it pauses the coroutine until a response or an
			// error arrives.
			WWW www = new WWW(queryString);
			yield return www;
			if (www.error != null)
			{
				int retryCnt = 0;

				// Retries immediately, with no delay, until a request succeeds or all
				// maxReConnectTimes retries are used.
				while (www.error != null && retryCnt < maxReConnectTimes)
				{
					retryCnt++;
					www = new WWW(queryString);
					yield return www;
				}

				if (www.error != null)
				{
					resultString = "no";
				}

				yield return null;
			}

			resultString = www.text;
			// Only an exact "yes" reply counts as verified; any other reply logs nothing.
			if (string.Equals(resultString, "yes"))
			{
				// The last dot-separated segment of the product ID is the logged name; an ID
				// ending in ".tie5" logs "tie5".
				var productIDArr = PurchasedProduct.definition.id.Split('.');
				var productName = productIDArr[productIDArr.Length - 1];
				SingleInstance<FlurryManager>.Instance.LogPurchaseItem(productName);
				// The didReport flags make each first-purchase metric be logged only for the first
				// verified purchase.
				if (!SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseDay)
				{
					SingleInstance<FlurryManager>.Instance.LogFirstPurchaseDay(SingleInstance<GUIStatisticalData>.Instance.InstalledDays);
					SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseDay = true;
				}
				if (!SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseLevel)
				{
					SingleInstance<FlurryManager>.Instance.LogFirstPurchaseLevel(SingleInstance<GameData>.Instance.UnlockLevel);
					SingleInstance<GUIStatisticalData>.Instance.didReportFirstPurchaseLevel = true;
				}
			}
		}
	}
}
