/*
 * Shows one promoted app as a full-screen panel with its interstitial image, icon, title and
 * description, plus a close button. Once data is ready, Update picks an app at random or by
 * requested ID. It then chooses the image by screen orientation, falling back to a default sprite
 * for apps with neither image kind. Disabling clears the request and both images. A tap on the
 * panel opens the store only after loading and, by default, queues a new app.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;

public class DHPromoteInterstitial : MonoBehaviour {
    // settings
    public Image m_pImgAppInterstitial;
    public Image m_pImgAppIcon;
    public Image m_pImgPlayNowIcon;
    public Text m_pTxtAppTitle;
    public Text m_pTxtShortTitle;
    public Sprite m_pDefaultInterstitialSprite;
    public bool m_bIsReloadBannerAfterClick = true;
    public long m_nRequestAppID = -1;
    public float m_fReloadTime = 10.0f;
    public bool m_bIsLoadedInfo;
    public DHApp m_pDHApp;
    public bool m_bReloadAutomatically;
    float m_fTimer;

    Button m_pBtnInterstitial;
    public Button m_pBtnClose;


    // Use this for initialization
    void Start () {
        // The panel's own Button, on this GameObject, makes the whole interstitial tappable.
        m_pBtnInterstitial = GetComponent<Button>();
        this.m_pBtnInterstitial.onClick.AddListener(() =>
        {
            this.OnButtonClick(this.m_pBtnInterstitial);
        });

        this.m_pBtnClose.onClick.AddListener(() =>
        {
            OnButtonClick(this.m_pBtnClose);
        });
    }

    void OnDisable()
    {
        ReloadPromoteInterstitial();
        // Both images are reset along with the request, so nothing from this app carries into the
        // next showing.
        m_pImgAppIcon.GetComponent<ImageLoading>().Reset();
        m_pImgAppInterstitial.GetComponent<ImageLoading>().Reset();

    }

    void OnButtonClick(Button pButton)
    {
        if (pButton == this.m_pBtnInterstitial)
        {
            Debug.Log("DHPromoteBanner: Banner clicked!");
            if (m_bIsLoadedInfo)
            {
                DHCrossPromotion.Instance.OpenStoreURL(m_pDHApp);
            }
            if (m_bIsReloadBannerAfterClick)
            {
                ReloadPromoteInterstitial();
            }
        }
        else if (pButton == this.m_pBtnClose)
        {
            Hide();
        }
    }


    public void ReloadPromoteInterstitial(long nAppID = -1)
    {
        this.m_nRequestAppID = nAppID;
        this.m_bIsLoadedInfo = false;
    }

    public void Show()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(true);
    }

    public void Hide()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {



        // No empty-data check comes first here, so the timer runs even while there is no promotion
        // data.
        if (m_bReloadAutomatically)
        {
            m_fTimer += Time.deltaTime;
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
            if (m_nRequestAppID == -1)
            {
                // random app Id
                m_pDHApp = DHCrossPromotion.Instance.GetRandomApp();
            }
            else
            {
                // An explicit ID is reused on every timed reload until a reload without one, such
                // as after a tap or on disable.
                m_pDHApp = DHCrossPromotion.Instance.GetAppByAppID(m_nRequestAppID);
            }


            // get Icon
            if (m_pDHApp.GetIcon() != null)
            {

                // Apps with neither interstitial get the default sprite. Either landscape picks the
                // landscape image and either portrait the portrait one.
                // The flag is cleared below while the app's image for the orientation is missing.
                m_bIsLoadedInfo = true;
                // Example: an app with only a portrait image, shown in landscape, gets no image
                // set and keeps the flag. The interstitial then keeps whatever sprite it already
                // had. Orientations outside these four also set nothing.
                if (m_pDHApp.bHasInterstitialPortrait || m_pDHApp.bHasInterstitialLandscape )
                {

                    if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
                    {
                        if (m_pDHApp.GetImageInterstitialLandscape() != null)
                        {
                            m_pImgAppInterstitial.GetComponent<ImageLoading>().SetSprite(m_pDHApp.GetImageInterstitialLandscape());

                        }
                        else if (m_pDHApp.bHasInterstitialLandscape)
                        {
                            m_bIsLoadedInfo = false;
                        }
                    }
                    else
                    {
                        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                        {
                            if (m_pDHApp.GetImageInterstitialPortrait() != null)
                            {
                                m_pImgAppInterstitial.GetComponent<ImageLoading>().SetSprite(m_pDHApp.GetImageInterstitialPortrait());
                            }
                            else if (m_pDHApp.bHasInterstitialPortrait)
                            {
                                // While the image is still missing, a random request picks a
                                // different app on the next frame, so the shown app can change
                                // until one has everything loaded.
                                m_bIsLoadedInfo = false;
                            }
                        }

                    }

                }
                else
                {
                    // Apps without either interstitial kind always finish in one pass with this
                    // default sprite.
                    m_pImgAppInterstitial.GetComponent<ImageLoading>().SetSprite(m_pDefaultInterstitialSprite);

                }


                if (m_pDHApp.GetIcon() != null)
                {
                    m_pImgAppIcon.GetComponent<ImageLoading>().SetSprite(m_pDHApp.GetIcon());
                }


                // Text is rewritten on every pass that has an icon, including passes that leave
                // the flag false.
                m_pTxtAppTitle.text = m_pDHApp.m_sTitle;
                m_pTxtShortTitle.text = m_pDHApp.m_sDescription;
            


            }
    


        }

    }



}
