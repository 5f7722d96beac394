/*
 * Runs a horizontal carousel of Item children under m_objContent with an optional row of indicator
 * dots. Every frame Update targets the current item at the centre and lays the others out by their
 * offset from it, shrinking and turning them with distance, while each Item eases toward those
 * targets. Dragging moves only the current item; on release a swipe over 20 pixels steps forward
 * or back, or snap mode selects the item that came within m_fMinSnapDistance of the centre. Dot
 * clicks, item clicks and arrow keys also change the index, and clicking the current item raises
 * OnItemSelect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour,
IPointerDownHandler,
IBeginDragHandler,
IEndDragHandler,
IDragHandler,
IPointerEnterHandler
{
    public GameObject m_objChild;

    public enum SelectedPosition
    {
        START = 0,
        MIDDLE,
        END
    }
    public SelectedPosition m_eSelectedPosition;

    /// <summary>
    /// Gap in x between neighbouring items; an item two places away sits 2*m_fSpaceBetween from the
    /// current one plus the position factor term.
    /// </summary>
    public float m_fSpaceBetween = 200;
    /// <summary>
    /// Side items get vOrgScale times m_fScaleRatio/|x| clamped to 0..1, so with 200 an item at
    /// x=400 is half size and one within 200 of the centre keeps full size.
    /// </summary>
    public float m_fScaleRatio = 200;
    /// <summary>
    /// Update turns each side item about y by x*0.06*m_fAngular*m_fAngleFactor squared; with the
    /// defaults an item at x=200 turns by -2.4 degrees.
    /// </summary>
    public float m_fAngular = -0.2f;
    public float m_fPositionFactor = 1;
    public float m_fScaleFactor = 1;
    public float m_fAngleFactor = 1;
    /// <summary>
    /// Items whose target x is within this distance of the centre become the drag focus; at 0 only
    /// an exact centre counts.
    /// </summary>
    public float m_fMinSnapDistance = 0;

    public bool m_bIsLoopSlide = true;    

    public float m_fDotSpacing = 50;

    public enum IndicatorType
    {
        dotSlide = 0,
        dotZoom,
        spriteToggle
    }

    public IndicatorType m_eIndicatorType = IndicatorType.dotSlide;

    public enum SlideEffect
    {
        SnapChild = 0,
        EasySlide
    }
    public SlideEffect m_eSlideEffect = SlideEffect.EasySlide;

    /// <summary>
    /// When false, the list holds only items passed to AddItem.
    /// </summary>
    public bool m_bIsInitListFromChilds = true;

    [HideInInspector] public List<GameObject> m_listObjChildren;
    [HideInInspector] private List<GameObject> m_listObjDotBase;

    private Vector2 m_vMouseStart;
    private Vector2 m_vMouseEnd;

    private Vector2 m_vObjStartPos;
    private Vector2 m_vObjEndPos;

    public GameObject m_objContent;
    public GameObject m_objDotContainer;
    public GameObject m_objDotBase;
    public GameObject m_objDotActive;
    public GameObject m_objCurrent;

    private GameObject m_objCurrentFocus;
    private GameObject m_objLastFocus;

    /// <summary>
    /// Set once in Start from the child count; GoForward and GoBackward wrap or clamp against it.
    /// </summary>
    private int m_nListLength;
    private int m_nCurrentIndex = 0;
    public int nCurrentIndex
    {
        get
        {
            return m_nCurrentIndex;
        }
        set
        {
            SetCurrentIndex(value);
        }
    }

    private int m_nLastIndex = -1;
    /// <summary>
    /// The dot last turned on in spriteToggle mode; -1 means none yet.
    /// </summary>
    private int m_nLastDotBaseIndex = -1;

    private bool m_bIsUseIndicator;

    private bool m_bIsDragging = false;
    public UnityEvent OnItemSelect;
    public UnityEvent OnItemChanged;

    private void Awake()
    {
        m_bIsDragging = false;
        m_listObjChildren = new List<GameObject>();
        m_listObjDotBase = new List<GameObject>();
    }

    private void Start()
    {
        // If we don't have any dot as indicator, we don't use them
        if (m_objDotBase != null)
        {
            m_bIsUseIndicator = true;
        }

        // Counted before any AddItem call here, so the dot count and wrap limits follow the
        // children present at Start.
        m_nListLength = m_objContent.transform.childCount;

        // Set list objects
        if (m_bIsInitListFromChilds)
        {
            for (int ix = 0; ix < m_nListLength; ix++)
            {
                GameObject child = m_objContent.transform.GetChild(ix).gameObject;
                AddItem(child);
            }
        }

        // Create dot base, one per child however the items were added
        if (m_bIsUseIndicator)
        {
            // The template dot serves as dot 0 and copies are made for the rest, each storing its
            // index in AnimUI.selectIndex for the click handler.
            m_listObjDotBase.Add(m_objDotBase);
            m_objDotBase.GetComponent<AnimUI>().selectIndex = 0;
            m_objDotBase.GetComponent<Button>().onClick.AddListener(() => { OnDotBaseClick(m_objDotBase); });
            for (int ix = 1; ix < m_nListLength; ix++)
            {
                GameObject pDotBase = Instantiate(m_objDotBase);
                pDotBase.transform.SetParent(m_objDotContainer.transform, false);
                pDotBase.GetComponent<AnimUI>().selectIndex = ix;
                // pDotBase is declared inside the loop, so each lambda captures its own dot.
                pDotBase.GetComponent<Button>().onClick.AddListener(() => { OnDotBaseClick(pDotBase); });
                m_listObjDotBase.Add(pDotBase);
            }
        }

        if (m_bIsUseIndicator)
        {
            // Arrange dot bases
            ArrangeDotBases();
            // Being last among its siblings, the active dot draws above the bases.
            m_objDotActive.transform.SetAsLastSibling();
        }

        // The second call wins, selecting the item of m_eSelectedPosition; the first only makes
        // sure a current item exists.
        SetCurrentIndex(0);
        SetDefaultIndex(m_eSelectedPosition);
    }

    /// <summary>
    /// Clicking the dot that is already current does nothing and raises no event.
    /// </summary>
    void OnDotBaseClick(GameObject objDotBase)
    {
        int nClickedIndex = objDotBase.GetComponent<AnimUI>().selectIndex;
        if (nClickedIndex != m_nCurrentIndex)
        {
            SetCurrentIndex(nClickedIndex);
            OnItemChanged.Invoke();
        }
    }

    void ArrangeDotBases()
    {
        int nCount = m_listObjDotBase.Count;
        for (int ix = 0; ix < nCount; ix++)
        {
            GameObject pObj = m_listObjDotBase[ix];
            // Centres the row: with 4 dots at spacing 50, (ix-2)*50+25 gives -75, -25, 25, 75;
            // with 3 dots no offset is added and x is -50, 0, 50.
            float fDotSpacingOffset = (nCount % 2 != 0 ? 0 : m_fDotSpacing / 2);
            pObj.GetComponent<AnimUI>().vEndPos.x = (ix - nCount / 2) * m_fDotSpacing + fDotSpacingOffset;
        }

        // Only dotSlide moves a separate active dot, so the other modes hide it.
        if (m_eIndicatorType != IndicatorType.dotSlide)
        {
            m_objDotActive.SetActive(false);
        }
    }

    /// <summary>
    /// The object needs an Item component; its selectIndex becomes its position in
    /// m_listObjChildren, which FindObjectAtIndex relies on.
    /// </summary>
    public void AddItem(GameObject obj)
    {
        obj.transform.SetParent(m_objContent.transform, false);

        obj.GetComponent<Item>().selectIndex = m_listObjChildren.Count;
        Item objItem = obj.GetComponent<Item>();

        m_listObjChildren.Add(obj);

        if (obj.GetComponent<Button>() != null)
        {
            // objItem is captured per call, so each button reports its own item.
            obj.GetComponent<Button>().onClick.AddListener(() => { OnButtonClick(objItem); });
        }
    }

    public void OnPointerEnter(PointerEventData data)
    {

    }

    /// <summary>
    /// MIDDLE picks Count/2, the upper middle for even counts: index 2 of 4.
    /// </summary>
    public void SetDefaultIndex(SelectedPosition position)
    {
        int nIndex = 0;
        switch (position)
        {
            case SelectedPosition.START:
                {
                    nIndex = 0;
                }
                break;
            case SelectedPosition.MIDDLE:
                {
                    nIndex = m_listObjChildren.Count / 2;
                }
                break;
            case SelectedPosition.END:
                {
                    nIndex = m_listObjChildren.Count - 1;
                }
                break;
        }
        SetCurrentIndex(nIndex);
    }

    void OnButtonClick(Item obj)
    {
        Debug.Log(obj.selectIndex);
        // Clicking the item already current counts as selecting it; any other item counts as
        // changing to it. The index changes first, so listeners read the new one.
        int nLastIndex = m_nCurrentIndex;
        SetCurrentIndex(obj.selectIndex);
        if (nLastIndex == obj.selectIndex)
        {
            OnItemSelect.Invoke();
        }
        else
        {
            OnItemChanged.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    /// <summary>
    /// The drag starts from the current item's target rather than its eased on-screen position, and
    /// both focus fields start at that item.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_bIsDragging = true;
        m_vMouseStart = eventData.position;
        m_vObjStartPos = m_objCurrent.GetComponent<Item>().vEndPos;
        m_objCurrentFocus = m_objCurrent;
        m_objLastFocus = m_objCurrent;
    }

    public bool IsDragging()
    {
        return m_bIsDragging;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_bIsDragging)
        {
            return;
        }

        m_vMouseEnd = eventData.position;
        // The item moves twice as far as the pointer: a 50-pixel drag shifts its target 100 in x,
        // and y is forced to 0.
        m_vObjEndPos = m_vObjStartPos + ((m_vMouseEnd - m_vMouseStart) * 2);

        m_objCurrent.GetComponent<Item>().vEndPos = new Vector2(m_vObjEndPos.x, 0);
        m_objCurrent.GetComponent<RectTransform>().SetAsLastSibling();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Clearing the flag first lets the next Update go back to laying items out around the
        // index.
        m_bIsDragging = false;

        if (m_eSlideEffect == SlideEffect.EasySlide)
        {
            m_vMouseEnd = eventData.position;
            // Moves of 20 pixels or less leave the index unchanged; a leftward swipe steps
            // forward, a rightward one back.
            if (Vector2.Distance(m_vMouseEnd, m_vMouseStart) > 20)
            {
                if (m_vMouseEnd.x < m_vMouseStart.x)
                {
                    GoForward();
                }
                else
                {
                    GoBackward();
                }
            }
        }
        else
        {            
            // Snap mode selects the item last found near the centre during the drag.
            SetCurrentIndex(m_objLastFocus.GetComponent<Item>().selectIndex);
        }
    }

    /// <summary>
    /// Searches the live children of m_objContent; if no selectIndex matches, the last child is
    /// returned, and null only when there are no children.
    /// </summary>
    GameObject FindObjectAtIndex(int index)
    {
        GameObject obj = null;

        foreach (Transform child in m_objContent.transform)
        {
            obj = child.gameObject;
            if (obj.GetComponent<Item>().selectIndex == index)
            {
                return obj;
            }
        }

        return obj;
    }

    public void SetCurrentIndex(int index)
    {
        m_nCurrentIndex = index;
        ApplyCurrentItem();
    }

    /// <summary>
    /// Without looping the index is clamped at the end and no event fires, so swiping past the last
    /// item is silent.
    /// </summary>
    void GoForward()
    {
        m_nCurrentIndex++;

        // Reached end of the list
        if (m_nCurrentIndex > m_nListLength - 1)
        {
            if (m_bIsLoopSlide)
            {
                m_nCurrentIndex = 0;
                ApplyCurrentItem();
                OnItemChanged.Invoke();
            }
            else
            {
                m_nCurrentIndex = m_nListLength - 1;
            }
            return;
        }

        ApplyCurrentItem();
        OnItemChanged.Invoke();
    }

    /// <summary>
    /// Mirrors GoForward: without looping the index stays at 0 and no event fires.
    /// </summary>
    void GoBackward()
    {
        m_nCurrentIndex--;

        // Reached start of the list
        if (m_nCurrentIndex < 0)
        {
            if (m_bIsLoopSlide)
            {
                m_nCurrentIndex = m_nListLength - 1;
                ApplyCurrentItem();
                OnItemChanged.Invoke();
            }
            else
            {
                m_nCurrentIndex = 0;
            }
            return;
        }

        ApplyCurrentItem();
        OnItemChanged.Invoke();
    }

    /// <summary>
    /// Puts the current item on top and targets the centre at full scale with no rotation; Update
    /// calls it every frame when not dragging, so these targets are reapplied continuously.
    /// </summary>
    private void ApplyCurrentItem()
    {
        GameObject obj = FindObjectAtIndex(m_nCurrentIndex);
        m_objCurrent = obj;

        RectTransform rectTransform = obj.GetComponent<RectTransform>();
        Item pItem = obj.GetComponent<Item>();

        rectTransform.SetAsLastSibling();
        pItem.vEndPos = new Vector2(0, 0);
        pItem.vEndScale = new Vector2(1, 1);
        pItem.vEndRotation = Quaternion.identity;

        if (m_bIsUseIndicator)
        {
            UpdateCurrentIndicator();
        }
    }

    void UpdateCurrentIndicator()
    {
        // Only spriteToggle updates m_nLastDotBaseIndex, so in dotSlide mode it stays -1 and the
        // active dot's target is set on every call.
        if (m_nCurrentIndex != m_nLastDotBaseIndex)
        {
            switch (m_eIndicatorType)
            {
                case IndicatorType.dotSlide:
                    {
                        // The active dot takes the base dot's target x, and its AnimUI eases it
                        // there.
                        m_objDotActive.GetComponent<AnimUI>().vEndPos = m_listObjDotBase[m_nCurrentIndex].GetComponent<AnimUI>().vEndPos;
                    }

                    break;
                case IndicatorType.dotZoom:
                    break;
                case IndicatorType.spriteToggle:
                    {
                        // Turns the previous dot off before the new one on; the first call has no
                        // previous dot.
                        if (m_nLastDotBaseIndex >= 0)
                        {
                            m_listObjDotBase[m_nLastDotBaseIndex].GetComponent<SpriteToggle>().bIsOn = false;
                        }
                        m_listObjDotBase[m_nCurrentIndex].GetComponent<SpriteToggle>().bIsOn = true;
                        m_nLastDotBaseIndex = m_nCurrentIndex;
                    }
                    break;
            }
        }
    }

    public void Update()
    {
        // Nothing runs until Start has chosen a current item.
        if (!m_objCurrent)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GoBackward();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GoForward();
        }

        for (int ix = 0; ix < m_listObjChildren.Count; ix++)
        {
            GameObject obj = m_listObjChildren[ix];
            Item pItem = obj.GetComponent<Item>();
            RectTransform rect = obj.GetComponent<RectTransform>();
            int nIndex = pItem.selectIndex;

            // Every item is checked, so the last one in list order within the distance wins.
            if (Mathf.Abs(pItem.vEndPos.x) <= m_fMinSnapDistance)
            {
                m_objCurrentFocus = obj;
            }

            int offset = nIndex - m_nCurrentIndex;
            int offsetLast = offset;

            // While dragging, draw order follows the item nearest the centre rather than the
            // current index.
            if (m_bIsDragging)
            {
                offsetLast = nIndex - m_objLastFocus.GetComponent<Item>().selectIndex;
            }

            // Items nearer the current one get higher sibling indexes so they draw on top: with 5
            // items, offset 0 goes to 5 and offset 2 or -2 to 3.
            rect.SetSiblingIndex(m_listObjChildren.Count - Mathf.Abs(offsetLast));

            if (nIndex != m_nCurrentIndex)
            {
                // Side items are placed relative to the current item's target, so during a drag
                // they follow it: offset -1 with spacing 200 and factor 1 targets 201 to its left.
                pItem.vEndPos = m_objCurrent.GetComponent<Item>().vEndPos + new Vector2(offset * m_fSpaceBetween, 0) + new Vector2(m_fPositionFactor * offset, 0);
                // An x of exactly 0 makes 1/0 infinite, which the clamp turns into full scale.
                pItem.vEndScale = pItem.vOrgScale * Mathf.Clamp(m_fScaleRatio * (1 / Mathf.Abs(pItem.vEndPos.x)), 0, 1);
                float fAngle = pItem.vEndPos.x * 0.06f * m_fAngular * m_fAngleFactor * m_fAngleFactor;
                Vector3 v = pItem.vOrgRotation.eulerAngles + new Vector3(0, fAngle, 0);
                pItem.vEndRotation = Quaternion.Euler(v);
            }
        }

        if (!m_bIsDragging)
        {
            ApplyCurrentItem();
            return;
        }
        else
        {
            // Whichever item last came near the centre becomes the snap target for OnEndDrag.
            if (m_objLastFocus != m_objCurrentFocus)
            {
                m_objLastFocus = m_objCurrentFocus;
            }

            m_objCurrentFocus.GetComponent<RectTransform>().SetAsLastSibling();
            Item pItem = m_objCurrent.GetComponent<Item>();
            // The dragged item shrinks as it leaves the centre, by the same formula as the side
            // items.
            pItem.vEndScale = pItem.vOrgScale * Mathf.Clamp(m_fScaleRatio * (1 / Mathf.Abs(pItem.vEndPos.x)), 0, 1);
        }
    }
}
