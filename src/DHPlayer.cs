/*
 * Serializable record holding a player's identifiers, name and avatar string.
 */
using UnityEngine;

[System.Serializable]
public class DHPlayer
{
    #region Vars
    public string m_sID;
    public string m_sUniqueID;
    public string m_sName;
    public string m_sAvatar;
    #endregion
}
