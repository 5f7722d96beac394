// Stand-in for Unity's AudioSource and AudioClip (no sound is made: what plays is kept and can be
// read back) and for Rigidbody.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : MonoBehaviour
    {
        bool m_bPlaying, m_bPaused;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        /// <summary>Seconds into the clip; advances while playing.</summary>
        public float time;
        /// <summary>The last clip given to PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying { get { return m_bPlaying && !m_bPaused; } }

        public void Play() { m_bPlaying = true; m_bPaused = false; time = 0; }
        public void Pause() { m_bPaused = true; }
        public void UnPause() { m_bPaused = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }

        void Update()
        {
            if (isPlaying) time += Time.deltaTime;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Quaternion rotation = Quaternion.identity;

        public void MoveRotation(Quaternion rot)
        {
            rotation = rot;
            transform.rotation = rot;
        }
    }
}
