using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A countdown whose end time is kept in PlayerPrefs under its key, so it goes on across restarts.
/// Ticks UpdateAction(minutes, seconds) once a second and raises FinishCountDownAction at zero.
/// </summary>
public class GUICountDown : MonoBehaviour
{
    public Action<long, long> UpdateAction;
    public Action FinishCountDownAction;

    private string key;
    private DateTime endTime;

    /// <summary>
    /// Resumes the countdown already stored under key (even one that ran out while the game was
    /// closed), or starts a new one of durationSeconds.
    /// </summary>
    public void GetSetGo(string key, int durationSeconds)
    {
        this.key = key;
        long stored;
        if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out stored))
        {
            endTime = DateTime.FromBinary(stored);
        }
        else
        {
            endTime = DateTime.Now.AddSeconds(durationSeconds);
            PlayerPrefs.SetString(key, endTime.ToBinary().ToString(CultureInfo.InvariantCulture));
        }
        CancelInvoke("Tick");
        InvokeRepeating("Tick", 0f, 1f);
    }

    private void Tick()
    {
        long left = (long)Math.Ceiling((endTime - DateTime.Now).TotalSeconds);
        if (left <= 0)
        {
            CancelInvoke("Tick");
            PlayerPrefs.DeleteKey(key);
            if (UpdateAction != null)
                UpdateAction(0, 0);
            if (FinishCountDownAction != null)
                FinishCountDownAction();
            return;
        }
        if (UpdateAction != null)
            UpdateAction(left / 60, left % 60);
    }
}
