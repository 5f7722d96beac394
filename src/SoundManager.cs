/*
 * Plays sound effects and music as a single instance kept across scene loads. Effects go through
 * PlayOneShot on one source and music loops on another, and each play call is skipped when its
 * clip list is empty or the user turned that audio off in UserStorage. The GameSound and GameMusic
 * values index the clip lists directly.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public System.Collections.Generic.List<AudioClip> m_listAudios;
    public System.Collections.Generic.List<AudioClip> m_listMusic;

    public AudioSource m_pAudioSource;
    public AudioSource m_pMusicSource;

    private static SoundManager m_instance;
    public static SoundManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    private void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {

    }

    public void PlayGameSound(GameSound eGameSound, float fVolume = 1)
    {
        if (m_listAudios.Count == 0)
        {
            return;
        }

        if (!UserStorage.Instance.m_bUseSound)
        {
            return;
        }

        m_pAudioSource.PlayOneShot(m_listAudios[(int)eGameSound]);
    }

    public void PlayGameMusic(GameMusic eGameMusic, float fVolume = 1)
    {
        if (m_listMusic.Count == 0)
        {
            return;
        }

        if (!UserStorage.Instance.m_bUseMusic)
        {
            return;
        }

        m_pMusicSource.clip = m_listMusic[(int)eGameMusic];
        m_pMusicSource.loop = true;
        m_pMusicSource.Play();
    }

    public void PlayRandomMusic()
    {
        if (!UserStorage.Instance.m_bUseMusic)
        {
            return;
        }

        // Random.Range with ints excludes the upper bound, so with 3 tracks rand is 0, 1 or 2.
        int rand = Random.Range(0, m_listMusic.Count);
        PlayGameMusic((GameMusic)rand);
    }

    public void StopGameMusic()
    {
        // Pausing keeps the clip assigned, so ResumeGameMusic continues it instead of choosing a
        // new track.
        m_pMusicSource.Pause();
    }

    /// <summary>
    /// Continues the paused track; a new random track starts only when none was started.
    /// </summary>
    public void ResumeGameMusic()
    {
        if (m_pMusicSource.clip != null)
        {
            m_pMusicSource.UnPause();
        }
        else
        {
            PlayRandomMusic();
        }
    }

    private void Update()
    {

    }
}
