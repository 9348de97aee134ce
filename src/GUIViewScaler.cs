/*
 * Uniformly rescales a RectTransform at Start by its rect width over designedWidth, so
 * designedWidth must be set non-zero.
 */
using UnityEngine;
using Easy.Dev;

public class GUIViewScaler : MonoBehaviour {
    public float designedWidth = 0f;
    public float scaleFactor = 1f;
    public RectTransform rt;

    void Start() {
        rt = GetComponent<RectTransform>();
        scaleFactor = rt.rect.width / designedWidth;
        rt.localScale = new Vector3(rt.localScale.x * scaleFactor, rt.localScale.y * scaleFactor, 1f);
    }
}
