/*
 * Writes images of the game to files. Screen capture hands off to Unity's screenshot call. Scene
 * capture either turns on a dedicated camera, waits for end of frame and reads its target texture,
 * or briefly reshapes the main camera, renders it into a temporary render texture and puts it
 * back. Both scene paths write the same SceneCapture.png under Application.persistentDataPath, the
 * path GetSceneCapturePath returns.
 */
using UnityEngine;
using System.Collections;
using System.IO;

class SceneCaptureManager : MonoBehaviour
{
    public static SceneCaptureManager Singleton { get; private set; }

    [SerializeField]
    Camera m_sceneCaptureCamera;

    [SerializeField]
    float m_cameraScale;

    [SerializeField]
    float m_cameraOffset;

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    void OnEnable()
    {
        SetCamera();
    }

    /// <summary>
    /// Keeps the world width of the main view while scaling height: main aspect 1.5 and size 5 with
    /// scale 2 give aspect 0.75 and size 10, so width stays 2*5*1.5 = 15 units while height
    /// doubles. The offset is added to the current position on every OnEnable, so re-enabling
    /// shifts the camera again.
    /// </summary>
    void SetCamera()
    {
        if (m_sceneCaptureCamera != null)
        {
            m_sceneCaptureCamera.aspect = Camera.main.aspect * 1f / m_cameraScale;
            m_sceneCaptureCamera.orthographicSize = Camera.main.orthographicSize * m_cameraScale;
            m_sceneCaptureCamera.transform.localPosition += new Vector3(0, m_cameraOffset, 0);
        }
    }

    /// <summary>
    /// scale is the supersize factor; GetScreenCapturePath assumes the file lands in
    /// persistentDataPath.
    /// </summary>
    public void CaptureScreen(int scale)
    {
        Application.CaptureScreenshot("Screenshot.png", scale);
    }

    /// <summary>
    /// Returns the coroutine so callers can yield until the file is written.
    /// </summary>
    public Coroutine CaptureScene()
    {
        return StartCoroutine(CaptureSceneCoroutine());
    }

    IEnumerator CaptureSceneCoroutine()
    {
        m_sceneCaptureCamera.gameObject.SetActive(true);
        // Waiting for end of frame lets the just-activated camera render into its target texture
        // first.
        yield return new WaitForEndOfFrame();
        {
            // ReadPixels reads from RenderTexture.active, so the previous active texture is saved
            // and restored afterwards.
            RenderTexture oriRT = RenderTexture.active;
            // The capture camera must have a targetTexture assigned.
            RenderTexture renderTexture = m_sceneCaptureCamera.targetTexture;
            RenderTexture.active = renderTexture;
            Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            texture.Apply();

            string captureFolder = Application.persistentDataPath + "/SceneCapture";
            if (!Directory.Exists(captureFolder))
            {
                Directory.CreateDirectory(captureFolder);
            }
            File.WriteAllBytes(captureFolder + "/SceneCapture.png", texture.EncodeToPNG());

            DestroyImmediate(texture);
            RenderTexture.active = oriRT;
        }
        m_sceneCaptureCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Synchronous variant on the main camera. Width scales by textureScale only and height also by
    /// cameraScale, e.g. 1280x720 with cameraScale 2 and textureScale 0.5 gives 640x720.
    /// </summary>
    public void CaptureScene(float cameraScale, float cameraOffset, float textureScale)
    {
        float oriAspect = Camera.main.aspect;
        float oriOrthographicSize = Camera.main.orthographicSize;
        Vector3 oriCameraPos = Camera.main.transform.localPosition;
        RenderTexture oriRT = RenderTexture.active;
        
        Camera.main.aspect = oriAspect * 1f / cameraScale;
        Camera.main.orthographicSize = oriOrthographicSize * cameraScale;
        Camera.main.transform.localPosition += new Vector3(0, cameraOffset, 0);

        int width = (int)(Screen.width * textureScale);
        int height = (int)(Screen.height * cameraScale * textureScale);
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height);
        Camera.main.targetTexture = renderTexture;
        Camera.main.Render();
        RenderTexture.active = renderTexture;

        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();

        string captureFolder = Application.persistentDataPath + "/SceneCapture";
        if (!Directory.Exists(captureFolder))
        {
            Directory.CreateDirectory(captureFolder);
        }
        File.WriteAllBytes(captureFolder + "/SceneCapture.png", texture.EncodeToPNG());

        // Every main-camera setting changed above is restored here so normal rendering resumes
        // unchanged.
        DestroyImmediate(texture);
        RenderTexture.ReleaseTemporary(renderTexture);
        Camera.main.targetTexture = null;
        Camera.main.aspect = oriAspect;
        Camera.main.orthographicSize = oriOrthographicSize;
        Camera.main.transform.localPosition = oriCameraPos;
        RenderTexture.active = oriRT;
    }

    public string GetSceneCapturePath()
    {
        return Application.persistentDataPath + "/SceneCapture/SceneCapture.png";
    }

    public string GetScreenCapturePath()
    {
        return Application.persistentDataPath + "/Screenshot.png";
    }
}
