using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The swipe line's points: the picked tiles' local positions in pick order, then one trailing
/// point that follows the finger. Backing onto the tile before the last one drops the last letter.
/// </summary>
public class GUILinePath : SingleInstance<GUILinePath>
{
    public List<Vector3> anchorPointsList = new List<Vector3>();

    private bool hasFingerPoint;

    void Awake()
    {
        SingleInstance<GUILinePath>.Instance = this;
    }

    void Start()
    {
        GameEventController events = SingleInstance<GameEventController>.Instance;
        events.onAddAnchorPoint += AddAnchorPoint;
        events.onUpdateLastAnchorPoint += UpdateLastAnchorPoint;
        events.onRemoveAnchorPoint += RemoveAnchorPoint;
        events.onCleanAllSelectWord += CleanAnchorPoints;
    }

    private int letterCount
    {
        get { return anchorPointsList.Count - (hasFingerPoint ? 1 : 0); }
    }

    /// <summary>
    /// The finger's point (isMousePosition) comes from GestureController on press, a tile's own
    /// point when it is picked; either may come first in a frame, and the finger's stays last.
    /// </summary>
    void AddAnchorPoint(Vector3 point, bool isMousePosition)
    {
        int picked = PickedLetterCount();
        if (isMousePosition)
        {
            KeepLetters(picked);
            if (hasFingerPoint)
                anchorPointsList[anchorPointsList.Count - 1] = point;
            else
                anchorPointsList.Add(point);
            hasFingerPoint = true;
            return;
        }

        // The tile is already among the picked letters when its point arrives.
        KeepLetters(picked - 1);
        if (hasFingerPoint)
        {
            anchorPointsList.Insert(letterCount, point);
        }
        else
        {
            anchorPointsList.Add(point);
            anchorPointsList.Add(point);
            hasFingerPoint = true;
        }
    }

    void UpdateLastAnchorPoint(Vector3 point)
    {
        if (hasFingerPoint)
            anchorPointsList[anchorPointsList.Count - 1] = point;
    }

    /// <summary>
    /// Drops the last letter's point and has PickupedLetterHandler drop that letter.
    /// </summary>
    void RemoveAnchorPoint(bool atLastIndex)
    {
        int last = letterCount - 1;
        if (last < 0)
            return;
        anchorPointsList.RemoveAt(last);
        if (last < PickedLetterCount())
            SingleInstance<GameEventController>.Instance.RemoveAnchorPointAtIndex(last);
    }

    void CleanAnchorPoints()
    {
        anchorPointsList.Clear();
        hasFingerPoint = false;
    }

    /// <summary>
    /// Letters cleared without a finger lift (a popup or guide interrupting the swipe) leave stale
    /// points; they are dropped so point i stays letter i.
    /// </summary>
    void KeepLetters(int count)
    {
        while (letterCount > Mathf.Max(count, 0))
            anchorPointsList.RemoveAt(letterCount - 1);
    }

    int PickedLetterCount()
    {
        PickupedLetterHandler handler = SingleInstance<PickupedLetterHandler>.Instance;
        return handler != null ? handler.pickupedWords.Count : letterCount + 1;
    }
}
