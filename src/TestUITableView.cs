using UnityEngine;

/// <summary>
/// Fills the table with one cell per chapter.
/// </summary>
public class TestUITableView : MonoBehaviour
{
    UITableView tableView;

    void Start ()
    {
        tableView = GetComponent<UITableView>();
        tableView.setModel(tableView._model);
        // arg2 is the row index. reload is given allChapters.Count, so rows stay within the
        // chapter list.
        tableView.onCellFill(delegate (GameObject arg1, int arg2)
        {
            var a = arg1.GetComponent<ChapterSelectViewCell>();
            a.BeforeReuseCell();
            a.SetupCellView(SingleInstance<ChapterData>.Instance.allChapters[arg2],true);
            // A zero-delay Invoke runs on a later frame, not immediately, and the method name must
            // match exactly.
            a.Invoke("setOnTrayScaleToOne",0);
        });
        this.tableView.reload(SingleInstance<ChapterData>.Instance.allChapters.Count);
    }
}
