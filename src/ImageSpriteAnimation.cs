using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps through frames at a fixed interval, repeating loops times or forever when loops is -1.
/// </summary>
public class ImageSpriteAnimation : MonoBehaviour 
{
	//The image used for animation
	//The Image should be in the same GameObject with the script
	Image image;
	//Sprites of all frames
	//Frames must be filled in the script's inspector
	public Sprite[] frames;
	//the frame index at which the animation begins
	//it can be controlled via script
	public int startFrame;
	
	//Number of times the animation is played, -1 loops forever
	public int loops = 1;
	
	//Length of time to play animation
	public float duration = 1.0f;
	//Notifies user that animation has played completely, if assigned
	[HideInInspector]
	public System.Action onComplete;
	//Frame's index in the frams array
	int frameIndex; 
	//Number of times animation has completed
	int completeLoops;
	
	public float delay;
	
	void Awake () 
	{
		image = gameObject.GetComponent<Image>();
	}

	//Checking which image to be shown
	void UpdateSprite()
	{
		image.sprite = frames[frameIndex];
		frameIndex += 1;
		// A pass is counted when the index wraps, so a non-zero startFrame makes the first pass
		// shorter.
		if(frames.Length == frameIndex)
		{
			completeLoops += 1;
			frameIndex = 0;
		}
	}
	
	//Checking we can update the image, or stop of it
	void DecideAnimation()
	{
		if (loops == -1) 
		{
			UpdateSprite ();
		} 
		else 
		{
			// onComplete runs one tick after the last frame shows. With loops 0 it runs at the
			// first tick, and no frame is shown.
			if (completeLoops == loops) 
			{
				CancelInvoke ("DecideAnimation");
				if (onComplete != null)
					onComplete ();
			} 
			else 
			{
				UpdateSprite ();
			}
		}
	}
	
	void OnEnable()
	{
		completeLoops = 0;
		frameIndex = startFrame;
		// Each frame lasts duration / frames.Length: 1 second over 10 frames gives 0.1 seconds.
		// Re-enabling restarts from startFrame with the loop count cleared.
		InvokeRepeating("DecideAnimation", delay, duration / frames.Length);	
	}
	
	void OnDisable()
	{
		CancelInvoke("DecideAnimation");
	}
}
