/*
 * Drives one selectable map object made of a main touchable sprite, a ring of operation buttons
 * (the subobjects), state, resource and "new" indicators, a cursor and a shadow. Assigning Data
 * stores a private copy of the data. It rebuilds the visual only when the base or build type
 * changes, then refreshes the indicators and hides the cursor. SetOperations assigns button types,
 * lays the buttons out around a centre point and disables the spare ones. Selecting the main
 * object runs a coroutine that moves the cursor in and pops the buttons open, and unselecting
 * fades them out and brings the cursor back. Tapping a button raises the event matching its type,
 * and every coroutine checks Enabled before it makes anything touchable again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

internal class OperationObject : MonoBehaviour
{
    /// <summary>
    /// Its renderer's sorting layer and order are the base that SetOrder stacks every other part
    /// on, and its selection callbacks start the open and close animations.
    /// </summary>
    [SerializeField] TouchableObject m_mainObject;
    /// <summary>
    /// Slot 0 must hold the Information button, since UpdateSubobjectsPosition and
    /// SelectMainObjectCoroutine assert this. Only the first N slots set by SetOperations are
    /// Enabled.
    /// </summary>
    [SerializeField] TouchableObject[] m_subobjects;
    [SerializeField] OperationObjectStateIndicator m_stateIndicator;
    [SerializeField] OperationObjectResourceIndicator m_resourceIndicator;
    [SerializeField] OperationObjectShadow m_operationObjectShadow;
    [SerializeField] SpriteRenderer m_newIndicator;
    [SerializeField] GameObject m_cursor;
    /// <summary>
    /// Local cursor position captured in Start, so UnselectMainObjectCoroutine can tween the cursor
    /// back after selection moved it to the ring centre.
    /// </summary>
    Vector3 m_cursorPosition;

    /// <summary>
    /// Owned copy: the Data getter and setter copy through OperationObjectData's copy constructor,
    /// so callers never hold a reference to this instance.
    /// </summary>
    OperationObjectData m_data = new OperationObjectData();
    /// <summary>
    /// Prefab instance that stands in for the main sprite. UpdateDisplay destroys it and may
    /// recreate it each time the base or build type changes.
    /// </summary>
    GameObject m_displayGameObject;
    /// <summary>
    /// Starts false. The coroutines read it, through Enabled, before giving touch back, so turning
    /// it off mid-animation leaves the parts untouchable.
    /// </summary>
    bool m_enabled;

    /// <summary>
    /// Radius, in world units, of the arc the ring buttons sit on around m_operationPosition.
    /// </summary>
    [SerializeField] float m_operationDist = 1.5f;
    /// <summary>
    /// Multiplied by the main sprite's extents in Start to place the cursor and indicators.
    /// GetOffsetFactor picks between this factor and the right one.
    /// </summary>
    [SerializeField] Vector2 m_offsetLeftFactor = new Vector2(-0.5f, 1f);
    [SerializeField] Vector2 m_offsetRightFactor = new Vector2(0.5f, 1f);
    /// <summary>
    /// World-space centre of the button ring. Slot 0 sits exactly here, the cursor flies here on
    /// selection, and the ring buttons tween out from here.
    /// </summary>
    [SerializeField] Vector3 m_operationPosition = Vector3.zero;
    /// <summary>
    /// Angle in degrees between neighbouring ring buttons, rotated about transform.forward.
    /// </summary>
    [SerializeField] float m_operationSplitAngle = 30;
    /// <summary>
    /// Local offset of the instantiated display prefab from this object.
    /// </summary>
    [SerializeField] Vector3 m_displayGameObjectOffset = new Vector3(0f, 1.08f, 0f);

    public event Action<OperationObject> OnSelectedBegin;
    public event Action<OperationObject> OnSelectedEnd;
    public event Action<OperationObject> OnUnselectedBegin;
    public event Action<OperationObject> OnUnselectedEnd;
    public event Action<OperationObject> OnInformation;
    public event Action<OperationObject> OnBuild;
    public event Action<OperationObject> OnProspect;
    public event Action<OperationObject> OnLog;
    public event Action<OperationObject> OnDestroy;
    public event Action<OperationObject> OnPlant;
    public event Action<OperationObject> OnCleanup;
    public event Action<OperationObject> OnCancel;

    public OperationObjectData Data
    {
        get
        {
            // Returns a copy, so edits to the result have no effect until the object is assigned
            // back through the setter.
            return new OperationObjectData(m_data);
        }

        set
        {
            // Passes the current data as the old value, so UpdateObject can tell whether the
            // visual must be rebuilt.
            UpdateObject(m_data, value);
        }
    }

    public bool Enabled
    {
        get
        {
            return m_enabled;
        }

        set
        {
            // Writes only on a change. Touchable, by contrast, always writes and never updates
            // m_enabled, so only this property changes the gate the coroutines check.
            if (m_enabled != value)
            {
                m_enabled = value;
                m_mainObject.Touchable = m_enabled;
                for (int i = 0; i < m_subobjects.Length; i++)
                {
                    m_subobjects[i].Touchable = m_enabled;
                }
            }
        }
    }

    public bool Selected
    {
        get
        {
            return m_mainObject.Selected;
        }

        set
        {
            if (this.Selected != value)
            {
                m_mainObject.Selected = value;
            }
        }
    }

    public bool Touchable
    {
        get
        {
            return m_mainObject.Touchable;
        }

        set
        {
            m_mainObject.Touchable = value;
            for (int i = 0; i < m_subobjects.Length; i++)
            {
                m_subobjects[i].Touchable = value;
            }
        }
    }

    /// <summary>
    /// Precondition: at most m_subobjects.Length operations, at least one, and the first must be
    /// Information. For example, 3 operations on 5 slots enables slots 0 to 2 with those types,
    /// lays out 3 buttons and disables slots 3 and 4.
    /// </summary>
    public void SetOperations(params TouchableObjectType[] operations)
    {
        AssertUtil.Assert(operations.Length <= m_subobjects.Length);
        int i = 0;
        for (; i < operations.Length; i++)
        {
            m_subobjects[i].Enabled = true;
            m_subobjects[i].Type = operations[i];
        }
        // At this point i equals operations.Length, and the next loop continues from that index to
        // disable the unused slots.
        UpdateSubobjectsPosition(i);
        for (; i < m_subobjects.Length; i++)
        {
            m_subobjects[i].Enabled = false;
        }
    }

    /// <summary>
    /// Leaves disabled slots untouched, so buttons dropped by SetOperations stay as they are
    /// whatever show is.
    /// </summary>
    public void ShowOperations(bool show)
    {
        for (int i = 0; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                m_subobjects[i].gameObject.SetActive(show);
            }
        }
    }

    public void SetShadowType(OperationObjectShadow.ShadowType shadowType)
    {
        m_operationObjectShadow.SetType(shadowType);
    }

    public void EnableNewIndicator(bool enable)
    {
        m_newIndicator.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Rebuilds the display only when BuildType or BaseType changed. State, resource indicator and
    /// cursor are refreshed on every call.
    /// </summary>
    void UpdateObject(OperationObjectData oldData, OperationObjectData newData)
    {
        bool needUpdateDisplay = false;

        if (oldData.BuildType != newData.BuildType ||
            oldData.BaseType != newData.BaseType)
        {
            needUpdateDisplay = true;
        }

        // Stored before UpdateDisplay runs, because UpdateDisplay reads m_data, not newData.
        this.m_data = new OperationObjectData(newData);

        if (needUpdateDisplay)
        {
            UpdateDisplay();
        }

        // update state
        m_stateIndicator.Set(m_data.State, m_data.LeftRoundCount);

        // update resource
        if (m_data.State == OperationObjectState.Operating &&
            m_data.HasProspected &&
            m_data.ResourceType != OperationObjectResourceType.None &&
            m_data.LeftResourceCount > 0)
        {
            // Resource display is only valid on Plain, Hill or Sea bases.
            AssertUtil.Assert(
                m_data.BaseType == OperationObjectBaseType.Plain ||
                m_data.BaseType == OperationObjectBaseType.Hill ||
                m_data.BaseType == OperationObjectBaseType.Sea);
            // The resource icon is shown only while operating, prospected, with a resource type,
            // with a remaining count above zero, and with no build or a Forest or Bush build. Any
            // other case hides it.
            if (m_data.BuildType == OperationObjectBuildType.None ||
                m_data.BuildType == OperationObjectBuildType.Forest ||
                m_data.BuildType == OperationObjectBuildType.Bush)
            {
                m_resourceIndicator.gameObject.SetActive(true);
                m_resourceIndicator.Set(m_data.ResourceType);
            }
            else
            {
                m_resourceIndicator.gameObject.SetActive(false);
            }
        }
        else
        {
            m_resourceIndicator.gameObject.SetActive(false);
        }

        // hide cursor
        m_cursor.gameObject.SetActive(false);
    }

    /// <summary>
    /// Chooses the build type's visuals when something is built and the base type's otherwise. If a
    /// prefab exists, it is instantiated and the main sprite renderer hidden. If not, the sprite
    /// alone is shown.
    /// </summary>
    void UpdateDisplay()
    {
        if (m_displayGameObject != null)
        {
            // The old prefab instance is always discarded first, so switching to a type with no
            // prefab leaves only the sprite visible.
            GameObject.Destroy(m_displayGameObject);
            m_displayGameObject = null;
        }

        SpriteRenderer mainObjectRender = this.m_mainObject.renderer as SpriteRenderer;
        if (m_data.BuildType != OperationObjectBuildType.None)
        {
            mainObjectRender.sprite = OperationObjectDisplayData.Singleton.GetSprite(m_data.BuildType);
            GameObject displayPrefab = OperationObjectDisplayData.Singleton.GetPrefab(m_data.BuildType);
            if (displayPrefab != null)
            {
                m_displayGameObject = CreateDisplayGameObject(displayPrefab);
                mainObjectRender.enabled = false;
            }
            else
            {
                mainObjectRender.enabled = true;
            }
        }
        else
        {
            mainObjectRender.sprite = OperationObjectDisplayData.Singleton.GetSprite(m_data.BaseType);
            GameObject displayPrefab = OperationObjectDisplayData.Singleton.GetPrefab(m_data.BaseType);
            if (displayPrefab != null)
            {
                m_displayGameObject = CreateDisplayGameObject(displayPrefab);
                mainObjectRender.enabled = false;
            }
            else
            {
                mainObjectRender.enabled = true;
            }
        }

        // Reorders after a rebuild so the renderers of the new prefab are numbered above the main
        // sprite.
        SetOrder();
    }

    GameObject CreateDisplayGameObject(GameObject displayPrefab)
    {
        GameObject displayGameObj = GameObject.Instantiate(displayPrefab) as GameObject;
        // Parented to this object, so the local offset, rotation and scale below are relative to
        // it.
        displayGameObj.transform.parent = transform;
        displayGameObj.transform.localPosition = this.m_displayGameObjectOffset;
        displayGameObj.transform.localRotation = Quaternion.identity;
        displayGameObj.transform.localScale = Vector3.one;

        return displayGameObj;
    }

    /// <summary>
    /// Wires selection and tap handlers, forces every button into Tap mode, and places the cursor
    /// and both indicators at the same corner offset from the main sprite's extents.
    /// </summary>
    void Start()
    {
        this.m_mainObject.OnSelected += OnSelectMainObject;
        this.m_mainObject.OnUnselected += OnUnselectMainObject;

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            this.m_subobjects[i].Mode = TouchableObjectMode.Tap;
            this.m_subobjects[i].OnTap += OnSubobjectTap;
        }

        SpriteRenderer mainObjectRender = this.m_mainObject.renderer as SpriteRenderer;
        Sprite sprite = mainObjectRender.sprite;
        // For example, extents (0.5, 0.4) at local y 0 use the right factor (0.5, 1), giving
        // offset (0.25, 0.4). At local y 0.6 the left factor (-0.5, 1) gives (-0.25, 0.4). Each z
        // value is kept.
        Vector3 extents = sprite.bounds.extents;
        Vector2 stateIndicatorOffset = new Vector2(extents.x, extents.y);
        Vector2 offsetFactor = GetOffsetFactor();
        stateIndicatorOffset.x *= offsetFactor.x;
        stateIndicatorOffset.y *= offsetFactor.y;

        m_cursor.transform.localPosition = new Vector3(stateIndicatorOffset.x, stateIndicatorOffset.y, m_cursor.transform.localPosition.z);
        m_cursorPosition = m_cursor.transform.localPosition;

        m_stateIndicator.transform.localPosition = new Vector3(stateIndicatorOffset.x, stateIndicatorOffset.y, m_stateIndicator.transform.localPosition.z);
        m_resourceIndicator.transform.localPosition = new Vector3(stateIndicatorOffset.x, stateIndicatorOffset.y, m_resourceIndicator.transform.localPosition.z);

        SetOrder();
    }

    /// <summary>
    /// Returns the left factor when local y is above 0.54 or below -0.54. Values exactly at ±0.54
    /// or between them get the right factor.
    /// </summary>
    Vector2 GetOffsetFactor()
    {
        float localHeight = this.transform.localPosition.y;
        if (localHeight > 0.54f || localHeight < -0.54f)
        {
            return this.m_offsetLeftFactor;
        }
        return this.m_offsetRightFactor;
    }

    /// <summary>
    /// Buttons go on the base layer name plus "UI", at the base order. For example, with base order
    /// 10 and two display renderers, these become 11 and 12, followed by cursor 13, state 14,
    /// resource 15 and new indicator 16. Without a display object the cursor gets 11. The shadow is
    /// always fixed at -1.
    /// </summary>
    void SetOrder()
    {
        string layerName = this.m_mainObject.renderer.sortingLayerName;
        int sortingOrder = this.m_mainObject.renderer.sortingOrder;

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            this.m_subobjects[i].renderer.sortingLayerName = layerName + "UI";
            this.m_subobjects[i].renderer.sortingOrder = sortingOrder;
        }

        int sortingOrderDelta = 1;
        if (m_displayGameObject != null)
        {
            SpriteRenderer[] renderers = m_displayGameObject.GetComponentsInChildren<SpriteRenderer>();
            List<SpriteRenderer> renderList = new List<SpriteRenderer>(renderers);
            // Sorting by each renderer's existing order keeps the prefab's internal layering while
            // renumbering it into consecutive slots above the main sprite.
            renderList.Sort((SpriteRenderer sr1, SpriteRenderer sr2) =>
                            {
                return sr1.sortingOrder.CompareTo(sr2.sortingOrder);
            });
            for (int i = 0; i < renderList.Count; i++)
            {
                renderList [i].sortingLayerName = layerName;
                renderList [i].sortingOrder = sortingOrder + sortingOrderDelta;
                sortingOrderDelta++;
            }
        }

        this.m_cursor.renderer.sortingLayerName = layerName;
        this.m_cursor.renderer.sortingOrder = sortingOrder + sortingOrderDelta;
        sortingOrderDelta++;

        m_stateIndicator.SetOrder(layerName, sortingOrder + sortingOrderDelta);
        sortingOrderDelta++;

        m_resourceIndicator.renderer.sortingLayerName = layerName;
        m_resourceIndicator.renderer.sortingOrder = sortingOrder + sortingOrderDelta;
        sortingOrderDelta++;

        this.m_newIndicator.sortingLayerName = layerName;
        this.m_newIndicator.sortingOrder = sortingOrder + sortingOrderDelta;

        this.m_operationObjectShadow.SetOrder(layerName, -1);
    }

    /// <summary>
    /// Puts slot 0 at the centre and spreads the rest on an arc of radius m_operationDist, starting
    /// at half the total span and stepping by -m_operationSplitAngle. For example, 4 buttons at 30
    /// degrees give 3 sectors and begin at 30, so buttons sit at 30, 0 and -30 degrees from
    /// transform.up. With 2 buttons the single ring button points straight up, and with 1 the loop
    /// is skipped.
    /// </summary>
    void UpdateSubobjectsPosition(int objectCount)
    {
        AssertUtil.Assert(objectCount > 0);
        AssertUtil.Assert(this.m_subobjects[0].GetComponent<TouchableObject>().Type == TouchableObjectType.Information);

        m_subobjects[0].transform.position = m_operationPosition;

        float dist = m_operationDist;
        Vector3 offsetVec = dist * transform.up;
        int splitSectorCount = objectCount - 1;
        float centerAngleOffset = m_operationSplitAngle * (splitSectorCount - 1);
        float beginAngleOffset = centerAngleOffset * 0.5f;
        Quaternion beginRotation = Quaternion.AngleAxis(beginAngleOffset, transform.forward);
        Vector3 beginVec = beginRotation * offsetVec;
        for (int i = 1; i <= splitSectorCount; i++)
        {
            Quaternion rotation = Quaternion.AngleAxis(-m_operationSplitAngle * (i - 1), transform.forward);
            Vector3 afterRotationVec = rotation * beginVec;
            Vector3 targetPosition = afterRotationVec + this.m_operationPosition;
            // Ring buttons are shifted 1 unit toward negative z relative to the centre point.
            targetPosition.z -= 1f;
            m_subobjects[i].transform.position = targetPosition;
        }
    }

    /// <summary>
    /// Runs as a coroutine so the shake and one-second lockout don't block the tap callback.
    /// </summary>
    void OnSubobjectTap(TouchableObject touchableObject)
    {
        StartCoroutine(SubobjectTapCoroutine(touchableObject));
    }


    IEnumerator SubobjectTapCoroutine(TouchableObject touchableObject)
    {
        // Disabled first, so repeat taps are ignored while the shake plays.
        touchableObject.Touchable = false;

        SoundManager.Singleton.PlaySound(OperationObjectSoundConfig.Singleton.GetDefaultSoundName());

        switch (touchableObject.Type)
        {
            case TouchableObjectType.Information:
                if (OnInformation != null)
                {
                    OnInformation(this);
                }
                break;
            case TouchableObjectType.Build:
                if (OnBuild != null)
                {
                    OnBuild(this);
                }
                break;
            case TouchableObjectType.Prospect:
                if (OnProspect != null)
                {
                    OnProspect(this);
                }
                break;
            case TouchableObjectType.Log:
                if (OnLog != null)
                {
                    OnLog(this);
                }
                break;
            case TouchableObjectType.Destroy:
                if (OnDestroy != null)
                {
                    OnDestroy(this);
                }
                break;
            case TouchableObjectType.Plant:
                if (OnPlant != null)
                {
                    OnPlant(this);
                }
                break;
            case TouchableObjectType.Cleanup:
                if (OnCleanup != null)
                {
                    OnCleanup(this);
                }
                break;
            case TouchableObjectType.Cancel:
                if (OnCancel != null)
                {
                    OnCancel(this);
                }
                break;
        }

        float duration = 1.0f;
        float scaleFactor = 1.2f;
        Vector3 shakeScale = new Vector3(scaleFactor, scaleFactor, 1.0f);
        // Shakes localScale toward (1.2, 1.2, 1) for the same duration the coroutine waits below.
        HOTween.Shake(touchableObject.transform, duration, new TweenParms().Prop("localScale", shakeScale), 0.1f, duration * 0.5f);

        yield return new WaitForSeconds(duration);

        // Touch returns only if the object is still Enabled after the wait.
        if (Enabled)
        {
            touchableObject.Touchable = true;
        }
    }

    void OnSelectMainObject(TouchableObject touchableObject)
    {
        StartCoroutine(SelectMainObjectCoroutine());
    }

    void OnUnselectMainObject(TouchableObject touchableObject)
    {
        StartCoroutine(UnselectMainObjectCoroutine());
    }

    /// <summary>
    /// The main object and every enabled button are locked first. Next the cursor, if visible,
    /// flies to the centre and fades out over 0.4 s. Then the Information button grows from zero
    /// scale, and after it the ring buttons scale up and slide out from the centre. Touch returns
    /// only if Enabled, and OnSelectedEnd fires either way.
    /// </summary>
    IEnumerator SelectMainObjectCoroutine()
    {
        m_mainObject.Touchable = false;

        // Play Sound
        if (this.Data.BuildType != OperationObjectBuildType.None)
        {
            SoundManager.Singleton.PlaySound(OperationObjectSoundConfig.Singleton.GetSoundName(this.Data.BuildType));
        }
        else
        {
            SoundManager.Singleton.PlaySound(OperationObjectSoundConfig.Singleton.GetSoundName(this.Data.BaseType));
        }

        if (OnSelectedBegin != null)
        {
            OnSelectedBegin(this);
        }

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                m_subobjects[i].Touchable = false;
            }
        }

        if (m_cursor.gameObject.activeSelf)
        {
            float moveCursorDuration = 0.4f;
            SpriteRenderer cursorRender = this.m_cursor.renderer as SpriteRenderer;
            Color cursorColor = cursorRender.color;
            cursorColor.a = 0;
            // Tweens world position to the ring centre, while the unselect coroutine returns it by
            // local position to the value saved in Start.
            HOTween.To(m_cursor.transform, moveCursorDuration, new TweenParms().Prop("position", m_operationPosition));
            HOTween.To(m_cursor.renderer, moveCursorDuration, new TweenParms().Prop("color", cursorColor));

            yield return new WaitForSeconds(moveCursorDuration);
        }

        bool endFlag = false;
        float infoOpDisplayTime = 0.4f;
        // Requires SetOperations to have been called with at least one operation.
        AssertUtil.Assert(m_subobjects[0].Enabled);
        m_subobjects[0].gameObject.SetActive(true);
        HOTween.From(m_subobjects[0].transform,
                     infoOpDisplayTime,
                     new TweenParms().Prop("localScale",
                                           Vector3.zero).Ease(
            EaseType.EaseOutElastic).OnComplete(() =>
                                             {
            endFlag = true;
        }));

        // Polls once per frame until the OnComplete callback of the Information button's tween
        // sets the flag.
        while (!endFlag)
        {
            yield return null;
        }

        // The shared flag is set by whichever ring tween finishes first. If no ring button is
        // enabled, there is nothing to wait for.
        endFlag = true;
        float otherOpsDisplayTime = 0.5f;
        for (int i = 1; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                endFlag = false;
                m_subobjects[i].gameObject.SetActive(true);
                // Scale and position tweens run together so each button grows while moving
                // outward. Only the position tween sets the shared flag.
                HOTween.From(m_subobjects[i].transform,
                             otherOpsDisplayTime,
                             new TweenParms().Prop("localScale",
                                                   Vector3.zero).Ease(
                    EaseType.EaseOutElastic));
                HOTween.From(m_subobjects[i].transform,
                             otherOpsDisplayTime,
                             new TweenParms().Prop("position",
                                                   m_operationPosition).OnComplete(() =>
                                                                                   {
                    endFlag = true;
                }));
            }
        }

        while (!endFlag)
        {
            yield return null;
        }

        endFlag = false;

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            // Buttons stay locked if Enabled was turned off during the animation.
            if (Enabled && m_subobjects[i].Enabled)
            {
                m_subobjects[i].Touchable = true;
            }
        }

        if (Enabled)
        {
            m_mainObject.Touchable = true;
        }
        if (OnSelectedEnd != null)
        {
            OnSelectedEnd(this);
        }    
    }

    /// <summary>
    /// Fades every enabled button to alpha 0 over 0.5 s, waiting for the first tween to finish. It
    /// then deactivates them and restores alpha 1 so the next open starts opaque, and finally
    /// brings the cursor back and fades it in if it is visible.
    /// </summary>
    IEnumerator UnselectMainObjectCoroutine()
    {
        m_mainObject.Touchable = false;

        if (OnUnselectedBegin != null)
        {
            OnUnselectedBegin(this);
        }

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                m_subobjects[i].Touchable = false;
            }
        }

        bool endFlag = false;
        float duration = 0.5f;
        for (int i = 0; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                SpriteRenderer spriteRender = m_subobjects[i].gameObject.GetComponent<SpriteRenderer>();
                Color color = spriteRender.color;
                Color toColor = color;
                toColor.a = 0;
                HOTween.To(spriteRender, duration, new TweenParms().Prop("color", toColor).Ease(EaseType.EaseOutExpo).OnComplete(() =>
                                                                                                                                {
                    endFlag = true;
                }));
            }
        }

        while (!endFlag)
        {
            yield return null;
        }

        endFlag = false;

        for (int i = 0; i < m_subobjects.Length; i++)
        {
            if (m_subobjects[i].Enabled)
            {
                m_subobjects[i].gameObject.SetActive(false);
                SpriteRenderer spriteRender = m_subobjects[i].gameObject.GetComponent<SpriteRenderer>();
                Color color = spriteRender.color;
                // Alpha is reset after deactivation, so the buttons are invisible anyway and the
                // next SetActive(true) shows them at full opacity.
                Color oriColor = color;
                oriColor.a = 1;
                spriteRender.color = oriColor;
            }
        }

        if (m_cursor.gameObject.activeSelf)
        {
            float moveCursorDuration = 0.4f;
            // Returns to the local position captured in Start, undoing the world-space move made
            // on selection.
            HOTween.To(m_cursor.transform, moveCursorDuration, new TweenParms().Prop("localPosition", m_cursorPosition));
            SpriteRenderer cursorRender = this.m_cursor.renderer as SpriteRenderer;
            Color cursorColor = cursorRender.color;
            cursorColor.a = 1;
            HOTween.To(m_cursor.renderer, moveCursorDuration, new TweenParms().Prop("color", cursorColor));
            yield return new WaitForSeconds(moveCursorDuration);
        }

        // As on selection, OnUnselectedEnd fires even when touch stays locked.
        if (Enabled)
        {
            m_mainObject.Touchable = true;
        }
        if (OnUnselectedEnd != null)
        {
            OnUnselectedEnd(this);
        }    
    }
}
