/*
 * Groups promoted apps under one category, with an ID, two title strings and a list that starts
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DHAppCategory
{
    public long nID;
    public string sCatTittle;
    public string sTitle;
    public List<DHApp> listDHApps;

    public DHAppCategory()
    {
        listDHApps = new List<DHApp>();
    }
}
