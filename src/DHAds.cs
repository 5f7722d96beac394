/*
 * Holds per-network ad configuration read from JSON-like dictionaries. DHAdsSDK names the
 * networks, DHAds carries one network's on/off flags and unit IDs, and DHAdSetting keeps one DHAds
 * per network in a dictionary. ParseAdsSetting builds a DHAds from the "android" entry of the
 * data, stores it and returns it, and GetAdsSetting later looks it up by network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public enum DHAdsSDK
{
    ADMOB,
    ADMOBSVCAPP,
    FACEBOOK,
    IRONSOURCE,
    TAPJOY,
    CYDATEC,
    UNITYADS,
    SUPERSONIC,
    STARTAPP,
    CHARTBOOST,
    ADCOLONY,
}

[System.Serializable]
public class DHAds
{
    public DHAdsSDK m_eSDK;
    public bool m_bIsUseSDK;
    public bool m_bIsUseBanner;
    public bool m_bIsUseInterstitial;
    public bool m_bIsUseRewardVideo;
    public bool m_bIsUseOfferWall;
    public string m_sAppID;
    public string m_sBannerID;
    public string m_sIntersitialID;
    public string m_sRewardVideoID;

    /// <summary>
    /// Feature flags start enabled, so a key missing from the data leaves that feature on;
    /// m_bIsUseSDK stays false and the ID strings stay null until parsed.
    /// </summary>
    public DHAds(DHAdsSDK eSDK)
    {
        m_eSDK = eSDK;
        m_bIsUseBanner = true;
        m_bIsUseInterstitial = true;
        m_bIsUseRewardVideo = true;
        m_bIsUseOfferWall = true;
    }
}

[System.Serializable]
public class DHAdSetting
{
    public Dictionary<DHAdsSDK, DHAds> m_dicDHAds;

    public DHAdSetting()
    {
        m_dicDHAds = new Dictionary<DHAdsSDK, DHAds>();
    }

    /// <summary>
    /// Returns null rather than throwing when the network was never parsed.
    /// </summary>
    public DHAds GetAdsSetting(DHAdsSDK eSDK)
    {
        if (m_dicDHAds.ContainsKey(eSDK))
        {
            return m_dicDHAds[eSDK];
        }
        return null;
    }

    public DHAds ParseAdsSetting(DHAdsSDK eSdk, Dictionary<string, object> pJsonData)
    {
        // Indexing throws KeyNotFoundException outside the try if there is no "android" key; a
        // value that is not a dictionary gives null here, which then throws inside the try and is
        // only logged.
        Dictionary<string, object> pAndroid = pJsonData["android"] as Dictionary<string, object>;

        DHAds ads = new DHAds(eSdk);

        // A failure part-way through keeps the fields already set and skips the rest; it is logged,
        // and the result is still stored and returned.
        try
        {

            if (pAndroid.ContainsKey("use_sdk"))
            {
                // Values must be strings: Convert.ToBoolean accepts "true" or "false" in any case
                // and throws FormatException otherwise, while a non-string value becomes null and
                // reads as false.
                ads.m_bIsUseSDK = Convert.ToBoolean(pAndroid["use_sdk"] as string);
            }

            if (pAndroid.ContainsKey("enable_banner"))
            {
                ads.m_bIsUseBanner = Convert.ToBoolean(pAndroid["enable_banner"] as string);
            }

            if (pAndroid.ContainsKey("enable_interstitial"))
            {
                ads.m_bIsUseInterstitial = Convert.ToBoolean(pAndroid["enable_interstitial"] as string);
            }

            if (pAndroid.ContainsKey("enable_rewardvideo"))
            {
                ads.m_bIsUseRewardVideo = Convert.ToBoolean(pAndroid["enable_rewardvideo"] as string);
            }

            if (pAndroid.ContainsKey("enable_offerwall"))
            {
                ads.m_bIsUseOfferWall = Convert.ToBoolean(pAndroid["enable_offerwall"] as string);
            }

            if (pAndroid.ContainsKey("app_id"))
            {
                ads.m_sAppID = pAndroid["app_id"] as string;
            }

            if (pAndroid.ContainsKey("banner_id"))
            {
                ads.m_sBannerID = pAndroid["banner_id"] as string;
            }

            if (pAndroid.ContainsKey("interstitial_id"))
            {
                ads.m_sIntersitialID = pAndroid["interstitial_id"] as string;
            }

            if (pAndroid.ContainsKey("reward_id"))
            {
                ads.m_sRewardVideoID = pAndroid["reward_id"] as string;
            }

        }
        catch(Exception e)
        {
            Debug.LogWarning("DHAdSetting: Couldnt parse " + eSdk + " settings, " + e.Message);
        }


        // Dictionary.Add throws ArgumentException if this network is already stored, so each
        // network can be parsed only once per DHAdSetting.
        m_dicDHAds.Add(eSdk, ads);

        return ads;
    }
}
