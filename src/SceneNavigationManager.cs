/*
 * Loads game scenes by GameScene value and keeps the previous and current scene in public fields.
 * Each loading method updates both fields before it starts the load. The enum's integer value
 * indexes strScenes, so the enum order and the array order must agree, and a value past the end of
 * the array throws IndexOutOfRangeException.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigationManager : MonoBehaviour
{
    private static SceneNavigationManager m_instance;
    public GameScene m_eLastScene;
    public GameScene m_eCurrentScene;
    private AsyncOperation m_pAsyncOperation;

    private string[] strScenes = { "MenuScene", "MainScene" };
    /// <summary>
    /// Used only by LoadScene for GameScene.Loading, which skips the strScenes lookup.
    /// </summary>
    public string m_sLoadingScene = "";
    #region properties
    public static SceneNavigationManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Get current scene name by type of scene
    /// </summary>
    public string sCurrentSceneName
    {
        get { return strScenes[(int)m_eCurrentScene]; }
    }

    /// <summary>
    /// Asyncronous Scene progession getter
    /// </summary>
    public AsyncOperation SceneAsyncOperation
    {
        get { return m_pAsyncOperation; }
    }
    #endregion

    #region MonoBehaviour
    void Start()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }

        // Both fields start at Menu, so the first load records Menu as the last scene.
        m_eLastScene = GameScene.Menu;
        m_eCurrentScene = GameScene.Menu;

        DontDestroyOnLoad(gameObject);
    }
    #endregion

    /// <summary>
    /// Loads the scene in this game
    /// </summary>
    public void LoadScene(GameScene eGameScene)
    {
        m_eLastScene = m_eCurrentScene;
        m_eCurrentScene = eGameScene;

        if (eGameScene == GameScene.Loading)
        {
            SceneManager.LoadScene(m_sLoadingScene);
        }
        else
        {
            SceneManager.LoadScene(strScenes[(int)eGameScene]);
        }
    }

    /// <summary>
    /// Replace scene
    /// </summary>
    public AsyncOperation LoadSceneAsync(
        GameScene eGameScene,
        LoadSceneMode eMode = LoadSceneMode.Single,
        bool bIsAllowSceneActivate = false
    )
    {
        m_eLastScene = m_eCurrentScene;
        m_eCurrentScene = eGameScene;
        m_pAsyncOperation = SceneManager.LoadSceneAsync(strScenes[(int)eGameScene], eMode);
        // With activation turned off (the default), Unity holds the load at 0.9 progress. The new
        // scene appears only after the caller sets allowSceneActivation to true on the returned
        // operation, which SceneAsyncOperation also exposes.
        m_pAsyncOperation.allowSceneActivation = bIsAllowSceneActivate;
        return m_pAsyncOperation;
    }

    #region MonoBehaviour
    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion
}
