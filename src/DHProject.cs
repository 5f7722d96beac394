/*
 * Serializable record for a project's identity, key, per-feature flags, activation state and ad
 * settings.
 */
using UnityEngine;

[System.Serializable]
public class DHProject
{
    #region Vars
    public string m_sID;
    public string m_sName;
    public string m_sDescription;

    public string m_sStudioID;
    public string m_sAPIKey;

    public bool m_bIsUseBanner;
    public bool m_bIsUseInterstitial;
    public bool m_bIsUseListApp;
    public bool m_bIsUseIcons;
    public bool m_bIsUseReward;

    public bool m_bActivated = true;

    public DHAdSetting m_pAdsSeting;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates the ad settings object, so m_pAdsSeting is never null on a newly built project.
    /// </summary>
    public DHProject()
    {
        m_pAdsSeting = new DHAdSetting();
    }
    #endregion
}
