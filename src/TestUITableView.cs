/*
 * Fills a table view with one cell per chapter, setting up each reused cell from ChapterData.
 */
using UnityEngine;

public class TestUITableView : MonoBehaviour
{
    UITableView tableView;

    void Start ()
    {
        tableView = GetComponent<UITableView>();
        tableView.setModel(tableView._model);
        // reload is given allChapters.Count, so rows stay within the chapter list.
        tableView.onCellFill(delegate (GameObject cellObject, int row)
        {
            var cell = cellObject.GetComponent<ChapterSelectViewCell>();
            // Cells are reused, so their earlier state is cleared before the new chapter is set
            // up.
            cell.BeforeReuseCell();
            cell.SetupCellView(SingleInstance<ChapterData>.Instance.allChapters[row],true);
            // A zero-delay Invoke runs setOnTrayScaleToOne after this fill callback returns, not
            // inside it.
            cell.Invoke("setOnTrayScaleToOne",0);
        });
        this.tableView.reload(SingleInstance<ChapterData>.Instance.allChapters.Count);
    }
}
