using System;

[Serializable]
public class WordPuzzleItem
{
    /// <summary>
    /// One word placed on the level grid, with its start row, start column and direction.
    /// </summary>
    public string puzzle;    //语句
    public int row;          //行位置
    public int column;       //列
    public PuzzleDirection direction;   //方向
}
