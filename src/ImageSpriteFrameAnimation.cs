/*
 * Plays a frame animation on a UI Image by loading numbered sprites from Resources one at a time.
 * OnEnable waits delay seconds, then FireAnimation starts a self-rescheduling Invoke chain every
 * 1/FPS seconds. Each SpriteConversion runs any AnimationAction due at the current frame, loads
 * the sprite and advances. After the last frame the chain either loops or stops. When it stops, it
 * calls completion and then fades and/or destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ImageSpriteFrameAnimation : MonoBehaviour 
{
	public string imagePath;
	public int animationStartIndex;
	public int totalFramesCnt;
	public bool loop;
	public float FPS = 60;
	public bool autoDestroy = true;
	public bool fadeOut = true;
	public float fadeoutDuration = 0.5f;
    Image image;
	int cur;
	public System.Action completion;
	public float delay;
	List<AnimationAction> actions = new List<AnimationAction>(); 

	public void addAction(AnimationAction ac)
	{
		if (ac == null) 
		{
			return;
		}
		actions.Add(ac);
	}
	public void FireAnimation()
	{
		if(image == null)
		{image = GetComponent<Image>();}
		Invoke ("SpriteConversion", 1.0f/FPS);
	}
	void SpriteConversion()
	{
		if (cur == totalFramesCnt) 
		{
			cur = 0;
			if (!loop) 
			{
				if (completion != null) 
				{
					completion();
				}
				if (autoDestroy) 
				{
					if (fadeOut) 
					{
						image.DOFade (0, fadeoutDuration).OnComplete (() => 
						{ 
							Destroy (gameObject, 0.05f); 
						}); 
					} 
					else 
					{
						Destroy (gameObject);
					}
				}
				else if (fadeOut)
				{
					image.DOFade(0,fadeoutDuration);
				}
				return;
			}
		}
		// Sprite names follow the pattern imagePath(n). With animationStartIndex 3 and cur 2, this
		// loads imagePath + "(5)".
		string filePath = imagePath+ string.Format("({0})",animationStartIndex+cur);
		checkAnimationAction ();
		image.sprite = Resources.Load<Sprite>(filePath);
        cur += 1;
		Invoke ("SpriteConversion", 1.0f/FPS);
	}
	void checkAnimationAction()
	{
		for (int i = 0; i < actions.Count; i++)  
		{
			// The fractional position is mapped to a frame: 0.5 with 20 frames fires at cur 10.
			// DoAction's isDone flag stops it firing again on later loops.
			if ((int)(actions [i].actionPosition * totalFramesCnt) == cur) 
			{
				actions [i].DoAction ();
			}
		}
	}

	void OnEnable()
	{
		// Only in fade-without-destroy mode does the object survive a faded finish, so the first
		// sprite and full alpha are restored before replaying.
		if (fadeOut && !autoDestroy) {
			resetToBegin();
		}
		Invoke ("FireAnimation", delay);

	}

	void OnDisable()
	{
		CancelInvoke ("SpriteConversion");

	}

	void resetToBegin ()
	{
		Image im = GetComponent<Image> ();
		string filePath = imagePath + string.Format ("({0})", animationStartIndex);
		im.sprite = Resources.Load<Sprite> (filePath);
		Color c = im.color;
		c.a = 1;
		im.color = c;
	}
}

public class AnimationAction
{
	public float actionPosition;
	public System.Action todo;
	public bool isDone;
	public AnimationAction(float position, System.Action todo = null)
	{
		this.actionPosition = position;
		this.todo = todo;
	}
	public void DoAction()
	{
		if (isDone) 
		{
			return;
		}
		if (todo != null) 
		{
			todo ();
		}
		isDone = true;
	}
}
