/*
 * Wires the main menu buttons to services: the help intro, the mute toggle, the cross-promotion
 * list, the no-ads purchase, Google Play Games sign-in, achievements and leaderboards. Start
 * registers the click handlers and the service event listeners, then sets which buttons are
 * visible from the current state, so a button appears whether its event already fired or fires
 * later. OnDestroy removes the service listeners. The mute state is stored in PlayerPrefs under
 * "mutedAudio" (0 audible, 1 muted): clicks flip it, and Update keeps the toggle sprite in step
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button m_pBtnHelp;
    public Button m_pBtnMusic;
    public Button m_pBtnMoreGame;
    public Button m_pBtnNoAds;
	public Button m_pBtnGooglePlayGame;
	public Button m_pBtnAchievements;
	public Button m_pBtnLeaderBoards;

	public AudioSource m_pAudioSource;

	void Start()
	{
		DHCrossPromotionManager.Instance.ShowIconButtons (false);

        // Looked up by name in the scene, so Start fails unless an object with that name and an
        // AudioSource exists.
        m_pAudioSource = GameObject.Find("GameMusicAudioSource").GetComponent<AudioSource>();

		// Each listener passes its own button, so one handler can pick the action by comparing
		// references.
		m_pBtnHelp.onClick.AddListener (() => OnButtonClick(m_pBtnHelp));
		m_pBtnMusic.onClick.AddListener (() => OnButtonClick(m_pBtnMusic));
		m_pBtnMoreGame.onClick.AddListener (() => OnButtonClick(m_pBtnMoreGame));
		m_pBtnNoAds.onClick.AddListener (() => OnButtonClick(m_pBtnNoAds));
		m_pBtnGooglePlayGame.onClick.AddListener (() => OnButtonClick(m_pBtnGooglePlayGame));
		m_pBtnAchievements.onClick.AddListener (() => OnButtonClick(m_pBtnAchievements));
		m_pBtnLeaderBoards.onClick.AddListener (() => OnButtonClick(m_pBtnLeaderBoards));

		DHCrossPromotion.Instance.OnLoadProjectInfoFinish.AddListener (OnProjectInfoLoaded);

		if (GPGService.Instance != null)
		{
			GPGService.Instance.OnSignInSuccess.AddListener (OnGPGSignedComplete);
		}

		if (IAPManager.Instance != null)
		{
			IAPManager.Instance.OnPurchasedNoAds.AddListener (OnPurchaseNoADs);
		}

		// Covers project info that finished loading before this menu started, since the listener
		// added above only catches later loads.
		if (DHCrossPromotion.Instance.m_bIsProjectInfoLoaded)
		{
			CheckShowEventButtons();
		}

        // This only activates the button; OnPurchaseNoADs hides it after a purchase made while the
        // menu is open.
        if (!UserStorage.Instance.m_bIsNoAdsPurchased)
        {
            m_pBtnNoAds.gameObject.SetActive(true);
        }

        AdmobManager.Instance.ShowBanner(false);

		// If sign-in already happened, the signed-in buttons are shown straight away; otherwise
		// the sign-in button is offered instead.
		if (GPGService.Instance != null && GPGService.Instance.m_bGPGSignedIn)
		{
			OnGPGSignedComplete ();
		}
		else
		{
			m_pBtnGooglePlayGame.gameObject.SetActive (true);
		}
    }

	/// <summary>
	/// The services outlive the menu, so its listeners go with it.
	/// </summary>
	void OnDestroy()
	{
		DHCrossPromotion.Instance.OnLoadProjectInfoFinish.RemoveListener (OnProjectInfoLoaded);

		if (GPGService.Instance != null)
		{
			GPGService.Instance.OnSignInSuccess.RemoveListener (OnGPGSignedComplete);
		}

		if (IAPManager.Instance != null)
		{
			IAPManager.Instance.OnPurchasedNoAds.RemoveListener (OnPurchaseNoADs);
		}
	}

	public void OnGPGSignedComplete()
	{
		m_pBtnAchievements.gameObject.SetActive (true);
		m_pBtnLeaderBoards.gameObject.SetActive (true);
		m_pBtnGooglePlayGame.gameObject.SetActive (false);
	}

	public void OnPurchaseNoADs()
	{
		m_pBtnNoAds.gameObject.SetActive (false);
	}

	void OnProjectInfoLoaded()
	{
		CheckShowEventButtons ();
	}

	public void CheckShowEventButtons()
	{
		// Reads m_pProject, so this is only called once the project info has loaded.
		bool bIsUseListApp = DHCrossPromotion.Instance.m_pProject.m_bIsUseListApp;

		if (bIsUseListApp == true)
		{
			m_pBtnMoreGame.gameObject.SetActive (true);
		}
	}

	void OnButtonClick(Button pButton)
	{
		if (pButton == m_pBtnHelp)
		{
			GameIntroManager.Instance.ShowIntro(true);
		}
		else if (pButton == m_pBtnMusic)
		{
			// A missing key reads as 0, so the first click mutes the music.
			if (PlayerPrefs.GetInt("mutedAudio") == 0)
			{
				m_pAudioSource.mute = true;
                m_pBtnMusic.GetComponent<SpriteToggle>().bIsOn = false;
                PlayerPrefs.SetInt("mutedAudio", 1);
			}
			else
			{
				m_pAudioSource.mute = false;
                m_pBtnMusic.GetComponent<SpriteToggle>().bIsOn = true;
                PlayerPrefs.SetInt("mutedAudio", 0);
			}
		}
		else if (pButton == m_pBtnMoreGame)
		{
			DHCrossPromotionManager.Instance.ShowListMoreGame (true);
		}
		else if (pButton == m_pBtnNoAds)
		{
			IAPManager.Instance.BuyNonConsumable (IAPManager.m_sProductNoAds);
		}
		else if (pButton == m_pBtnGooglePlayGame)
		{
			GPGService.Instance.SignIn ();	
		}
		else if (pButton == m_pBtnAchievements)
		{
			GPGService.Instance.ShowAchievementUI ();
		}
		else if (pButton == m_pBtnLeaderBoards)
		{
			GPGService.Instance.ShowLeaderBoardUI ();
		}
	}

    void Update()
    {
        // Polled every frame so the toggle follows the stored value even when it changes outside
        // OnButtonClick.
        if (PlayerPrefs.GetInt("mutedAudio") == 0)
        {
            m_pBtnMusic.GetComponent<SpriteToggle>().bIsOn = true;
        }
        else
        {
            m_pBtnMusic.GetComponent<SpriteToggle>().bIsOn = false;
        }
    }
}
