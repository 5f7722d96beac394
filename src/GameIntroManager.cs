using UnityEngine;

public class GameIntroManager : MonoBehaviour
{
    public GameObject m_objPanelIntro;

    public static GameIntroManager m_instance;
    public static GameIntroManager Instance
    {
        get { return m_instance; }
    }

    #region Unity functions
    void Start()
    {
        // There is no DontDestroyOnLoad here, so the instance lives only as long as its scene.
        // Instance stays null until Start runs.
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.I))
        {
            ShowIntro(true);
        }
    }
    #endregion

    #region public functions
    public void ShowIntro(bool bShow)
    {
        m_objPanelIntro.GetComponent<DotweenActiveManager>().SetActive(bShow);
    }
    #endregion
}
