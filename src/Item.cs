using UnityEngine;

/// <summary>
/// Carousel entry; SelectItem sets the end position, scale and rotation and this eases toward them.
/// </summary>
public class Item : MonoBehaviour
{
    public Vector2 vOrgSize;
    Vector2 velocity = Vector3.zero;

    public Vector2 vOrgScale;
    public Quaternion vOrgRotation;

    public int selectIndex;

    public Vector2 vEndScale;
    public Vector2 vEndPos;
    public Quaternion vEndRotation;    

    private RectTransform pRectTransform;

    // Use this for initialization
    void Start()
    {
        pRectTransform = GetComponent<RectTransform>();
        vOrgSize = GetComponent<RectTransform>().sizeDelta;
        vOrgScale = transform.localScale;
        // The original rotation is kept so SelectItem can add its yaw on top of it.
        vOrgRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // All three ease by deltaTime*7.5, about one eighth of the remaining gap per frame at 60
        // fps; a frame of over 0.13 s ends at the target.
        pRectTransform.anchoredPosition = Vector2.Lerp(pRectTransform.anchoredPosition, vEndPos, Time.deltaTime * 7.5f);
        pRectTransform.localScale = Vector2.Lerp(pRectTransform.localScale, vEndScale, Time.deltaTime * 7.5f);
        pRectTransform.rotation = Quaternion.Lerp(pRectTransform.rotation, vEndRotation, Time.deltaTime * 7.5f);
    }
}
