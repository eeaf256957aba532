/*
 * When the on-screen button is pressed, flips a card by tweening its X scale to zero and back to
 * one, each half lasting half a second.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

// 卡牌效果测试 ~
class CardEffectTest : MonoBehaviour
{
    /// <summary>
    /// 卡牌
    /// </summary>
    [SerializeField]
    private GameObject m_card;

    #region MonoBehaviour

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, 128, 128));
        if (GUILayout.Button("Do"))
        {
            StartCoroutine(DoEffect());
        }
        GUILayout.EndArea();
    }

    #endregion

    // 执行效果
    IEnumerator DoEffect()
    {
        float duration = 0.5f;
        HOTween.To(m_card.transform, duration, new TweenParms()
                .Prop("localScale", new Vector3(0f, 1f, 1f)));
        // Waiting the tween's own duration makes the second tween start only after the card has
        // fully collapsed.
        yield return new WaitForSeconds(duration);
        HOTween.To(m_card.transform, duration, new TweenParms()
                .Prop("localScale", new Vector3(1f, 1f, 1f)));
        yield return new WaitForSeconds(duration);
    }
}
