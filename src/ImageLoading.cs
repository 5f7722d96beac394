/*
 * Swaps between a loading placeholder and the main Image: Reset clears the sprite and shows the
 * placeholder, and SetSprite shows the main image once a sprite arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageLoading : MonoBehaviour
{
    public bool m_bIsLoading = true;
    public Image m_pImgLoading;
    public Image m_pImgMain;

    // Use this for initialization
    void Start()
    {

    }

    public void Reset()
    {
        m_pImgMain.sprite = null;

        m_pImgMain.gameObject.SetActive(false);
        m_pImgLoading.gameObject.SetActive(true);
    }

    public void SetSprite(Sprite pSprite)
    {
        // A null sprite or the one already shown returns early, leaving both objects' visibility
        // unchanged.
        if (pSprite == null)
        {
            return;
        }

        if (m_pImgMain.sprite == pSprite)
        {
            return;
        }

        m_pImgMain.sprite = pSprite;

        m_pImgMain.gameObject.SetActive(true);
        m_pImgLoading.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
