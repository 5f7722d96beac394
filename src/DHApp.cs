/*
 * Describes one promoted app: its IDs, text, image links, store links and the sprites loaded from
 * those links. Each image getter starts one download through
 * DHCrossPromotion.Instance.DownLoadImage the first time it finds its sprite empty, marks that
 * image as loading so later calls do not start it again, and returns the current sprite, which
 * stays null until something assigns it, so callers poll the getter until a sprite appears.
 */
using UnityEngine;
using System;

[Serializable]
public class DHApp
{
    //ID
    public long m_nID = -1; 

    //Cateogory ID
    public long m_nCategoryID;

    //Title
    public string m_sTitle;

    public string m_sDescription;

    //Image
    public string m_sIconLink;

    public string m_sImgFeature;

    public string m_sImgInterstitialPortrait;

    public string m_sImgInterstitialLandscape;

    //Link Store
    public string m_sWPStoreLink;

    public string m_sAppleStoreLink;

    public string m_sPlayStoreLink;

    //Image Sprite
    public Sprite m_pSpriteIcon;

    public Sprite m_pSpriteFeatureImage;

    public Sprite m_pSpriteInterstitialPortrait;

    public Sprite m_pSpriteInterstitialLandscape;

    /// <summary>
    /// Set to true when a download starts and never cleared here, so these getters do not start a
    /// second download for the same image.
    /// </summary>
    public bool m_bIsLoadingIcon = false;
    public bool m_bIsLoadingFeature = false;
    public bool m_bIsLoadingInterstitialPortrait = false;
    public bool m_bIsLoadingInterstitialLandscape = false;

    /// <summary>
    /// Compares against the empty string only, so a null link also counts as having an image.
    /// </summary>
    public bool bHasFeatureImage
    {
        get
        {
            return m_sImgFeature != "";
        }
    }

    public bool bHasInterstitialPortrait
    {
        get
        {
            return m_sImgInterstitialPortrait != "";
        }
    }

    public bool bHasInterstitialLandscape
    {
        get
        {
            return m_sImgInterstitialLandscape != "";
        }
    }

    public DHApp()
    {
        m_pSpriteIcon = null;
        m_pSpriteFeatureImage = null;
        m_pSpriteInterstitialPortrait = null;
        m_pSpriteInterstitialLandscape = null;
    }

    public Sprite GetIcon()
    {
        // An ID of -1, the field's initial value, marks an app with no data; no download is
        // started for it and null is returned.
        if (m_nID == -1)
        {
            return null;
        }
        if (!m_bIsLoadingIcon && m_pSpriteIcon == null)
        {
            m_bIsLoadingIcon = true;
            DHCrossPromotion.Instance.DownLoadImage(this, m_sIconLink, DHCrossPromotion.GameImageType.Icon);
        }
        return m_pSpriteIcon;
    }

    /// <summary>
    /// Same pattern as GetIcon, using the feature image link and its own loading flag.
    /// </summary>
    public Sprite GetImageFeature()
    {
        if (m_nID == -1)
        {
            return null;

        }

        if (!m_bIsLoadingFeature && m_pSpriteFeatureImage == null)
        {
            m_bIsLoadingFeature = true;
            DHCrossPromotion.Instance.DownLoadImage(this, m_sImgFeature, DHCrossPromotion.GameImageType.Feature);
        }

        return m_pSpriteFeatureImage;
    }

    public Sprite GetImageInterstitialPortrait()
    {
        if (m_nID == -1)
        {
            return null;
        }
        if (!m_bIsLoadingInterstitialPortrait && m_pSpriteInterstitialPortrait == null)
        {
            m_bIsLoadingInterstitialPortrait = true;
            DHCrossPromotion.Instance.DownLoadImage(this, m_sImgInterstitialPortrait, DHCrossPromotion.GameImageType.InterstitialPortrait);
        }
        return m_pSpriteInterstitialPortrait;
    }

    public Sprite GetImageInterstitialLandscape()
    {
        if (m_nID == -1)
        {
            return null;
        }
        if (!m_bIsLoadingInterstitialLandscape && m_pSpriteInterstitialLandscape == null)
        {
            m_bIsLoadingInterstitialLandscape = true;
            DHCrossPromotion.Instance.DownLoadImage(this, m_sImgInterstitialLandscape, DHCrossPromotion.GameImageType.InterstitialLandscape);
        }
        return m_pSpriteInterstitialLandscape;
    }
}
