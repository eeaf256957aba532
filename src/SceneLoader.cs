/*
 * Loads the scene named by the "scene" key in PersistentGameData, defaulting to "rendering_scene",
 * creating PersistentGameData first if absent, while tweening a progress bar.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

class SceneLoader : MonoBehaviour
{
    [SerializeField]
    UIProgressBar m_loadingProgress;

    [SerializeField]
    float m_progressSpeed = 1f;

    [SerializeField]
    float m_loadingThreshold = 0.9f;

    void Start()
    {
        if (PersistentGameData.Singleton == null)
        {
            GameObject gameDataGo = new GameObject("game_data");
            gameDataGo.AddComponent<PersistentGameData>();
        }

        string sceneName = PersistentGameData.Singleton.GetString("scene", "rendering_scene");
        StartCoroutine(LoadSceneCoroutine(sceneName));
    }

    IEnumerator LoadSceneCoroutine(string sceneName)
    {
        AsyncOperation loadingOperation = Application.LoadLevelAsync(sceneName);
        // With activation held back the load progress stops at 0.9; m_loadingThreshold scales that
        // to a full bar.
        loadingOperation.allowSceneActivation = false;

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            // E.g. progress 0.45 with threshold 0.9 gives 0.5 on the bar.
            float progressRelative = loadingOperation.progress / m_loadingThreshold;
            float progressAdvance = progressRelative - m_loadingProgress.value;
            if (progressAdvance > 0)
            {
                // With speed 1 a full bar takes one second.
                float duration = progressAdvance / m_progressSpeed;
                HOTween.To(m_loadingProgress, duration,
                    new TweenParms().Prop("value", progressRelative));
                yield return new WaitForSeconds(duration);

                // The loop ends only once the bar has been tweened to at least 1.
                if (progressRelative >= 1)
                {
                    break;
                }
            }
        }

        loadingOperation.allowSceneActivation = true;
    }
}
