/*
 * Lists every promoted app in a scroll view, with one prefab instance per app. Each enable
 * destroys the previous entries and rebuilds them from DHCrossPromotion's current list. The close
 * button and the Escape key hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DHPromoteListApps : MonoBehaviour
{

    // settings
    public bool m_bIsLoadedInfo;
    public GameObject m_prefabAppContentVertical;
    public ScrollRect m_pScrollRectAppList;
    public Button m_pBtnClose;
    private List<GameObject> m_listAppContents;


    // Use this for initialization
    void Start()
    {
        this.m_pBtnClose.onClick.AddListener(() =>
        {
            this.OnButtonClick(this.m_pBtnClose);
        });
    }

    void OnEnable()
    {

        if (m_listAppContents != null)
        {
            for (int i = 0; i < m_listAppContents.Count; i++)
            {
                Destroy(m_listAppContents[i]);
            }
        }
           

        m_listAppContents = new List<GameObject>();

        // Built from whatever list exists at enable time. If it is empty, no entries appear, and
        // this class never adds any later.
        LoadListApps();
    }

    void OnDisable()
    {

    }
    void OnButtonClick(Button pButton)
    {
        if (pButton == this.m_pBtnClose)
        {
            this.Hide();
        }
    }



    void LoadListApps()
    {
        int nAppSize = DHCrossPromotion.Instance.m_listPromoteApps.Count;
     


        for (int i = 0; i < nAppSize; i++)
        {

            DHApp pDHApp = DHCrossPromotion.Instance.m_listPromoteApps[i];
            GameObject pInstanceApp = Instantiate(m_prefabAppContentVertical);
            m_listAppContents.Add(pInstanceApp);
            pInstanceApp.GetComponent<DHAppContent>().SetDHApp(pDHApp);

            // Passing false keeps the prefab's own local layout under the scroll content instead
            // of preserving its world position.
            pInstanceApp.transform.SetParent(m_pScrollRectAppList.content.transform, false);

        }
    }
  

    // Update is called once per frame
    void Update()
    {

        // This comes before the empty-data return, so Escape hides the list even when there is no
        // data.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.Hide();
        }
        // check data
        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }

        if (m_bIsLoadedInfo)
        {
            return;
        }

    }


    public void Show()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(true);

    }

    public void Hide()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(false);
    }
}
