/*
 * Shrinks this UI element to zero over 0.15 seconds when the home view signals that it is about to
 * disappear.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class StarBtn : MonoBehaviour
{
	private RectTransform rt;

	void Start()
	{
		rt = GetComponent<RectTransform>();
		SingleInstance<HomeViewController>.Instance.onViewWillDisAppear += onViewDisappear;
	}
	private void onViewDisappear()
	{
		rt.DOScale(Vector3.zero, 0.15f);
	}
}
