using UnityEngine;

/// <summary>
/// Cell's constraint, should add to top & bottom boundary of scrollView
/// </summary>
public class CellConstraint : MonoBehaviour
{
    public ConstraintType constraintType;

    /// <summary>
    /// Top boundary sends MoveDown, bottom sends MoveUp; SendMessage logs an error if the entering
    /// object handles neither.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        switch (constraintType)
        {
            case ConstraintType.Top:
                other.SendMessage("MoveDown");
                break;
            case ConstraintType.Bottom:
                other.SendMessage("MoveUp");
                break;
        }
    }

}
