/*
 * Shows each configured logo in turn on one sprite renderer (fade in, hold, fade out), then loads
 * the next scene after the last entry, with Start running the whole sequence as a coroutine.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

class GameLogoManager : MonoBehaviour
{
    [SerializeField]
    Config[] m_configs;
    [SerializeField]
    SpriteRenderer m_spriteRenderer;
    [SerializeField]
    string m_nextSceneName;

    IEnumerator Start()
    {
        for (int i = 0; i < m_configs.Length; i++)
        {
            m_spriteRenderer.sprite = m_configs[i].logoSprite;
            // Alpha is forced back to 1 because the previous logo's leave tween ends at 0, and
            // fromColor is the same colour fully transparent.
            Color oriColor = m_spriteRenderer.color;
            oriColor.a = 1f;
            m_spriteRenderer.color = oriColor;
            Color fromColor = oriColor;
            fromColor.a = 0f;
            // A non-positive time skips the fade, so the logo appears or stays fully opaque.
            if (m_configs[i].enterTime > 0f)
            {
                // From tweens from alpha 0 up to the current opaque colour, giving the fade-in.
                var tweener = HOTween.From(m_spriteRenderer, m_configs[i].enterTime, new TweenParms().
                    Prop("color", fromColor).Ease(EaseType.EaseInExpo));
                while (!tweener.isComplete)
                {
                    yield return null;
                }
            }
            yield return new WaitForSeconds(m_configs[i].stayTime);
            if (m_configs[i].leaveTime > 0f)
            {
                var tweener = HOTween.To(m_spriteRenderer, m_configs[i].leaveTime, new TweenParms().Prop("color", fromColor));
                while (!tweener.isComplete)
                {
                    yield return null;
                }
            }
        }
        yield return Application.LoadLevelAsync(m_nextSceneName);
    }

    [System.Serializable]
    class Config
    {
        public Sprite logoSprite;
        public float enterTime;
        public float stayTime;
        public float leaveTime;
    }
}
