/*
 * Moves a set of scene objects in response to touch input, in one of two modes chosen in the
 * inspector. In Normal mode, swipes or ScrollToScene raise or lower individual scenes with HOTween
 * and step m_currentActiveSceneIndex, calling Leave/Enter hooks on the scenes and raising
 * begin/end events around each switch. In Drag mode, this manager's own transform is dragged
 * vertically within m_sceneClampHeight by one reusable tweener, and taps raycast into scenes to
 * select operation objects or open the city dialog. Start subscribes to the TouchManager and Game
 * singletons, so they must exist by then.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;

// 管理场景移动
internal sealed class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Start reads this once to choose which touch events to subscribe and how to lay out scenes;
    /// ScrollToScene and OnTouchPress read it again on every call.
    /// </summary>
    enum SceneMode
    {
        Normal,     // 正常模式，上下滑动
        Drag,       // 拖拽模式
    }

    /// <summary>
    /// 场景管理器
    /// </summary>
    public static SceneManager Singleton
    {
        // Assigned in Awake; the assert there rejects a second instance.
        get;
        private set;
    }

    /// <summary>
    /// 所有场景
    /// </summary>
    [SerializeField]
    private Scene[] m_scenes;
    /// <summary>
    /// 开始位置
    /// </summary>
    [SerializeField]
    private Vector3 m_sceneBeginPosition;
    /// <summary>
    /// 位置差
    /// </summary>
    [SerializeField]
    private Vector3 m_sceneDeltaPosition;
    /// <summary>
    /// 场景下滑位置
    /// </summary>
    [SerializeField]
    private Vector3 m_scrollDownTargetPosition = new Vector3(0, -12f, 0);
    /// <summary>
    /// 场景上滑位置
    /// </summary>
    [SerializeField]
    private Vector3 m_scrollUpTargetPosition = new Vector3(0, -1.26f, 0);
    /// <summary>
    /// 滑上动画周期
    /// </summary>
    [SerializeField]
    private float m_scrollUpDuration = 1f;
    /// <summary>
    /// 滑下动画周期
    /// </summary>
    [SerializeField]
    private float m_scrollDownDuration = 0.5f;
    /// <summary>
    /// 场景拖拽速度
    /// </summary>
    [SerializeField]
    private float m_scrollDragSpeed;
    /// <summary>
    /// 场景拖拽系数
    /// </summary>
    [SerializeField]
    private float m_scrollDragFactor = 1f;
    /// <summary>
    /// 场景可滚动高度
    /// </summary>
    [SerializeField]
    private Vector2 m_sceneClampHeight;
    /// <summary>
    /// 城市升级界面
    /// </summary>
    [SerializeField]
    private OperationObjectConfirmUI m_cityInfoUI;
    /// <summary>
    /// 当前场景模式
    /// </summary>
    [SerializeField]
    private SceneMode m_sceneMode;

    /// <summary>
    /// 当前被激活的场景
    /// </summary>
    private int m_currentActiveSceneIndex = 0;
    /// <summary>
    /// 当前选择的物体
    /// </summary>
    private OperationObject m_currentOperationObject;
    /// <summary>
    /// 拖拽 Tweener
    /// </summary>
    private Tweener m_dragTweener;
    /// <summary>
    /// 最近一次拖拽后的坐标位置
    /// </summary>
    private Vector3 m_lastDragTargetPosition;

    // 场景切换开始时刻回调
    public event Action<Scene> OnScrollToSceneBegin;
    // 场景切换结束时刻回调
    public event Action<Scene> OnScrollToSceneEnd;

    // 场景渲染对象缓存
    private List<Renderer> m_rendersCache = new List<Renderer>();
    // 场景管理器状态
    private State m_state = State.Showed;

    /// <summary>
    /// 场景管理器状态
    /// </summary>
    enum State
    {
        /// <summary>
        /// Show checks this state so that a repeated hide cannot clear the renderer cache while
        /// every renderer is already off, which would leave nothing to restore.
        /// </summary>
        Showed,     // 显示
        Hided,      // 隐藏
    }

    /// <summary>
    /// 当前场景
    /// </summary>
    public Scene CurrentScene
    {
        get
        {
            // The index starts at 0 and is only set by the bounded scroll steps, by IndexOf on a
            // member scene, or by the scene lookup in OnTouchPress.
            return m_scenes[m_currentActiveSceneIndex];
        }
    }

    /// <summary>
    /// 通过点击 UI 跳转到指定场景
    /// </summary>
    public void ScrollToScene(Scene scene)
    {
        // The coroutine is started without being stored, so a call made during a running
        // transition starts another one alongside it.
        if (m_sceneMode == SceneMode.Normal)
        {
            StartCoroutine(ScrollToSceneCoroutine(scene));
        }
        else if (m_sceneMode == SceneMode.Drag)
        {
            StartCoroutine(DragToSceneCoroutine(scene));
        }
    }

    /// <summary>
    /// 滚动到指定场景
    /// </summary>
    IEnumerator ScrollToSceneCoroutine(Scene scene)
    {
        // The array is copied into a list so it can be searched; the target must be one of
        // m_scenes.
        List<Scene> sceneBuffer = new List<Scene>(m_scenes);
        AssertUtil.Assert(sceneBuffer.Contains(scene));
        int toIndex = sceneBuffer.IndexOf(scene);
        // Choosing the scene that is already active still raises both events back to back, so
        // listeners get a complete begin/end pair with no animation.
        if (toIndex == m_currentActiveSceneIndex)
        {
            if (null != OnScrollToSceneBegin)
            {
                OnScrollToSceneBegin(scene);
            }
            if (null != OnScrollToSceneEnd)
            {
                OnScrollToSceneEnd(scene);
            }
        }
        else
        {
            if (null != OnScrollToSceneBegin)
            {
                OnScrollToSceneBegin(scene);
            }

            // Going down lowers every scene above the target up to the current one. For example,
            // from current 3 to target 1, scenes 2 and 3 slide to m_scrollDownTargetPosition,
            // leaving scene 1 as the highest raised scene.
            if (toIndex < m_currentActiveSceneIndex)
            {
                Scene currentScene = m_scenes[m_currentActiveSceneIndex];

                // 通知离开当前场景
                currentScene.Enabled = false;
                // The leaving scene is disabled before any tween starts, and the target is set
                // Enabled only after the wait, so neither is Enabled while the tweens run.
                currentScene.OnLeaveBegin();

                // 通知进入下个场景
                scene.OnEnterBegin();

                // 所有场景下滑
                for (int i = toIndex + 1; i <= m_currentActiveSceneIndex; i++)
                {
                    // The tweens are not kept; their end is inferred by waiting the same duration
                    // instead of checking the tweeners.
                    HOTween.To(m_scenes[i].gameObject.transform, m_scrollDownDuration, new TweenParms()
                            .Prop("localPosition", m_scrollDownTargetPosition)
                            .Ease(EaseType.EaseInExpo));
                }

                // 等待动画结束
                yield return new WaitForSeconds(m_scrollDownDuration);

                // 通知离开当前场景
                currentScene.OnLeaveEnd();

                // 通知进入下个场景
                scene.OnEnterEnd();
                scene.Enabled = true;

                // 更新当前场景 INDEX
                m_currentActiveSceneIndex = toIndex;
            }
            else
            {
                Scene currentScene = m_scenes[m_currentActiveSceneIndex];

                // 通知离开当前场景
                currentScene.Enabled = false;
                currentScene.OnLeaveBegin();

                // 通知进入下个场景
                scene.OnEnterBegin();

                // 所有场景上滑
                for (int i = m_currentActiveSceneIndex + 1; i <= toIndex; i++)
                {
                    // Going up raises each scene after the current one through the target; for
                    // example, from 0 to 2, scenes 1 and 2 rise with an ease-out curve over
                    // m_scrollUpDuration.
                    HOTween.To(m_scenes[i].gameObject.transform, m_scrollUpDuration, new TweenParms()
                            .Prop("localPosition", m_scrollUpTargetPosition)
                            .Ease(EaseType.EaseOutExpo));
                }

                // 等待动画结束
                yield return new WaitForSeconds(m_scrollUpDuration);

                // 通知离开当前场景
                currentScene.OnLeaveEnd();

                // 通知进入下个场景
                scene.OnEnterEnd();
                scene.Enabled = true;

                // 更新当前场景 INDEX
                m_currentActiveSceneIndex = toIndex;
            }

            // 切换结束事件
            if (null != OnScrollToSceneEnd)
            {
                // The end event fires after the index update, so listeners that read CurrentScene
                // already see the new scene.
                OnScrollToSceneEnd(scene);
            }
        }
    }

    /// <summary>
    /// 拖拽到指定场景
    /// </summary>
    IEnumerator DragToSceneCoroutine(Scene scene)
    {
        // 打断由 拖拽 引发的 Tweener
        if (m_dragTweener != null)
        {
            // The shared drag tweener is paused rather than killed, so it stops competing for
            // localPosition while drag handlers can still reuse it through ResetAndChangeParms.
            m_dragTweener.Pause();
        }

        // 切换开始事件
        if (null != OnScrollToSceneBegin)
        {
            OnScrollToSceneBegin(scene);
        }

        // 计算场景移动 Y 坐标
        Vector3 toPosition = scene.transform.localPosition;
        // The manager moves to the target scene's local X and Z, with Y fixed at the lower clamp
        // bound.
        toPosition.y = m_sceneClampHeight.x;
        float dragSpeed = 16f;
        // The duration is the distance divided by a fixed speed of 16 units per second; for
        // example, 8 units takes 0.5 s, and no distance gives a zero-length tween.
        float duration = (transform.localPosition - toPosition).magnitude / dragSpeed;
        Tweener tweener = HOTween.To(transform, duration, new TweenParms()
                        .Prop("localPosition", toPosition));

        // 等待动画结束
        while (!tweener.isComplete)
        {
            // Polls completion every frame because the duration varies with distance.
            yield return null;
        }

        // 切换结束事件
        if (null != OnScrollToSceneEnd)
        {
            OnScrollToSceneEnd(scene);
        }
    }

    #region MonoBehaviour

    void Awake()
    {
        // 单例
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    void Start()
    {
        // 添加场景切换监听
        if (m_sceneMode == SceneMode.Normal)
        {
            // Normal mode listens for swipes; left and right only log.
            TouchManager.Singleton.OnTouchScrollUp += OnTouchScrollUp;
            TouchManager.Singleton.OnTouchScrollDown += OnTouchScrollDown;
            TouchManager.Singleton.OnTouchScrollLeft += OnTouchScrollLeft;
            TouchManager.Singleton.OnTouchScrollRight += OnTouchScrollRight;
        }
        else if (m_sceneMode == SceneMode.Drag)
        {
            // 场景拖拽事件
            TouchManager.Singleton.OnTouchDragBegin += OnTouchDragBegin;
            TouchManager.Singleton.OnTouchDrag += OnTouchDrag;
            // A released drag is handled by OnTouchDragEndV2, which settles the accumulated drag
            // target.
            TouchManager.Singleton.OnTouchDragEnd += OnTouchDragEndV2;
        }
        // Taps are subscribed in both modes; OnTouchPress branches on the mode itself.
        TouchManager.Singleton.OnTouchPress += OnTouchPress;

        // 游戏回合结束，该轮到玩家
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurn;

        // 配置场景位置
        AssertUtil.Assert(m_scenes.Length > 0);
        // Scene 0 keeps its authored position. In Normal mode every other scene starts lowered. In
        // Drag mode scene i sits at begin + delta*(i-1), so scene 3 is at begin + 2*delta.
        for (int i = 1; i < m_scenes.Length; ++i)
        {
            if (m_sceneMode == SceneMode.Normal)
            {
                m_scenes[i].gameObject.transform.localPosition = m_scrollDownTargetPosition;
            }
            else if (m_sceneMode == SceneMode.Drag)
            {
                m_scenes[i].gameObject.transform.localPosition = m_sceneBeginPosition + m_sceneDeltaPosition * (i - 1);
            }
        }
    }

    /// <summary>
    /// 场景拖拽开始
    /// </summary>
    void OnTouchDragBegin()
    {
        // 缓存当前坐标
        m_lastDragTargetPosition = transform.localPosition;
    }
    /// <summary>
    /// A short release (|delta.y| up to 4) is ignored while the position is in range. Otherwise the
    /// Y position is offset by delta.y times the drag factor, clamped, and tweened over twice the
    /// distance divided by the drag speed, capped at 1.5 s; for example, a distance of 0.9 at speed
    /// 3 takes 0.6 s.
    /// </summary>
    void OnTouchDragEnd(Vector3 delta)
    {
        // delta 绝对值较小且未过界不处理
        int tinyThreshold = 4;
        if (Mathf.Abs(delta.y) <= tinyThreshold)
        {
            float lowerBounds = m_sceneClampHeight.x;
            float upperBounds = m_sceneClampHeight.y;
            if (transform.localPosition.y >= lowerBounds && transform.position.y <= upperBounds)
            {
                return;
            }
        }

        Vector3 deltaT = new Vector3(0, delta.y * m_scrollDragFactor, 0);
        Vector3 toPosition = transform.localPosition;
        toPosition += deltaT;
        toPosition.y = Mathf.Clamp(toPosition.y, m_sceneClampHeight.x, m_sceneClampHeight.y);

        // 场景移动距离
        float rollDistance = Mathf.Abs(toPosition.y - transform.localPosition.y);
        float rollDistanceMax = 1.5f;
        // This cap only shortens the duration; the target still travels the full clamped distance.
        if (rollDistance > rollDistanceMax)
        {
            rollDistance = rollDistanceMax;
        }

        float timeSpanMax = 1.5f;
        // The first call creates the shared tweener, and later calls reset it; autoKillOnComplete
        // false keeps it alive after finishing so that reuse is possible.
        if (m_dragTweener == null)
        {
            float timeSpan = rollDistance / m_scrollDragSpeed * 2;
            if (timeSpan > timeSpanMax)
            {
                timeSpan = timeSpanMax;
            }
            m_dragTweener = HOTween.To(transform, timeSpan, new TweenParms()
                            .Prop("localPosition", toPosition));

            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
        else
        {
            float timeSpan = rollDistance / m_scrollDragSpeed * 2;
            if (timeSpan > timeSpanMax)
            {
                timeSpan = timeSpanMax;
            }
            m_dragTweener.ResetAndChangeParms(TweenType.To, timeSpan,
                            new TweenParms().Prop("localPosition", toPosition));
            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
    }
    /// <summary>
    /// Subtracting the world point of screen zero from the world point of delta removes the
    /// camera's position, leaving only the scaled offset, which is then turned into this
    /// transform's local axes.
    /// </summary>
    void OnTouchDragEndV2(Vector3 delta)
    {
        // DELTA
        Vector3 lastScreenPosition = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 curScreenPosition = Camera.main.ScreenToWorldPoint(delta);
        Vector3 deltaT = transform.InverseTransformDirection(curScreenPosition - lastScreenPosition);

        // Adding the gap between the last drag target and the current position makes the release
        // continue from where the drag was heading. With factor 1, current y 2, target 3 and
        // release delta 1 give a new target of 4 before clamping.
        Vector3 deltaT2 = m_lastDragTargetPosition - transform.localPosition;
        deltaT += deltaT2;

        // 修正
        deltaT *= m_scrollDragFactor;

        // 缓存当前坐标
        m_lastDragTargetPosition = transform.localPosition + new Vector3(0, deltaT.y, 0);
        // OnTouchDrag lets the target leave the clamp range; this clamp on release is what brings
        // the scene back inside it.
        m_lastDragTargetPosition.y = Mathf.Clamp(m_lastDragTargetPosition.y, m_sceneClampHeight.x, m_sceneClampHeight.y);

        // 场景移动距离
        float rollDistance = Mathf.Abs(m_lastDragTargetPosition.y - transform.localPosition.y);
        if (m_dragTweener == null)
        {
            // The duration is the remaining distance divided by m_scrollDragSpeed, so the release
            // settles at a steady speed.
            m_dragTweener = HOTween.To(transform, rollDistance / m_scrollDragSpeed, new TweenParms()
                            .Prop("localPosition", m_lastDragTargetPosition));

            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
        else
        {
            m_dragTweener.ResetAndChangeParms(TweenType.To, rollDistance / m_scrollDragSpeed,
                            new TweenParms().Prop("localPosition", m_lastDragTargetPosition));
            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
    }
    /// <summary>
    /// 场景拖拽
    /// </summary>
    void OnTouchDrag(Vector3 delta)
    {
        // 过界减速
        if (transform.localPosition.y < m_sceneClampHeight.x || transform.position.y > m_sceneClampHeight.y)
        {
            // Outside the clamp range, each drag step moves a quarter as far, which gives
            // resistance until the release clamps the target back.
            delta *= 0.25f;
        }

        // 转换为 TRANSFORM 的局部坐标系
        Vector3 lastScreenPosition = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 curScreenPosition = Camera.main.ScreenToWorldPoint(delta);
        Vector3 deltaT = transform.InverseTransformDirection(curScreenPosition - lastScreenPosition);
        // Only Y accumulates, so dragging never moves sideways. Accumulating into the target
        // instead of the current position keeps fast drags from being lost while the tween lags
        // behind.
        m_lastDragTargetPosition += new Vector3(0, deltaT.y, 0);

        // 场景移动距离
        float rollDistance = Mathf.Abs(m_lastDragTargetPosition.y - transform.localPosition.y);
        if (m_dragTweener == null)
        {
            // Each drag event retargets the same tweener with a duration proportional to the
            // remaining gap, so the scene follows the finger at about m_scrollDragSpeed.
            m_dragTweener = HOTween.To(transform, rollDistance / m_scrollDragSpeed, new TweenParms()
                            .Prop("localPosition", m_lastDragTargetPosition));

            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
        else
        {
            m_dragTweener.ResetAndChangeParms(TweenType.To, rollDistance / m_scrollDragSpeed,
                            new TweenParms().Prop("localPosition", m_lastDragTargetPosition));
            // 非一次性
            m_dragTweener.autoKillOnComplete = false;
        }
    }

    /// <summary>
    /// 分发游戏回合结束事件
    /// </summary>
    void OnNextTurn()
    {
        // Only the active scene receives the turn event.
        CurrentScene.OnNextTurn();
    }

    /// <summary>
    /// 场景切换
    /// </summary>
    void OnTouchScrollUp()
    {
        StartCoroutine(ScrollUpCoroutine());
    }
    IEnumerator ScrollUpCoroutine()
    {
        // 最后一个场景
        if (m_currentActiveSceneIndex >= m_scenes.Length - 1)
        {
            // On the last scene nothing moves, and input is never locked.
            yield break;
        }

        Scene currentScene = m_scenes[m_currentActiveSceneIndex];
        Scene nextScene = m_scenes[m_currentActiveSceneIndex + 1];
        // Scrolling, pressing and the game UI are disabled until the wait ends, which blocks new
        // swipes while the transition runs; the game UI is shown but disabled.
        TouchManager.Singleton.Scrollable = false;
        TouchManager.Singleton.Pressable = false;
        Game.Singleton.EnableGameUI(false);
        Game.Singleton.EnableModeUI(false);
        Game.Singleton.ShowGameUI(true);

        // 通知离开当前场景
        currentScene.Enabled = false;
        currentScene.OnLeaveBegin();

        // 通知进入下个场景
        nextScene.OnEnterBegin();

        // 场景上滑
        HOTween.To(nextScene.gameObject.transform, m_scrollUpDuration, new TweenParms()
                .Prop("localPosition", m_scrollUpTargetPosition)
                .Ease(EaseType.EaseOutExpo));

        // 等待动画结束
        yield return new WaitForSeconds(m_scrollUpDuration);

        // 通知离开当前场景
        currentScene.OnLeaveEnd();

        // 通知进入下个场景
        nextScene.OnEnterEnd();
        nextScene.Enabled = true;
        TouchManager.Singleton.Scrollable = true;
        TouchManager.Singleton.Pressable = true;
        Game.Singleton.EnableGameUI(true);
        Game.Singleton.EnableModeUI(true);

        // 更新当前场景 INDEX
        m_currentActiveSceneIndex++;
    }
    void OnTouchScrollDown()
    {
        StartCoroutine(ScrollDownCoroutine());
    }
    IEnumerator ScrollDownCoroutine()
    {
        // 第一个场景
        if (m_currentActiveSceneIndex <= 0)
        {
            // On the first scene nothing moves.
            yield break;
        }

        // Only the current scene animates; lowering it reveals the previous scene, which stayed in
        // place when this one was raised.
        Scene currentScene = m_scenes[m_currentActiveSceneIndex];
        Scene previousScene = m_scenes[m_currentActiveSceneIndex - 1];

        // 通知离开当前场景
        currentScene.Enabled = false;
        currentScene.OnLeaveBegin();

        // 通知进入上个场景
        previousScene.OnEnterBegin();

        // 场景下滑
        HOTween.To(currentScene.gameObject.transform, m_scrollDownDuration, new TweenParms()
                .Prop("localPosition", m_scrollDownTargetPosition)
                .Ease(EaseType.EaseInExpo));
        // Here input is locked after the tween starts, but in the same frame, so the effect
        // matches scrolling up.
        TouchManager.Singleton.Scrollable = false;
        TouchManager.Singleton.Pressable = false;
        Game.Singleton.EnableGameUI(false);
        Game.Singleton.EnableModeUI(false);
        Game.Singleton.ShowGameUI(true);

        // 等待动画结束
        yield return new WaitForSeconds(m_scrollDownDuration);

        // 通知离开当前场景
        currentScene.OnLeaveEnd();

        // 通知进入上个场景
        previousScene.OnEnterEnd();
        previousScene.Enabled = true;
        TouchManager.Singleton.Scrollable = true;
        TouchManager.Singleton.Pressable = true;
        Game.Singleton.EnableGameUI(true);
        Game.Singleton.EnableModeUI(true);

        // 更新当前场景 INDEX
        m_currentActiveSceneIndex--;
    }
    void OnTouchScrollLeft()
    {
        Debug.Log("scroll left ~");
    }
    void OnTouchScrollRight()
    {
        Debug.Log("scroll right ~");
    }
    /// <summary>
    /// In Normal mode taps go to the active scene. In Drag mode a 2D raycast decides between the
    /// city dialog, selecting or operating a touchable, and clearing the selection.
    /// </summary>
    void OnTouchPress(Vector3 touchPosition)
    {
        if (m_sceneMode == SceneMode.Normal)
        {
            if (CurrentScene != null)
            {
                CurrentScene.OnTouchPress(touchPosition);
            }
        }
        else if (m_sceneMode == SceneMode.Drag)
        {
            // 打断由 拖拽 引发的 Tweener
            if (m_dragTweener != null)
            {
                // A tap stops any drag motion still in progress.
                m_dragTweener.Pause();
            }

            // A dialog or a new turn may have unselected the object since it was selected.
            if (m_currentOperationObject != null && !m_currentOperationObject.Selected)
            {
                m_currentOperationObject = null;
            }

            // 射线检测
            bool rayCast = false;
            // The camera ray from the screen point is cast in 2D, and only its first hit is used.
            Ray ray = Camera.main.ScreenPointToRay(touchPosition);
            RaycastHit2D raycastResult = Physics2D.Raycast(ray.origin, ray.direction);
            if (raycastResult.collider != null)
            {
                // A City tap opens the dialog only when nothing is selected; with a selection, the
                // tap falls through to the touchable check.
                if (raycastResult.collider.tag == "City" && m_currentOperationObject == null)
                {
                    StartCoroutine(ShowCityInfoCoroutine());
                    return;
                }

                TouchableObject touchableObject = raycastResult.collider.GetComponent<TouchableObject>();
                // With a selection, only Operation-tagged touchables react. With none, any
                // touchable reacts and becomes the selection.
                if (touchableObject != null)
                {
                    // 只处理 Operation
                    if (touchableObject.tag == "Operation" || m_currentOperationObject == null)
                    {
                        // The lookup relies on nesting: the touchable's parent holds the
                        // OperationObject, and its great-grandparent holds the Scene.
                        if (m_currentOperationObject == null)
                        {
                            // 获取当前操作对象
                            m_currentOperationObject = touchableObject.transform.parent.GetComponent<OperationObject>();

                            // 获取相应场景
                            Scene scene = touchableObject.transform.parent.parent.parent.GetComponent<Scene>();
                            AssertUtil.Assert(scene != null);

                            // 标记为可交互
                            scene.Enabled = true;

                            // 激活场景
                            for (int i = 0; i < m_scenes.Length; i++)
                            {
                                // Tapping an object in another scene makes that scene active, so
                                // CurrentScene and OnNextTurn follow the selection.
                                if (m_scenes[i] == scene)
                                {
                                    m_currentActiveSceneIndex = i;
                                    break;
                                }
                            }
                        }

                        touchableObject.OnTouchPress();
                        rayCast = true;
                    }
                }
            }
            // A tap that hits no usable touchable clears the current selection.
            if (!rayCast && m_currentOperationObject != null)
            {
                m_currentOperationObject.Selected = false;
                m_currentOperationObject = null;
            }
        }
    }

    #endregion

    #region MANAGER

    /// <summary>
    /// Returns the first scene of the given type, or null when none matches.
    /// </summary>
    public Scene GetScene(SceneType sceneType)
    {
        for (int i = 0; i < m_scenes.Length; ++i)
        {
            if (m_scenes[i].Type == sceneType)
            {
                return m_scenes[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Hiding turns off only the renderers that are enabled and remembers them, so showing turns
    /// back on exactly those and leaves renderers that were already off alone.
    /// </summary>
    public void Show(bool show)
    {
        if (show && m_state == State.Showed)
        {
            return;
        }
        if (!show && m_state == State.Hided)
        {
            return;
        }

        // 显示
        if (show)
        {
            for (int i = 0; i < m_rendersCache.Count; i++)
            {
                m_rendersCache[i].enabled = true;
            }

            m_state = State.Showed;
        }

        // 隐藏
        else
        {
            // 每次重新计算
            m_rendersCache.Clear();
            // GetComponentsInChildren without includeInactive skips inactive objects, so their
            // renderers are neither hidden nor restored.
            Renderer[] renders = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                if (renders[i].enabled)
                {
                    renders[i].enabled = false;
                    m_rendersCache.Add(renders[i]);
                }
            }

            m_state = State.Hided;
        }
    }

    // 显示城市信息
    IEnumerator ShowCityInfoCoroutine()
    {
        // Locks touch input and hides the game UI, shows the dialog, and polls every frame until
        // OnConfirm fires; it then unsubscribes and restores input and UI.
        TouchManager.Singleton.Scrollable = false;
        TouchManager.Singleton.Pressable = false;
        Game.Singleton.EnableGameUI(false);
        Game.Singleton.EnableModeUI(false);
        Game.Singleton.ShowGameUI(false);

        // 更新城市级别
        GameInfoData gameInfo = Game.Singleton.Info;
        int cityLevel = gameInfo.CityLevel;

        // 初始化对话框
        m_cityInfoUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Info;
        m_cityInfoUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.Confirm;
        m_cityInfoUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_cityInfoUI.Name = City.Singleton.GetName(cityLevel);
        // The sprite name comes from the level; level 3 gives city_lv3.
        m_cityInfoUI.Sprite = "city_lv" + cityLevel;
        m_cityInfoUI.Info = City.Singleton.GetDesc(cityLevel);
        bool displayEnd = false;
        Action confirmCallback = delegate
        {
            displayEnd = true;
        };
        // The handler is kept in a local so the same delegate instance can be removed after
        // confirmation.
        m_cityInfoUI.OnConfirm += confirmCallback;

        // 显示确认框
        m_cityInfoUI.gameObject.SetActive(true);
        while (!displayEnd)
        {
            yield return null;
        }

        // 隐藏确认框
        m_cityInfoUI.gameObject.SetActive(false);
        m_cityInfoUI.OnConfirm -= confirmCallback;

        Game.Singleton.EnableGameUI(true);
        Game.Singleton.EnableModeUI(true);
        Game.Singleton.ShowGameUI(true);

        TouchManager.Singleton.Scrollable = true;
        TouchManager.Singleton.Pressable = true;
    }

    #endregion
}
