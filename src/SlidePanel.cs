/*
 * Makes a row of tab buttons act as one group: each click focuses its BtnTab's panel and unfocuses
 * the previously focused one, and Start wires the clicks and focuses defaultTabIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlidePanel : MonoBehaviour
{
    public List<GameObject> listBtnTabs;
    public int defaultTabIndex;

    private GameObject currentBtnTab;
    private GameObject lastBtnTab;

    private int tabLength;
    
    void Start()
    {
        for (int ix = 0; ix < listBtnTabs.Count; ix++)
        {
            BtnTab currentBtnTab = listBtnTabs[ix].GetComponent<BtnTab>();
            currentBtnTab.GetComponent<Button>().onClick.AddListener(() => { OnButtonClick(currentBtnTab); });
        }

        // Focus on default tab
        OnButtonClick(listBtnTabs[defaultTabIndex].GetComponent<BtnTab>());
    }

    void OnButtonClick(BtnTab btnTab)
    {
        currentBtnTab = btnTab.gameObject;

        // lastBtnTab is null only before the first click; clicking the focused tab again unfocuses
        // and then refocuses it.
        if (lastBtnTab != null)
        {
            lastBtnTab.GetComponent<BtnTab>().SetUnfocusedPanel();
        }

        lastBtnTab = currentBtnTab;

        btnTab.SetFocusedPanel();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
