using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drifts a UI cloud across its parent and wraps it to the far side once it is fully out of view.
/// </summary>
public class DynamicCloud : MonoBehaviour
{
    public float cloudSpeedPercent;

    private RectTransform parent;
    private RectTransform rectTransform;

    [SerializeField]
    private float width;
    [SerializeField]
    private float startTime;
    [SerializeField]
    private Vector3 cloudSpeed = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        //get properties of the 2D object
        rectTransform = GetComponent<RectTransform>();
        Image image = GetComponent<Image>();
        //get the parent container and screen size properties
        parent = transform.parent as RectTransform;
        // The parent width is read once, so later resizes keep the old speed and borders.
        width = parent.rect.width;

        //set cloud speed
        cloudSpeed = new Vector3(width * cloudSpeedPercent, 0, 0);
        //get our cloud widths

        float halfContainerWidth = width / 2f;
        float halfCloudWidth = rectTransform.rect.width / 2f;

        //set our left and right borders
        float rightBorder = halfContainerWidth + halfCloudWidth;
        float leftBorder = -rightBorder;

        //get our new position
        float xpos = cloudSpeed.x > 0 ? leftBorder : rightBorder;

        transform.localPosition = new Vector3(xpos, transform.localPosition.y, transform.localPosition.z);
        // Starts transparent and fades in over one second; Update holds the cloud still for that
        // second.
        image.color = new Color(1,1,1,0);
        image.DOFade(1, 1);
        startTime = Time.time;
    }
    void Update()
    {
        if(Time.time - startTime < 1)
        {
            return;
        }
        //move our cloud while keeping it level
        rectTransform.localPosition += cloudSpeed * Time.deltaTime;

        //check if the cloud is outside our borders
        float halfContainerWidth = width / 2f;
        float halfCloudWidth = rectTransform.rect.width / 2f;
        float rightBorder = halfContainerWidth + halfCloudWidth;
        float leftBorder = -rightBorder;
        // Wrapping checks the sign of cloudSpeedPercent. At 0 the cloud neither moves nor wraps.
        if (rectTransform.localPosition.x < leftBorder && cloudSpeedPercent < 0)
            //teleport it to the right
            rectTransform.localPosition = new Vector3(rightBorder, rectTransform.localPosition.y, rectTransform.localPosition.z);

        else if (rectTransform.localPosition.x > rightBorder && cloudSpeedPercent > 0)
            //teleport it to the left
            rectTransform.localPosition = new Vector3(leftBorder, rectTransform.localPosition.y, rectTransform.localPosition.z);
    }
}
