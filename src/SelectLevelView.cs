using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level screen: lays out one LevelSelectCell per level of the current series when the screen
/// appears, and plays their disappear animation when it leaves.
/// </summary>
public class SelectLevelView : MonoBehaviour
{
    [SerializeField]
    private GameObject levelCellPrefab;
    [SerializeField]
    private Transform levelCellContainer;

    private List<LevelSelectCell> cells = new List<LevelSelectCell>();

    void Start()
    {
        SelectLevelViewController.Instance.onViewWillAppear += LayoutLevelCells;
        SelectLevelViewController.Instance.onViewWillDisAppear += HideLevelCells;
    }

    void LayoutLevelCells()
    {
        foreach (LevelSelectCell cell in cells)
        {
            Destroy(cell.gameObject);
        }
        cells.Clear();

        WordSeries series = SingleInstance<GameInfoHolder>.Instance.currentSeries;
        for (int i = 0; i < series.levels; i++)
        {
            LevelSelectCell cell = Instantiate(levelCellPrefab, levelCellContainer).GetComponent<LevelSelectCell>();
            cell.setView(SingleInstance<LevelData>.Instance.allLevelsData[series.firstLevelAtSet - 1 + i], series, i);
            cell.Appear();
            cells.Add(cell);
        }
    }

    void HideLevelCells()
    {
        foreach (LevelSelectCell cell in cells)
        {
            cell.Disappear();
        }
    }
}
