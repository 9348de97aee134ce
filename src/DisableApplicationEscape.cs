/*
 * Holds ApplicationController's disableEscape flag on for as long as this object is enabled.
 * Whenever the change event finds the flag false, the handler sets it back to true, and the flag
 * is cleared on disable.
 */
using UnityEngine;

public class DisableApplicationEscape : MonoBehaviour
{

    private void OnEnable()
    {
        ApplicationController.Instance.disableEscape = true;
        ApplicationController.Instance.onDisableEscapeValueChanged += onDisableEscapeValueChanged;
    }

    void onDisableEscapeValueChanged()
    {
        if (!ApplicationController.Instance.disableEscape)
        {
            ApplicationController.Instance.disableEscape = true;
        }
    }

    private void OnDisable()
    {
        // Unsubscribing before clearing the flag keeps the handler from turning it back on if the
        // change event fires.
        ApplicationController.Instance.onDisableEscapeValueChanged -= onDisableEscapeValueChanged;
        ApplicationController.Instance.disableEscape = false;
    }
}
