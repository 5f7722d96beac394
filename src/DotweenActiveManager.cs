using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

 public class DotweenActiveManager : MonoBehaviour
{
    private DOTweenAnimation m_pDotweenAnim;

    void Start()
    {
    }

    /** Setactive on 시점에 DOTweenAnimation 컴포넌트가 있을경우 DOPlay가 실행된채로 오브젝트가 비활성화 됨
     * 이를 방지하고 Duration이 끝난 다음에 비활성화 되도록 하기위한 코드 */
    public void SetActive(bool bActive)
    {
        // Acts on this object, which must carry a DOTweenAnimation.
        SetActiveDotweenObject(this.gameObject, bActive);
    }

    private void SetActiveDotweenObject(GameObject objDotween, bool bShow)
    {
        // Errors, such as a missing DOTweenAnimation, are swallowed. When showing, the object is
        // already active by the time one occurs.
        try
        {
            // UI 활성화
            if (bShow)
            {
                // A hide still waiting would switch the object off again.
                StopAllCoroutines();
                objDotween.SetActive(bShow);

                // 애니메이션 시간을 가져옴
                float duration = objDotween.GetComponent<DOTweenAnimation>().tween.Duration(true);

                // 코루틴으로 코드 실행
                StartCoroutine(OnActivateObject(objDotween, duration));
            }
            // UI 비활성화
            else
            {
                // DO 어니메이션 반대재생
                objDotween.GetComponent<DOTweenAnimation>().tween.PlayBackwards();

                // 애니메이션 시간을 가져옴
                float duration = objDotween.GetComponent<DOTweenAnimation>().tween.Duration(true);

                // 애니메이션 오브젝트가 아직 꺼지지 않았다면
                if (objDotween.active)
                {
                    // 코루틴으로 코드 실행
                    StartCoroutine(OnDeactivateObject(objDotween, duration));
                }
            }
        }
        catch
        {
        }
    }

    IEnumerator OnActivateObject(GameObject objDeactive, float fTime)
    {
        yield return new WaitForSeconds(fTime);

        objDeactive.SetActive(true);
    }

    /// <summary>
    /// Waits for the full reversed duration, loops included, so the hide animation finishes before
    /// the object switches off. A 0.5 s tween with 2 loops waits 1 s.
    /// </summary>
    IEnumerator OnDeactivateObject(GameObject objDeactive, float fTime)
    {
        yield return new WaitForSeconds(fTime);

        objDeactive.SetActive(false);
    }

    void Update()
    {
    }
}
