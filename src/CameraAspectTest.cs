/*
 * Forces this camera's aspect ratio every frame, in edit mode as well as in play mode. It uses a
 * fixed serialized ratio, or the main camera's aspect when that ratio is zero or negative.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
// 摄像机比例设置 ~
class CameraAspectTest : MonoBehaviour
{
    /// <summary>
    /// 目标比例
    /// </summary>
    [SerializeField]
    private float m_targetAspect = (640f / 1136f);

    /// <summary>
    /// 缓存的摄像机
    /// </summary>
    private Camera m_cacheCamera;

    #region MonoBehaviour

    void Update()
    {
        // 缓存摄像机
        if (!m_cacheCamera)
        {
            m_cacheCamera = GetComponent<Camera>();
        }

        // 应用参数比例
        if (m_targetAspect > 0)
        {
            // Any positive target wins every frame, so the main camera is never read; the default
            // 640/1136 is about 0.563.
            m_cacheCamera.aspect = m_targetAspect;
        }

        // 考虑摄像机的比例
        else if (!MathUtil.Equal(m_cacheCamera.aspect, Camera.main.aspect))
        {
            m_cacheCamera.aspect = Camera.main.aspect;
            Debug.Log("reset aspect to " + m_cacheCamera.aspect);
        }
    }

    #endregion
}
