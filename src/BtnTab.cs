using UnityEngine;

/// <summary>
/// Tab button used by SlidePanel; the focus methods are called on selection.
/// </summary>
public class BtnTab : MonoBehaviour
{
    public GameObject objControlPanel;
    public int selectIndex;
    public bool isActive;
    // Use this for initialization
    void Start()
    {

    }

    public void SetFocusedPanel()
    {
        objControlPanel.SetActive(true);
        isActive = true;
    }

    public void SetUnfocusedPanel()
    {
        objControlPanel.SetActive(false);
        isActive = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
