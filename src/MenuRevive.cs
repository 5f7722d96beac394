/*
 * Revive popup that sets its title from the current game mode and, on a button press, either
 * requests a rewarded ad or ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRevive : MonoBehaviour
{
	public Text m_pTxtTitle;
	public Button m_pBtnWatch;
	public Button m_pBtnCancel;

	public string[] m_arrPopupTitleStrings = new string[] { "REVIVE A LIFE?", "GET MORE TIME?", "GET MORE TIME?" };

	// Use this for initialization
	void Start () 
	{
		m_pBtnWatch.onClick.AddListener (() => OnButtonClick(m_pBtnWatch));
		m_pBtnCancel.onClick.AddListener (() => OnButtonClick(m_pBtnCancel));
	}

	public void UpdateReviveTitle()
	{
		// Marks the revive offer as shown, then uses the GameModes value as an index; for example,
		// mode 1 gives "GET MORE TIME?". The array needs an entry for every mode.
		GameVariables.bIsShowReviveAlready = true;

		GameModes modes = GameController.GameControllerInstance.gameModes;
		m_pTxtTitle.text = m_arrPopupTitleStrings [(int)modes];
	}

	void OnButtonClick(Button pButton)
	{
		if (pButton == m_pBtnWatch)
		{
            // Clears the waiting flag right after requesting the ad; unlike Cancel, this path
            // neither hides the popup nor calls Lose.
            UnityRewardVideoManager.Instance.ShowRewardedAd();
			GameController.GameControllerInstance.gameIsWaitingForRevive = false;
        }
		else if (pButton == m_pBtnCancel)
		{
			// Lose runs before the popup is hidden, and the waiting flag is cleared last.
			GameController.GameControllerInstance.Lose ();
			GameController.GameControllerInstance.ShowRevivePopup (false);

			GameController.GameControllerInstance.gameIsWaitingForRevive = false;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
