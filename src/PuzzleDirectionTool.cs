/// <summary>
/// Converts PuzzleDirection to and from int: the enum's own value on the way out, and 0 and 1 on
/// the way back, with any other int mapped to Horizontal.
/// </summary>
public class PuzzleDirectionTool
{
    public static int enumToInt(PuzzleDirection direction)
    {
        return (int)direction;
    }

    public static PuzzleDirection intToEnum(int directionInt)
    {
        switch (directionInt)
        {
            case 0:
                return PuzzleDirection.Horizontal;
            case 1:
                return PuzzleDirection.Vertical;
            default:    //Error case ,default value...
                return PuzzleDirection.Horizontal;
        }
    }
}
