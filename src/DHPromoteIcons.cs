/*
 * Fills a row of icon buttons with randomly chosen promoted apps. On the first ready frame Update
 * fetches one app per button. On later frames it sets each button's sprite, repeating until every
 * icon has loaded. A click opens the matching app's store page once loaded and, by default, queues
 * a fresh random set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class DHPromoteIcons : MonoBehaviour {

    // settings
    public List<Button> m_listBtnIcons;
    public Text m_pTxtShortTitle;
    public bool m_bIsReloadBannerAfterClick = true;
    public long m_nRequestAppID = -1;
    public float m_fReloadTime = 10.0f;
    public bool m_bIsLoadedInfo;
    public List<DHApp> m_listDHApps;
    public bool m_bReloadAutomatically;
    float m_fTimer;


    // Use this for initialization
    void Start () {


        m_listDHApps = new List<DHApp>();
        
        for (int i = 0; i < m_listBtnIcons.Count; i++)
        {
            // Copied on each pass so every listener keeps its own index. A lambda capturing i
            // would share one variable and see its final value.
            int nIndex = i;
            Button pButtonIcon = m_listBtnIcons[i];
            pButtonIcon.onClick.AddListener(() =>
            {
                OnButtonClick(pButtonIcon, nIndex );
            });
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < m_listBtnIcons.Count; i++)
        {
            // Re-enabling blanks every button's image and queues a new set before the next Update.
            m_listBtnIcons[i].GetComponent<ImageLoading>().Reset();
        }
        ReloadPromoteIconButtons();
    }

    void OnDisable()
    {
    }

    void OnButtonClick(Button pButton, int nIndex)
    {
        if ( m_bIsLoadedInfo )
        {
            // The button index doubles as the list index, matching the order used when the sprites
            // were bound.
            DHCrossPromotion.Instance.OpenStoreURL(m_listDHApps[nIndex]);   
        }
        if (m_bIsReloadBannerAfterClick)
        {
            ReloadPromoteIconButtons();
        }
    }


    public void ReloadPromoteIconButtons(long nAppID = -1)
    {
        m_listDHApps = new List<DHApp>();

        this.m_nRequestAppID = nAppID;
        this.m_bIsLoadedInfo = false;
    }

    public void Show()
    {
        this.GetComponent<DotweenActiveManager>().SetActive(true);
    }

    public void Hide()
    {
        Debug.Log("Call hide icons");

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
            if (m_fTimer >= m_fReloadTime)
            {
                Debug.Log("DHPromoteBanner: Banner reloaded!");
                m_fTimer = 0;
                // Unlike the single-app views, this also drops the list, so an automatic reload
                // brings a new random set.
                m_listDHApps = new List<DHApp>();
                m_bIsLoadedInfo = false;
            }
        }

        if (m_bIsLoadedInfo)
        {
            return;
        }


        // check promote app data
        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {
            // random new app data

            if (m_listDHApps.Count==0)
            {
                // The flag is still false, so the next frame takes the else branch and binds this
                // list.
                m_listDHApps = DHCrossPromotion.Instance.GetRandomApp( m_listBtnIcons.Count);
            }
            else
            {

                // sendData to dh list
                for (int i = 0; i < m_listBtnIcons.Count; i++)
                {
                    DHApp app = m_listDHApps[i];
                    // Sprites are set even while an icon is still null; the check below then
                    // clears the flag so binding repeats. This assumes at least as many apps as
                    // buttons.
                    m_listBtnIcons[i].GetComponent<ImageLoading>().SetSprite(app.GetIcon());
                }
                m_bIsLoadedInfo = true;

                // check icons
                for (int i = 0; i < m_listDHApps.Count; i++)
                {
                    if (m_listDHApps[i].GetIcon()== null  )
                    {
                        m_bIsLoadedInfo = false;
                    }
                }
            }
        }
    }



}
