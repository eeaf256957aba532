/*
 * On Awake loads the configured scene whose target aspect is closest to the screen's.
 */
using UnityEngine;

class UnitySceneLoadManager : MonoBehaviour
{
    [System.Serializable]
    class LoadConfig
    {
        public float targetAspect;
        public string targetScene;
    }

    [SerializeField]
    LoadConfig[] m_loadConfigs = null;

    void Awake()
    {
        LoadConfig closestConfig = GetClosestLoadConfig();
        Application.LoadLevel(closestConfig.targetScene);
    }

    /// <summary>
    /// Strict &lt; keeps the earlier entry on ties. E.g. 1920x1080 gives 1.778; with targets 1.333
    /// and 1.778 the second entry wins.
    /// </summary>
    LoadConfig GetClosestLoadConfig()
    {
        float currentAspect = (float)Screen.width / (float)Screen.height;
        AssertUtil.Assert(m_loadConfigs.Length >= 1);
        float closestAspectDiff = Mathf.Abs(currentAspect - m_loadConfigs[0].targetAspect);
        int closestAspectIdx = 0;
        for (int i = 1; i < m_loadConfigs.Length; ++i)
        {
            float aspectDiff = Mathf.Abs(currentAspect - m_loadConfigs[i].targetAspect);
            if (aspectDiff < closestAspectDiff)
            {
                closestAspectDiff = aspectDiff;
                closestAspectIdx = i;
            }
        }
        return m_loadConfigs[closestAspectIdx];
    }
}
