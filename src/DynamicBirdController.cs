/*
 * Restarts one randomly chosen particle system from the crowd at randomly jittered intervals.
 */
using UnityEngine;

public class DynamicBirdController : MonoBehaviour
{
    public ParticleSystem[] crowd;
    public float playInterval = 33;
    public float randomIntervalBiasWeight = 0.1f;

    private float nextPlayTime;

    void Awake()
    {
        nextPlayTime = Time.time;
    }

    void Update()
    {
        if (nextPlayTime <= Time.time)
        {
            // The wait varies by plus or minus randomIntervalBiasWeight; with 33 and 0.1, the next
            // play comes 29.7 to 36.3 seconds later.
            nextPlayTime = Time.time + playInterval * (1 + Random.Range(-randomIntervalBiasWeight, randomIntervalBiasWeight));

            // The float Random.Range can return its max, so subtracting 0.01 keeps the cast index
            // below crowd.Length. With 4 systems, 0 to 3.99 truncates to 0 through 3.
            int index = (int)Random.Range(0, crowd.Length - 0.01f);
            crowd[index].Stop();
            crowd[index].Play();
        }
    }
}
