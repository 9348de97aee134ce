using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain table: reload lays out one copy of the model cell per row, top down under this object,
/// and hands each to the fill callback with its row index.
/// </summary>
public class UITableView : MonoBehaviour
{
    /// <summary>The cell every row is copied from.</summary>
    public GameObject _model;

    public float rowHeight = 300f;

    private Action<GameObject, int> fillCell;
    private readonly List<GameObject> cells = new List<GameObject>();

    public void setModel(GameObject model)
    {
        _model = model;
    }

    public void onCellFill(Action<GameObject, int> fill)
    {
        fillCell = fill;
    }

    public void reload(int rowCount)
    {
        foreach (GameObject cell in cells)
        {
            if (cell != null)
                Destroy(cell);
        }
        cells.Clear();

        for (int row = 0; row < rowCount; row++)
        {
            GameObject cell = Instantiate(_model, transform);
            cell.name = _model.name + " " + row;
            cell.SetActive(true);
            ((RectTransform)cell.transform).anchoredPosition = new Vector2(0, -row * rowHeight);
            cells.Add(cell);
            if (fillCell != null)
                fillCell(cell, row);
        }
        RectTransform self = (RectTransform)transform;
        self.sizeDelta = new Vector2(self.sizeDelta.x, rowCount * rowHeight);
    }
}
