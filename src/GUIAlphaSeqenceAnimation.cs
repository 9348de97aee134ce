/*
 * Fades an Image's alpha through a list of DOTween steps. Awake records the starting alpha, and
 * Start or OnEnable schedules Play after delay. Play rebuilds the sequence from that starting
 * alpha on every call. OnDisable kills the sequence, and the Stop methods end it early.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[System.Serializable]
public class GUIAlpha
{
    public float endValue;
    public float duration;
}


public class GUIAlphaSeqenceAnimation : MonoBehaviour
{
    public bool PlayOnStart = true;
	public GUIAlpha[] allSequence;

    public bool PlayOnEnable;

    public float delay;

    public bool isLoop;
    public float interval;
    public int loops;

    float originAlpha;

    Image self;

    Sequence sq;
    void Awake()
    {
        if (self == null)
        {
            self = GetComponent<Image>();
        }

        originAlpha = self.color.a;
    }

	// Use this for initialization
	void Start () {
        if (self == null)
        {
            self = GetComponent<Image>();
        }

        // PlayOnEnable takes precedence, so the sequence does not start twice when both flags are
        // set.
        if (!PlayOnEnable && PlayOnStart)
        {
            Invoke("Play", delay);
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = GetComponent<Image>();
            }

            Invoke("Play", delay);
        }
    }

    void OnDisable()
    {
        sq.Kill(false);
        sq = null;
    }

	public void Play()
    {
        sq = DOTween.Sequence();

        Color cp = self.color;
        cp.a = originAlpha;
        self.color = cp;

        for (int i = 0; i < allSequence.Length; i++)
        {
            sq.Append(self.DOFade(allSequence[i].endValue, allSequence[i].duration));
        }

        // The trailing interval belongs to each loop and gives a pause between repetitions; loops
        // is passed as DOTween's loop count.
        if (isLoop)
        {
            sq.AppendInterval(interval);
            sq.SetLoops(loops);
        }

        sq.Play();
    }

    public void Stop(System.Action stopAction)
    {
        sq.OnKill(() => {
            stopAction();
        });

        // Kill(true) completes the sequence first, so the Image is at the last step's alpha when
        // the callback runs.
        sq.Kill(true);
    }

    public void StopWithOriginAlpha(float time = 0.1f)
    {
        sq.OnKill(() => {
            self.DOFade(originAlpha, time);
        });

        sq.Kill(true);
    }
}
