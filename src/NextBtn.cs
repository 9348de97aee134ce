/*
 * Drives a level-end button that shows either a next label or a collect label with the chapter
 * reward, and plays a coin-flight effect. OnEnable caches the Button and Image, re-enables the
 * image that PlayCoinAnimation hides and makes the button clickable; OnDisable makes it
 * unclickable. PlayCoinAnimation spawns five coins near coinGeneratePlace that fly along a curve
 * to coinTarget while scaling and fading, staggered 0.02 s apart.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;
using GUIToolkit;

public class NextBtn : MonoBehaviour
{

	[SerializeField]
	private GameObject nextTextObj;
	[SerializeField]
	private GameObject collectObj;
	[SerializeField]
	private RectTransform coinGeneratePlace;
	[SerializeField]
	private GameObject coinPrefab;
	[SerializeField]
	private Transform coinTarget;
	[SerializeField]
	private Text collectText;


	private Image btnImg;
	private Button btn;

	private float duration = 0.4f;
		
	/// <summary>
	/// Falls back to the Text on collectObj when none is assigned in the inspector.
	/// </summary>
	private Text CollectText
	{
		get
		{
			if (collectText == null)
			{
				collectText = this.collectObj.GetComponent<Text> ();
			}

			return collectText;
		}
	}

	public void SetViewAsNext()
	{
		nextTextObj.SetActive (true);
		collectObj.SetActive (false);
	}

	public void SetViewAsLevelCompleted()
	{
		nextTextObj.SetActive (true);
		collectObj.SetActive (false);
	}

	public void SetViewAsCollectBonusLevelCompleted()
	{
		nextTextObj.SetActive (false);
		collectObj.SetActive (true);

		CollectText.text = string.Format("{0} ",SingleInstance<GameConfig>.Instance.ChapterRewardCoins);
	}

	void OnEnable()
	{
		if (btn == null)
		{
			btn = GetComponent<Button> ();
		}
			
		if (btnImg == null)
		{
			btnImg = GetComponent<Image> ();
		}

		if (btnImg.enabled == false)
		{
			btnImg.enabled = true;
		}
			
		btn.interactable = true;
	}

	void OnDisable()
	{
		if (btn == null)
		{
			btn = GetComponent<Button> ();
		}
			
		btn.interactable = false;
	}

	public void PlayCoinAnimation()
	{
		// btnImg is cached in OnEnable, so this needs the button to have been enabled before.
		btnImg.enabled = false;
		collectObj.SetActive (false);

		// Offsets run from minus to plus half the place's width on both axes: a 200-wide place
		// gives offsets from -100 to 100.
		var xrange = coinGeneratePlace.rect.width*0.5f;

		var startxrange = - xrange;

		var totalNumber = 5;

		for (var i = 0; i < totalNumber; ++i)
		{
			var newGobj = Object.Instantiate (coinPrefab);
			newGobj.transform.SetParent (transform,false);
			newGobj.transform.localPosition = Vector3.zero;
			newGobj.transform.localScale = Vector3.one*UnityEngine.Random.Range (0.45f, 0.55f);
            var rt = (RectTransform)newGobj.transform;
            var image = newGobj.GetComponent<Image>();
            rt.anchoredPosition = new Vector2(coinGeneratePlace.anchoredPosition.x + UnityEngine.Random.Range(startxrange, xrange), coinGeneratePlace.anchoredPosition.y + UnityEngine.Random.Range(startxrange, xrange));
			newGobj.SetActive (true);
			var startPos = newGobj.transform.position;
			var targetPos = coinTarget.position;
			var mid = Vector3.zero;
			// The curve's control point: offsetMid takes the lower x and y of the two ends, and
			// mid lies 60% from it toward the midpoint. Start (0,10) and target (10,0) give
			// offsetMid (0,0), midpoint (5,5) and mid (3,3), bowing the path down and left.
			var offsetMid = new Vector3(Mathf.Min(startPos.x,targetPos.x),Mathf.Min(startPos.y,targetPos.y),startPos.z);
			var mmid = Vector3.Lerp (startPos, targetPos, 0.5f);
			mid = Vector3.Lerp (offsetMid, mmid, 0.6f);
			var coinPath = GUIBezierPathTool.bezierPathForPoints(new Vector3[] { startPos, mid, targetPos }, 5);
			var coinMoveSequence = DOTween.Sequence ();
			for (int j = 0; j < coinPath.Length; j++)
			{
				// Each segment gets an equal share of 0.4 s, so the flight lasts 0.4 s whatever
				// number of points the path has.
				coinMoveSequence.Append (newGobj.transform.DOMove (coinPath [j], duration / coinPath.Length));
			}

			coinMoveSequence.AppendCallback (() =>
				{
					SingleInstance<CoinSoundControl>.Instance.PlayCoinDoneSound (0);
					Destroy (newGobj, 0.1f);
				});

			// Coin i starts i x 0.02 s late; the move, scale, fade and launch sound all share this
			// delay.
			coinMoveSequence.SetDelay (i * 0.02f);

			SingleInstance<CoinSoundControl>.Instance.PlayCoinSound (i * 0.02f);

			var coinScaleSequence = DOTween.Sequence ();
			coinScaleSequence.Append (rt.DOScale (Vector3.one * 0.7f, duration));
			coinScaleSequence.SetDelay (i * 0.02f);

			var coinImageFadeSequence = DOTween.Sequence ();
			coinImageFadeSequence.Append (image.DOFade (1, duration * 0.5f));
			coinImageFadeSequence.Append (image.DOFade (0, duration * 0.5f));
			coinImageFadeSequence.SetDelay (i * 0.02f);

		}
	}
}
