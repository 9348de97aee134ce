/*
 * Shows a popup that offers coins for watching a rewarded video, and plays a coin-fly animation
 * when the video completes. OnEnable resets the one-shot flags, writes the message, pushes the
 * popup onto the UIViewController presenting stack and subscribes to the video completed and
 * interrupted events. OnDisable pops the popup and unsubscribes. A completed video spawns coins,
 * then closes the view after the animation. An interrupted video closes the view at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GUIToolkit;

public class RewardVideoFreeCoinView : MonoBehaviour, IPopupView {
	[SerializeField]
	private ICloseView closeViewHandler;

	[SerializeField]
	private RectTransform coinGeneratePlace;

	[SerializeField]
	private GameObject coinPrefab;

	[SerializeField]
	private Text msg;

	[SerializeField]
	private RectTransform coinRect;
	Transform selfTranfsorm;
	bool didClose;
	bool didShowVideo;
	// Use this for initialization
	void Awake()
	{
		selfTranfsorm = transform;
	}

	void OnEnable()
	{
		// Falls back to an ICloseView on the same GameObject when none was assigned in the
		// inspector.
		if (closeViewHandler == null)
		{
			closeViewHandler = GetComponent<ICloseView>();
		}
		didClose = false;
		didShowVideo = false;
		setupMsg();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
		SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted += PlayCoinAnimation;
		SingleInstance<GUIEventHandler>.Instance.onRewardVideoInterrupted += CloseAnyway;
	}

	void OnDisable() 
	{
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
		SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted -= PlayCoinAnimation;
		SingleInstance<GUIEventHandler>.Instance.onRewardVideoInterrupted -= CloseAnyway;
	}

	/// <summary>
	/// Moves coinRect horizontally by the digit count of VideoRewardCoins; for example 250 has
	/// three digits and gives (0,35). A value of 0, a negative value or one of a million or more
	/// matches no branch, so coinRect keeps its previous position.
	/// </summary>
	void setupMsg()
	{
		msg.text = string.Format("Get {0}     free for watching a video!", SingleInstance<GameConfig>.Instance.VideoRewardCoins);
		if (SingleInstance<GameConfig>.Instance.VideoRewardCoins > 0 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 10){

			coinRect.anchoredPosition = new Vector2(-35, 35);
		} else if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 10 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 100){
			
			coinRect.anchoredPosition = new Vector2(-18, 35);
		} else if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 100 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 1000) {
			
			coinRect.anchoredPosition = new Vector2(0, 35);
		} else if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 1000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 10000) {
			
			coinRect.anchoredPosition = new Vector2(16, 35);
		} else if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 10000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 100000) {
			
			coinRect.anchoredPosition = new Vector2(33, 35);
		} else if (SingleInstance<GameConfig>.Instance.VideoRewardCoins >= 100000 && SingleInstance<GameConfig>.Instance.VideoRewardCoins < 1000000) {
			
			coinRect.anchoredPosition = new Vector2(51, 35);
		}
	}

	/// <summary>
	/// Guarded by didClose, so repeated taps call CloseView at most once per enable.
	/// </summary>
	public void close()
	{
		if (didClose)
		{
			return;
		}
		didClose = true;
		closeViewHandler.CloseView();
	}

	/// <summary>
	/// Setting didClose here makes later close() calls no-ops, so the popup cannot be dismissed
	/// while the video is pending. The outcome arrives through the completed or interrupted event
	/// subscribed in OnEnable.
	/// </summary>
	public void ShowVideo()
	{
		if (didShowVideo)
		{
			return;
		}
		didShowVideo = true;
		didClose = true;
		SingleInstance<AdController>.Instance.TryShowRewardVideo();
	}

	public void CloseView()
	{
		close();
	}

	/// <summary>
	/// Spawns five coins at random points around coinGeneratePlace and flies each one along a curve
	/// to the object tagged CoinTarget. Such an object must exist, because its transform is read
	/// without a null check.
	/// </summary>
	public void PlayCoinAnimation()
	{
		Rect r = coinGeneratePlace.rect;
		float halfw = r.width * 0.5f;
		float lowborder = -halfw;
		int coincount = 5;
		Transform coinTarget = GameObject.FindGameObjectWithTag("CoinTarget").transform;
		float duration =0.5f;
		for (int i = 0; i < coincount; i++)
		{
			GameObject cpainObj = Object.Instantiate(coinPrefab);
			// Passing false keeps local values, so the coin is placed in this popup's local space
			// rather than keeping a world position.
			cpainObj.transform.SetParent(selfTranfsorm,false);
			cpainObj.transform.localPosition  = Vector3.zero;
			cpainObj.transform.localScale = Vector3.one * Random.Range(0.7692308f, 0.7769231f);
			RectTransform coin_rt =(RectTransform)cpainObj.transform;
			Image img =cpainObj.GetComponent<Image>();
			
			// The offset on both axes is drawn from ±half the width of coinGeneratePlace.
			coin_rt.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + Random.Range(lowborder,halfw),coinGeneratePlace.anchoredPosition.y+Random.Range(lowborder,halfw));
			cpainObj.SetActive(true);

			Vector3 startPos =cpainObj.transform.position;
			Vector3 endPos = coinTarget.position;
			Vector3 controlPos = Vector3.zero;
			// The control point lies 60% of the way from the lower-left corner of the start/end
			// box toward their midpoint, which bows the path toward that corner.
			Vector3 lowPoint = new Vector3(Mathf.Min(startPos.x,endPos.x),Mathf.Min(startPos.y,endPos.y),startPos.z);
			Vector3 midPoint = Vector3.Lerp(startPos,endPos,0.5f);
			controlPos = Vector3.Lerp(lowPoint,midPoint,0.6f);

			Vector3[] wayPoints = GUIBezierPathTool.bezierPathForPoints(new Vector3[]{startPos,controlPos,endPos},5);

			Sequence s = DOTween.Sequence();
			for(int swayIndex = 0; swayIndex < wayPoints.Length; swayIndex++)
			{
				// Each waypoint gets an equal share of duration, so the whole path takes 0.5s
				// whatever the waypoint count.
				s.Append(cpainObj.transform.DOMove(wayPoints[swayIndex],duration/wayPoints.Length));
			}
			s.AppendCallback(()=>{
				SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound(0f);
				Destroy(cpainObj,0.1f);
			});
			// Staggers the coins by 0.02s each, so the fifth coin (i = 4) starts 0.08s after the
			// first. The coin sound uses the same delay.
			s.SetDelay(i*0.02f);
			SingleInstance<CoinSoundControl>.Instance.PlayCoinSound(i*0.02f);

			Sequence showAndHide = DOTween.Sequence();
			// Fades in over 0.4s, then out over 0.1s, matching the 0.5s flight.
			showAndHide.Append(img.DOFade(1,duration*0.8f));
			showAndHide.Append(img.DOFade(0,duration*0.2f));
			showAndHide.SetDelay(i*0.02f);
		}
		// Closes at 0.75s, after the last coin's flight (0.08s delay + 0.5s) has ended.
		Invoke("CloseAnyway",duration+0.25f);
	}

	/// <summary>
	/// Calls the handler directly, bypassing the didClose guard that ShowVideo has already set.
	/// </summary>
	void CloseAnyway()
	{
		closeViewHandler.CloseView();
	}
}
