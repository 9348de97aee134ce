/*
 * Writes the screen's reported DPI into the assigned Text label once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DPIDisplay : MonoBehaviour {

    [SerializeField]
    Text t;

    // Use this for initialization
    void Start () {
        t.text = string.Format("DPI:{0}", Screen.dpi);

    }
}
