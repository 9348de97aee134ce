/*
 * Wraps a cell by eight of its own heights when its 2D trigger touches a collider named top or
 * bottom: touching top moves it down, touching bottom moves it up. rt is assigned in Start.
 */
using UnityEngine;

public class cellPositionController : MonoBehaviour {

    public RectTransform rt;
    public float topPositionY = 11.47917f;
    public float bottomPositionY = -9.125342f;

    // Use this for initialization
    void Start ()
    {
        rt = this.GetComponent<RectTransform>();
    }

    public void MoveUp()
    {
        // For a 50-high cell this moves it up 400.
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + 8 * rt.rect.height);
    }

    public void MoveDown()
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - 8 * rt.rect.height);
    }

    private void OnTriggerEnter2D(Collider2D other)  
    {
        if (other.name.Equals("top"))  
        {
            MoveDown();
        }  
        else if (other.name.Equals("bottom"))  
        {
            MoveUp();
        }
    }  
}
