/*
 * Holds three scroll views and a loaded flag. Update only returns early on empty or loaded data,
 * and no method here changes any state or fills the views.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class DHPromoteAppListPro : MonoBehaviour {

    // settings
    public bool m_bIsLoadedInfo;

    public ScrollRect m_pScrollListAppFeature;
    public ScrollRect m_pScrollListAppHot;
    public ScrollRect m_pScrollListAppNew;
    // Use this for initialization
    void Start () {

    }

    public void ReloadAppList()
    {
    }



    // Update is called once per frame
    void Update () {

        // check data
        if (DHCrossPromotion.Instance.m_bIsEmptyData)
        {
            return;
        }
        if (m_bIsLoadedInfo)
        {
            return;
        }

        if (DHCrossPromotion.Instance.m_bIsDataReady)
        {


        }

    }
}
