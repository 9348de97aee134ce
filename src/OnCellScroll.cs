/*
 * For a cell index, asks ChapterSelectView to run onReuseCell and then onSetupCell on the
 * ChapterSelectViewCell found on this object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnCellScroll : MonoBehaviour
{

    ChapterSelectViewCell cell;

    void Awake()
    {
        cell = GetComponent<ChapterSelectViewCell>();
    }

    void ScrollCellIndex(int index)
    {
        SingleInstance<ChapterSelectView>.Instance.onReuseCell(cell, index);
        SingleInstance<ChapterSelectView>.Instance.onSetupCell(cell, index);
    }



}
