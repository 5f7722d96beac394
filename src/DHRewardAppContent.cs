/*
 * Displays one app assigned from outside through m_pDHApp, as the award panel's binding loop does,
 * showing its title, icon and an orientation-specific banner. Update retries until the icon and
 * any required banner image have loaded. Reset returns it to an idle, empty state.
 */
using UnityEngine;
using UnityEngine.UI;


public class DHRewardAppContent : MonoBehaviour {

    // settings
    public ImageLoading m_pImgAppIcon;
    public Text m_pTxtAppTitle;
    public ImageLoading m_pImgBanner;
    public Sprite m_pSpriteDefaultBanner;
    public bool m_bIsReloadBannerAfterClick = true;
    public long m_nRequestAppID = -1;
    public float m_fReloadTime = 10.0f;
    public bool m_bIsLoadedInfo;
    public DHApp m_pDHApp;
    public bool m_bReloadAutomatically;
    float m_fTimer;

    Button m_pButton;
    // Use this for initialization
    void Start () {

    }

    void OnButtonClick(Button pButton)
    {
    }

    public void Reset()
    {
        // With the app null, Update does nothing until a new one is assigned.
        m_pDHApp = null;
        m_bIsLoadedInfo = false;
        m_pImgBanner.Reset();
        m_pImgAppIcon.Reset();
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
            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                m_fTimer = 0;
                // This only re-runs the display of the same assigned app; it never picks a new
                // one.
                m_bIsLoadedInfo = false;
            }
        }


        if (m_bIsLoadedInfo)
        {
            return;
        }


        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {
            // Nothing is shown until an app is assigned, even when data is ready.
            if (m_pDHApp != null)
            {

                m_pTxtAppTitle.text = m_pDHApp.m_sTitle;
                // The flag is set first and cleared by any missing image below, so the whole pass
                // repeats next frame and the title is rewritten each time.
                m_bIsLoadedInfo = true;

                if (m_pDHApp.GetIcon() != null)
                {
                    m_pImgAppIcon.SetSprite( m_pDHApp.GetIcon());
                }
                else
                {
                    m_bIsLoadedInfo = false;
                }



                // Either landscape or either portrait. An app without an image for the orientation
                // shows the default banner.
                if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeRight)
                {
                    if (m_pDHApp.bHasInterstitialLandscape)
                    {
                        if (m_pDHApp.GetImageInterstitialLandscape() != null)
                        {
                            m_pImgBanner.SetSprite(m_pDHApp.GetImageInterstitialLandscape());

                        }else
                        {
                            m_bIsLoadedInfo = false;
                        }
    
                    }
                    else
                    {
                        // Apps without a landscape image get the default banner at once and don't
                        // hold up loading.
                        m_pImgBanner.SetSprite(m_pSpriteDefaultBanner);
                    }


                }
                else
                {
                    // Other orientations set no banner and leave the flag as the icon check left
                    // it.
                    if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
                    {
                        if (m_pDHApp.bHasInterstitialPortrait)
                        {
                            if (m_pDHApp.GetImageInterstitialPortrait() != null)
                            {
                                m_pImgBanner.SetSprite(m_pDHApp.GetImageInterstitialPortrait());
                            }else
                            {
                                m_bIsLoadedInfo = false;
                            }

                        }
                        else
                        {
                            m_pImgBanner.SetSprite(m_pSpriteDefaultBanner);
                        }

                    }
                }

            }
        }
    }
}
