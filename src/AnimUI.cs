using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Eases a RectTransform's anchoredPosition toward vEndPos; SelectItem uses it for the page dots.
/// </summary>
public class AnimUI : MonoBehaviour
{
    public Vector2 vOrgSize;
    Vector2 velocity = Vector3.zero;

    public Vector2 vOrgScale;
    public Quaternion vOrgRotation;

    public int selectIndex;

    public Vector2 vEndScale;
    public Vector2 vPosition
    {
        get
        {
            return vEndPos;
        }
        set
        {
            // Places the element at once where Update eases anchoredPosition to.
            GetComponent<RectTransform>().anchoredPosition = value;
            vEndPos = value;
        }
    }

    public Vector2 vScale
    {
        get
        {
            return vEndScale;
        }
        set
        {
            transform.localScale = value;
            vEndScale = value;
        }
    }
    public Vector2 vEndPos;
    public Quaternion vEndRotation;

    private RectTransform pRectTransform;

    // Use this for initialization
    void Start()
    {
        pRectTransform = GetComponent<RectTransform>();
        vOrgSize = GetComponent<RectTransform>().sizeDelta;
        vOrgScale = GetComponent<RectTransform>().localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // The factor deltaTime*7.5 is about 0.125 at 60 fps, so one eighth of the remaining
        // distance is covered each frame; a frame of over 0.13 s ends at the target.
        pRectTransform.anchoredPosition = Vector2.Lerp(pRectTransform.anchoredPosition, vEndPos, Time.deltaTime * 7.5f);
    }
}
