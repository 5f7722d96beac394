using UnityEngine;

/// <summary>
/// The game's run: its mode, the revive popup on a death and the end of the run.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController GameControllerInstance;

    public GameModes gameModes;
    public bool gameIsWaitingForRevive;

    public MenuRevive m_pMenuRevive;

    #region Unity functions
    void Awake()
    {
        if (GameControllerInstance == null)
        {
            GameControllerInstance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // A finished rewarded video revives: the popup closes.
        UnityRewardVideoManager.OnWatchVideoSuccess.AddListener(() => ShowRevivePopup(false));
    }
    #endregion

    #region public functions
    public void ShowRevivePopup(bool bShow)
    {
        m_pMenuRevive.GetComponent<DotweenActiveManager>().SetActive(bShow);

        if (bShow)
        {
            m_pMenuRevive.UpdateReviveTitle();
            gameIsWaitingForRevive = true;
        }
    }

    /// <summary>
    /// Ends the run by going back to the menu.
    /// </summary>
    public void Lose()
    {
        SceneNavigationManager.Instance.LoadScene(GameScene.Menu);
    }
    #endregion
}
