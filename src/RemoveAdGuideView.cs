/*
 * Logs an error-level message each time the object is enabled.
 */
using UnityEngine;

public class RemoveAdGuideView : MonoBehaviour
{
    private void OnEnable()
    {
        Debug.LogError("RemoveAdGuideView Appear");
    }
}
