using UnityEngine;
using UnityEngine.UI;

public class IntroSlider : MonoBehaviour
{
    public Button m_pBtnClose;
    // Start is called before the first frame update
    void Start()
    {
        // The closure captures the field, so whichever button is assigned when Start runs is the
        // one compared.
        m_pBtnClose.onClick.AddListener(() => OnButtonClick(m_pBtnClose));
    }

    private void OnButtonClick(Button pButton)
    {
        if(pButton == m_pBtnClose)
        {
            GameIntroManager.Instance.ShowIntro(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
