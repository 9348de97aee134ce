using UnityEngine;
using UnityEngine.UI;

public class ScrollImage : MonoBehaviour
{
    public bool isVertical;
    public Image rend;
    public float scrollSpeed = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any value assigned in the inspector with the Image on this object.
        rend = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // The offset grows without bound, so the texture must repeat to scroll forever.
        float offset = Time.time * scrollSpeed;
        if (isVertical)
        {
            rend.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
        }
        else
        {
            rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }
    }
}
