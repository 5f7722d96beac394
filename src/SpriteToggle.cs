using UnityEngine;
using UnityEngine.UI;

public class SpriteToggle : MonoBehaviour {

	public Sprite m_pSpriteOn;
	public Sprite m_pSpriteOff;

	[SerializeField]
	private bool m_bIsOn;
	/// <summary>
	/// Last state Update applied; it starts false, so a toggle that starts on reapplies the on
	/// sprite once.
	/// </summary>
	private bool m_bOnStatus;
	private Image m_pImage;

	public bool bIsOn {
		get {
			return m_bIsOn;
		}

		set {
			m_bIsOn = value;
		}

	}

	void Start () {
		// Needs an Image on the same GameObject, which Update also uses.
		m_pImage = GetComponent<Image>();
		if (m_bIsOn) m_pImage.sprite = m_pSpriteOn;		
		else m_pImage.sprite = m_pSpriteOff;
	}
	
	/// <summary>
	/// Polls each frame, swapping sprites only after bIsOn changes.
	/// </summary>
	void Update () {
		if (m_bOnStatus == m_bIsOn) return;

		if (m_bIsOn) m_pImage.sprite = m_pSpriteOn;
		else m_pImage.sprite = m_pSpriteOff;

		m_bOnStatus = m_bIsOn;
	}

}
