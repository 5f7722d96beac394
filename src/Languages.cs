/*
 * Looks up localized strings in an XML resource: OnInit must create the document before
 * LoadSettings parses the TextAsset, and GetString reads a key under the first element named for
 * the language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class Languages : Singleton<Languages>
{
    private XmlDocument m_pGameLanguages;
    public string[] strLangList =
    {
        "LANG_US",
        "LANG_UK",
        "LANG_Spain",
        "LANG_Deutsch",
        "LANG_Italy",
        "LANG_Russia",
        "LANG_French"
    };
    public enum MultiLanguages
    {
        US = 0,
        UK,
        SPAIN,
        DEUTSCH,
        ITALY,
        RUSSIA,
        FRENCH,
        COUNT,
    };

    public Languages()
    {

    }

    public void OnInit()
    {
        m_pGameLanguages = new XmlDocument();
    }

    public void LoadSettings(string strSettingPath)
    {
        TextAsset ta = Resources.Load<TextAsset>(strSettingPath);
        m_pGameLanguages.LoadXml(ta.text);
    }

    public string GetString(MultiLanguages lang, string key)
    {
        // The enum value indexes strLangList, so both must keep the same order; COUNT has no
        // entry.
        return m_pGameLanguages.GetElementsByTagName(strLangList[(int)lang])[0].SelectSingleNode(key).InnerText;
    }
}
