/*
 * Contracts through which a table view asks for row counts and row size, and hands chapter cells
 * to a delegate for reuse and setup.
 */
using UnityEngine;
using UnityEngine.UI;

public interface UITableViewDataSource
{
    int numbersOfRowCount();
    int numbersOfOverBoundRowCount();
    int numbersOfTotalRowCount();
}

public interface UITableViewDelegate
{
    float rowHeight();
    float rowWidth();
    void onReuseCell(ChapterSelectViewCell cell, int index);
    void onSetupCell(ChapterSelectViewCell cell, int index);
}
