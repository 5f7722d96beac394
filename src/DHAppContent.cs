/*
 * A UI entry for one promoted app that opens the app's store page when its Button is clicked.
 * SetDHApp fills the icon and texts; Update then polls each frame until cross-promotion data is
 * ready and the icon sprite exists, sets it, and marks the entry loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class DHAppContent : MonoBehaviour
    {
        public ImageLoading m_pImgLoadingAppIcon;

        public Image m_pImgPlayNowIcon;
        public long m_nRequestAppID = -1;
        public Text m_pTxtAppTitle;
        public Text m_pTxtShortTitle;
        public bool m_bIsLoadedInfo = false;
        public DHApp m_pDHApp;
        Button m_pBtnBanner;

        // Use this for initialization
        void Start()
        {
            // Needs a Button on the same GameObject; without one, adding the listener throws.
            m_pBtnBanner = this.GetComponent<Button>();
            m_pBtnBanner.onClick.AddListener(() =>
            {
                OnButtonClick(m_pBtnBanner);
            });

        }

        void OnButtonClick(Button pButton)
        {
            if (pButton == m_pBtnBanner)
            {
                Debug.Log("DHPromoteBanner: Banner clicked!");

                // Clicks before the icon has loaded do nothing.
                if (m_bIsLoadedInfo)
                {
                    DHCrossPromotion.Instance.OpenStoreURL(m_pDHApp);
                }

            }
        }

        public void SetDHApp(DHApp pDHApp)
        {
            m_pDHApp = pDHApp;
            m_nRequestAppID = pDHApp.m_nID;
            m_pImgLoadingAppIcon.SetSprite(m_pDHApp.GetIcon());
            m_pTxtAppTitle.text = m_pDHApp.m_sTitle;
            m_pTxtShortTitle.text = m_pDHApp.m_sDescription;
        }

        /// <summary>
        /// Clearing the loaded flag makes Update poll for the icon again.
        /// </summary>
        private void ReloadPromoteBanner(long nAppID = -1)
        {
            m_nRequestAppID = nAppID;
            m_bIsLoadedInfo = false;
        }

        private void Update()
        {
            if (!m_bIsLoadedInfo)
            {
                if (DHCrossPromotion.Instance.m_bIsDataReady)
                {
                    // Each GetIcon call here may start the icon download if none has begun for
                    // this app.
                    if (!m_bIsLoadedInfo && m_pDHApp.GetIcon() != null)
                    {
                        m_pImgLoadingAppIcon.SetSprite(m_pDHApp.GetIcon());
                        m_bIsLoadedInfo = true;
                    }
                }
            }

        }
    }
