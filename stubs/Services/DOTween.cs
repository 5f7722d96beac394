// Stand-in for DG.Tweening (DOTween): a DOTweenAnimation component with a duration and a loop
// count, whose tween reports its duration and can be played backwards. Nothing is animated.
namespace DG.Tweening
{
    using UnityEngine;

    public class Tween
    {
        readonly DOTweenAnimation m_pAnimation;
        public bool isBackwards { get; private set; }

        internal Tween(DOTweenAnimation animation) { m_pAnimation = animation; }

        public float Duration(bool includeLoops = true)
        {
            return includeLoops ? m_pAnimation.duration * m_pAnimation.loops : m_pAnimation.duration;
        }

        public void PlayBackwards() { isBackwards = true; }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        Tween m_pTween;

        public float duration = 1;
        public int loops = 1;

        public Tween tween { get { return m_pTween ?? (m_pTween = new Tween(this)); } }
    }
}
