/*
 * Shows one promoted app as a tappable banner. Once DHCrossPromotion has data, Update picks an app
 * at random or by requested ID. It fills the icon, title and description as soon as the icon has
 * loaded. Both the banner and its install button open the store only when an app is shown, and by
 * default they then queue a reload.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class DHPromoteBanner : MonoBehaviour {
    // settings
    public Image m_pImgAppIcon;
    public Image m_pImgPlayNowIcon;
    public Text m_pTxtAppTitle;
    public Text m_pTxtShortTitle;
    public bool m_bIsReloadBannerAfterClick = true;
    public long m_nRequestAppID = -1;
    public float m_fReloadTime = 10.0f;
    public bool m_bIsLoadedInfo;
    public DHApp m_pDHApp;
    public bool m_bReloadAutomatically;
    float m_fTimer;

    Button m_pBtnBanner;
    public Button m_pBtnInstall;


    // Use this for initialization
    void Start () {
        // The banner's own Button must be on the same GameObject as this component.
        m_pBtnBanner = GetComponent<Button>();
        this.m_pBtnBanner.onClick.AddListener(() =>
        {
            OnButtonClick(this.m_pBtnBanner);
        });


        this.m_pBtnInstall.onClick.AddListener(()=>
        {
            OnButtonClick(this.m_pBtnInstall);
        });
    }

    void OnDisable()
    {

        // Disabling queues a reload with ID -1, so the next enable picks a new random app.
        ReloadPromoteBanner();
    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == this.m_pBtnBanner)
        {
            Debug.Log("DHPromoteBanner: Banner clicked!");
            // A click before loading opens nothing, but it can still queue a reload.
            if (m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(m_pDHApp);
            }
            if (m_bIsReloadBannerAfterClick)
            {
                ReloadPromoteBanner();
            }
        }
        else if (pButton == this.m_pBtnInstall)
        {
            Debug.Log("DHPromoteBanner: Banner clicked!");
            if (m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(m_pDHApp);
            }
            if (m_bIsReloadBannerAfterClick)
            {
                ReloadPromoteBanner();
            }
        }
    }


    /// <summary>
    /// Passing an ID shows that app next; the default -1 makes Update pick at random.
    /// </summary>
    public void ReloadPromoteBanner(long nAppID = -1)
    {
        this.m_nRequestAppID = nAppID;
        this.m_bIsLoadedInfo = false;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        // check data
        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }
        if (m_bReloadAutomatically)
        {
            m_fTimer += Time.deltaTime;
            // This keeps the current request, so an explicit ID reloads the same app, while -1
            // draws again at random.
            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                m_fTimer = 0;
                m_bIsLoadedInfo = false;
            }
        }


        if (m_bIsLoadedInfo)
        {
            return;
        }



        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {


            // check request app Id
            if (m_nRequestAppID == -1 )
            {
                // random app Id
                m_pDHApp = DHCrossPromotion.Instance.GetRandomApp();
            }
            else
            {
                m_pDHApp = DHCrossPromotion.Instance.GetAppByAppID(m_nRequestAppID);
            }


            // get Icon
            if (m_pDHApp.GetIcon() != null)
            {        
                m_pImgAppIcon.sprite = m_pDHApp.GetIcon();
                m_pTxtAppTitle.text = m_pDHApp.m_sTitle;
                m_pTxtShortTitle.text = m_pDHApp.m_sDescription;
                m_bIsLoadedInfo = true;
            }
        }

    }



}
