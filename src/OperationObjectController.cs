/*
 * Runs the actions on map tiles (OperationObject) and their turn-by-turn progress. It subscribes
 * to each registered tile's touch events, chooses the actions a selected tile offers, and runs
 * each action as a coroutine. That coroutine turns input off, shows a dialog, waits frame by frame
 * for the answer, charges money and puts the tile into a timed state. On each next-turn event it
 * first applies every tile's power, tourism, pollution, money, coal and gas effects, then advances
 * every tile's timed state. Tile state is read from Data, changed in a local and assigned back.
 */
using System.Collections.Generic;
using System.Collections;
using System;

using UnityEngine;

/// <summary>
/// Awake asserts that only one instance exists and publishes it as Singleton. As ISaveable it
/// writes and restores the data of every registered tile.
/// </summary>
internal class OperationObjectController : MonoBehaviour, ISaveable
{
    #region FIELD
    /// <summary>
    /// Wood taken from a tile on each turn it is Logging. A tile with this much wood or less is
    /// cleared in one last turn instead.
    /// </summary>
    [SerializeField]
    private int m_logCostWood = 20;
    /// <summary>
    /// Money earned for each full batch of m_logCostWood wood. A final partial batch pays in
    /// proportion: with the defaults, 12 wood left pays 12 / 20 × 20 = 12.
    /// </summary>
    [SerializeField]
    private float m_logEarnMoney = 20.0f;
    /// <summary>
    /// Turns a prospect takes. With 2, the first next turn lowers the count to 1 and the second
    /// lowers it to 0, which marks the tile as prospected.
    /// </summary>
    [SerializeField]
    private int m_prospectRoundCount = 2;
    /// <summary>
    /// Pollution change per unit of wood on a bush or forest tile. It is applied with a minus sign
    /// each turn and also in the information panel.
    /// </summary>
    [SerializeField]
    private float m_woodToPollutionFactor = 0.01f;
    /// <summary>
    /// Money charged when a prospect is confirmed; the prospect dialog also shows it as the price.
    /// </summary>
    [SerializeField]
    private int m_prospectCost = 10;
    /// <summary>
    /// Money charged when planting is confirmed on a bare plain; the plant dialog also shows it as
    /// the price.
    /// </summary>
    [SerializeField]
    private int m_plantCost = 100;
    /// <summary>
    /// Wood added to a bush tile on each idle turn while the tile is below m_woodGrowthThreshold.
    /// </summary>
    [SerializeField]
    private int m_bushWoodGrowth = 1;
    /// <summary>
    /// Wood added to a forest tile on each idle turn while the tile is below m_woodGrowthThreshold.
    /// </summary>
    [SerializeField]
    private int m_forestWoodGrowth = 10;
    /// <summary>
    /// Growth stops once wood reaches this value. The check comes before the addition, so a forest
    /// at 995 grows to 1005 and then stops growing.
    /// </summary>
    [SerializeField]
    private int m_woodGrowthThreshold = 1000;
    /// <summary>
    /// Range for the starting wood of a new forest. A float is drawn between x and y and truncated
    /// toward zero, so a draw of 150.7 becomes 150.
    /// </summary>
    [SerializeField]
    private Vector2 m_forestInitCountRange;
    #endregion

    #region TEXT
    /// <summary>
    /// Info texts for the confirm dialogs, one for each action, assigned in the inspector.
    /// </summary>
    [SerializeField]
    private string m_logInfo;
    [SerializeField]
    private string m_prospectInfo;
    [SerializeField]
    private string m_plantInfo;
    [SerializeField]
    private string m_destroyInfo;
    [SerializeField]
    private string m_cancelInfo;
    [SerializeField]
    private string m_cleanupInfo;
    /// <summary>
    /// Message shown by every coroutine whose TryCostMoney call fails, after the tile's action
    /// buttons are shown again.
    /// </summary>
    [SerializeField]
    private string m_moneyLackInfo;

    /// <summary>
    /// Titles shown on the confirm dialog of the matching action.
    /// </summary>
    [SerializeField]
    private string m_prospectName;
    [SerializeField]
    private string m_logName;
    [SerializeField]
    private string m_plantName;
    [SerializeField]
    private string m_destroyName;
    [SerializeField]
    private string m_cleanupName;
    [SerializeField]
    private string m_cancelName;
    #endregion

    #region UI
    /// <summary>
    /// Panel for the Information action, filled by the SetOperationObjectInformationUI methods
    /// before it is enabled.
    /// </summary>
    [SerializeField]
    private OperationObjectInformationUI m_informationUI;
    /// <summary>
    /// Lists the candidate build types with their costs and reports the player's pick or a cancel.
    /// </summary>
    [SerializeField]
    private OperationObjectBuildUI m_buildUI;
    /// <summary>
    /// Shows the money-lack message. The result of ShowMessage is yielded, so the calling coroutine
    /// waits for it to finish.
    /// </summary>
    [SerializeField]
    private GameMessageUI m_messageUI;
    /// <summary>
    /// One yes/no dialog shared by the prospect, log, plant, destroy, cleanup and cancel
    /// coroutines. Each one sets its type, mode, sprite, name and info, attaches its callbacks
    /// before showing it, and removes them after it closes.
    /// </summary>
    [SerializeField]
    private OperationObjectConfirmUI m_confirmUI;
    #endregion

    #region STATIC
    /// <summary>
    /// Set once in Awake; other objects reach the controller through it.
    /// </summary>
    public static OperationObjectController Singleton { get; private set; }
    #endregion

    #region VARIABLE
    /// <summary>
    /// A zero-round build raises BuildBegin and BuildEnd together in the build coroutine. A timed
    /// build raises BuildBegin when ordered and BuildEnd from UpdateOperationObject when its
    /// countdown ends.
    /// </summary>
    public event Action<OperationObject> OnOperationObjectBuildBegin;
    public event Action<OperationObject> OnOperationObjectBuildEnd;
    /// <summary>
    /// Planting follows the same pattern as building: both events at once when the forest needs no
    /// rounds, otherwise End when the Planting countdown ends.
    /// </summary>
    public event Action<OperationObject> OnOperationObjectPlantBegin;
    public event Action<OperationObject> OnOperationObjectPlantEnd;
    /// <summary>
    /// Cleanup raises Begin when the fee is paid and End when the Cleaning countdown reaches zero.
    /// </summary>
    public event Action<OperationObject> OnOperationObjectCleanupBegin;
    public event Action<OperationObject> OnOperationObjectCleanupEnd;
    /// <summary>
    /// Destroy takes no turns, so the destroy coroutine raises Begin and End back to back.
    /// </summary>
    public event Action<OperationObject> OnOperationObjectDestroyBegin;
    public event Action<OperationObject> OnOperationObjectDestroyEnd;

    /// <summary>
    /// Registered tiles in the order they were registered. A tile's index is also its save section
    /// number, so OnSave and OnLoad depend on that order.
    /// </summary>
    private readonly List<OperationObject> m_operationObjects = new List<OperationObject>();
    /// <summary>
    /// Returns the list itself, not a copy, so a caller's changes act on the controller's tiles.
    /// AddOperationObject and RemoveOperationObject also keep the event subscriptions in step.
    /// </summary>
    public List<OperationObject> OperationObjects
    {
        get { return m_operationObjects; }
    }
    #endregion

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    private void Awake()
    {
        // Fails if a second instance would overwrite the first.
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        // The coroutines below use all four panels, which are assigned in the inspector.
        AssertUtil.Assert(m_informationUI != null);
        AssertUtil.Assert(m_buildUI != null);
        AssertUtil.Assert(m_messageUI != null);
        AssertUtil.Assert(m_confirmUI != null);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Unity runs every Awake in a scene before any Start, so a Game.Singleton assigned in an
        // Awake is already set here. OnNextTurn then runs the per-turn update of all tiles.
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurn;
    }

    #region CONTROL
    /// <summary>
    /// Adds the operation object.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    public void AddOperationObject(OperationObject operationObject)
    {
        // Adding a tile twice lists it twice and subscribes every handler twice, so its per-turn
        // effects would apply twice.
        m_operationObjects.Add(operationObject);

        // Selection begin is where the tile's action buttons are chosen. The other three selection
        // handlers are empty.
        operationObject.OnSelectedBegin += OnOperationObjectSelectedBegin;
        operationObject.OnSelectedEnd += OnOperationObjectSelectedEnd;
        operationObject.OnUnselectedBegin += OnOperationObjectUnselectedBegin;
        operationObject.OnUnselectedEnd += OnOperationObjectUnselectedEnd;

        // Each action handler only starts the matching coroutine, which does the work across
        // frames.
        operationObject.OnInformation += OnOperationObjectInformation;

        operationObject.OnBuild += OnOperationObjectBuild;
        operationObject.OnProspect += OnOperationObjectProspect;
        operationObject.OnLog += OnOperationObjectLog;
        operationObject.OnDestroy += OnOperationObjectDestroy;
        operationObject.OnPlant += OnOperationObjectPlant;
        operationObject.OnCleanup += OnOperationObjectCleanup;
        operationObject.OnCancel += OnOperationObjectCancel;
    }

    /// <summary>
    /// Removes the operation object.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    public void RemoveOperationObject(OperationObject operationObject)
    {
        // Removes the same handlers that AddOperationObject added. Removing the tile shifts every
        // later tile down one index, which changes their save section numbers.
        operationObject.OnSelectedBegin -= OnOperationObjectSelectedBegin;
        operationObject.OnSelectedEnd -= OnOperationObjectSelectedEnd;
        operationObject.OnUnselectedBegin -= OnOperationObjectUnselectedBegin;
        operationObject.OnUnselectedEnd -= OnOperationObjectUnselectedEnd;

        operationObject.OnInformation -= OnOperationObjectInformation;

        operationObject.OnBuild -= OnOperationObjectBuild;
        operationObject.OnProspect -= OnOperationObjectProspect;
        operationObject.OnLog -= OnOperationObjectLog;
        operationObject.OnDestroy -= OnOperationObjectDestroy;
        operationObject.OnPlant -= OnOperationObjectPlant;
        operationObject.OnCleanup -= OnOperationObjectCleanup;
        operationObject.OnCancel -= OnOperationObjectCancel;

        m_operationObjects.Remove(operationObject);
    }

    /// <summary>
    /// Updates the left round count.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    /// <param name="factor">Factor.</param>
    public void UpdateLeftRoundCount(OperationObject operationObject, float factor)
    {
        // Scales the remaining build rounds of a tile under construction by factor. A tile in any
        // other state is left unchanged.
        OperationObjectData data = operationObject.Data;
        if (data.State == OperationObjectState.Building)
        {
            // A Building tile is expected to have rounds left, so the product starts from a
            // positive count.
            AssertUtil.Assert(data.LeftRoundCount > 0);

            // The cast truncates toward zero: 5 rounds × 0.5 = 2.5 becomes 2, and 1 round × 0.5
            // becomes 0. A factor above 1 makes the build longer.
            data.LeftRoundCount = (int)(data.LeftRoundCount * factor);
            operationObject.Data = data;

            // When no rounds remain, the build completes now instead of on the next turn.
            // UpdateOperationObject decrements the count, finds it not above zero, clamps it to 0
            // and installs the target type.
            if (data.LeftRoundCount <= 0)
            {
                UpdateOperationObject(operationObject);
            }
        }
    }

    /// <summary>
    /// Dos the auto prospect.
    /// </summary>
    /// <returns><c>true</c>, if uto prospect was done, <c>false</c> otherwise.</returns>
    public bool DoAutoProspect()
    {
        // Scans the tiles in list order and marks only the first eligible one as prospected, at
        // once and at no cost. Returns false when no tile qualifies.
        for (int i = 0; i < m_operationObjects.Count; ++i)
        {
            OperationObjectData data = m_operationObjects[i].Data;
            if (data.State == OperationObjectState.None)
            {
                // An eligible tile is idle, not yet prospected and holds a resource. Such a tile
                // is asserted to still have a reserve.
                if (!data.HasProspected && data.ResourceType != OperationObjectResourceType.None)
                {
                    AssertUtil.Assert(data.LeftResourceCount > 0);

                    // Only bare, bush or forest tiles qualify; tiles with any other building stay
                    // unprospected.
                    if (data.BuildType == OperationObjectBuildType.None ||
                        data.BuildType == OperationObjectBuildType.Forest ||
                        data.BuildType == OperationObjectBuildType.Bush)
                    {
                        data.HasProspected = true;
                        m_operationObjects[i].Data = data;

                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the operation object next build types.
    /// </summary>
    /// <returns>The operation object next build types.</returns>
    /// <param name="operationObject">Operation object.</param>
    private List<OperationObjectBuildType> GetOperationObjectNextBuildTypes(OperationObject operationObject)
    {
        // The next-build table is looked up by the building on the tile if there is one, otherwise
        // by the terrain. A null table yields an empty list.
        OperationObjectBaseType baseType = operationObject.Data.BaseType;
        OperationObjectBuildType buildType = operationObject.Data.BuildType;

        OperationObjectBuildType[] buildTypes =
            OperationObjectBuildData.Singleton.GetNextBuildTypes(baseType);
        if (buildType != OperationObjectBuildType.None)
        {
            buildTypes =
                OperationObjectBuildData.Singleton.GetNextBuildTypes(buildType);
        }

        List<OperationObjectBuildType> availableBuildTypes = new List<OperationObjectBuildType>();

        if (buildTypes != null) {
            for (int i = 0; i < buildTypes.Length; ++i)
            {
                // Bush and forest are never offered here; forest comes from the Plant action
                // instead.
                if (buildTypes[i] == OperationObjectBuildType.Bush ||
                    buildTypes[i] == OperationObjectBuildType.Forest)
                    continue;
                
                OperationObjectTypeBuildData data =
                    OperationObjectTypeData.Singleton.GetTypeBuildData(buildTypes[i]);
                // Types switched off in the type data are skipped.
                if (!data.Available)
                    continue;

                bool canAdd = true;

                // A type that needs coal or gas is offered only on a tile that has been
                // prospected, holds that resource and still has some left. For example, a coal
                // type is dropped on a tile whose LeftResourceCount is 0.
                if (data.NeedCoal)
                {
                    if (operationObject.Data.HasProspected &&
                        operationObject.Data.ResourceType == OperationObjectResourceType.Coal &&
                        operationObject.Data.LeftResourceCount > 0)
                    {
                        canAdd = true;
                    }
                    else
                    {
                        canAdd = false;
                    }
                }
                
                if (data.NeedGas)
                {
                    if (operationObject.Data.HasProspected &&
                        operationObject.Data.ResourceType == OperationObjectResourceType.Gas &&
                        operationObject.Data.LeftResourceCount > 0)
                    {
                        canAdd = true;
                    }
                    else
                    {
                        canAdd = false;
                    }
                }

                // A MaxNum above zero caps how many tiles may hold or be building this type. The
                // count comes from Game.CurrentLimitBuildingTypes, which gains a tile as soon as a
                // build is paid for, so pending builds count too. A MaxNum of 0 or less means no
                // cap.
                if (canAdd && data.MaxNum > 0)
                {
                    if (GetCurrentBuildNum(buildTypes[i]) < data.MaxNum)
                    {
                        canAdd = true;
                    }
                    else
                    {
                        canAdd = false;
                    }
                }
                
                if (canAdd)
                {
                    availableBuildTypes.Add(buildTypes[i]);
                }
            }
        }

        return availableBuildTypes;
    }

    /// <summary>
    /// Gets the operation object next build info.
    /// </summary>
    /// <returns>The operation object next build info.</returns>
    /// <param name="operationObject">Operation object.</param>
    /// <param name="buildTypes">Build types.</param>
    private List<OperationObjectBuildInfo> GetOperationObjectNextBuildInfos(OperationObject operationObject,
        List<OperationObjectBuildType> buildTypes)
    {
        // Builds one card per candidate type for the build panel, with name, texts, net effects
        // and cost. Only non-zero effects get a row; the round-cost row is always added.
        List<OperationObjectBuildInfo> infos = new List<OperationObjectBuildInfo>();

        for (int i = 0; i < buildTypes.Count; ++i)
        {
            OperationObjectBuildInfo info = new OperationObjectBuildInfo();
            info.Type = buildTypes[i];
            // The sprite is looked up by the enum name.
            info.Sprite = info.Type.ToString();
            info.Name = OperationObjectTextData.Singleton.GetNameText(info.Type);
            info.Desc = OperationObjectTextData.Singleton.GetDescText(info.Type);

            List<OperationObjectDataUIInfo> operationObjectDatas = new List<OperationObjectDataUIInfo>();
            OperationObjectTypeInfluenceData influenceData =
                OperationObjectTypeData.Singleton.GetTypeInfluenceData(info.Type);

            // Net money per turn: earning 30 and costing 10 shows 20.
            float money = influenceData.MoneyEarn - influenceData.MoneyCost;
            if (!MathUtil.Equal(money, 0.0f))
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.MoneyEarn, money));
            }

            // The power row shows the midpoint of the range the building's power will be drawn
            // from, so a range of 4 to 8 shows 6.
            float power = (influenceData.PowerInfluenceRange.x + influenceData.PowerInfluenceRange.y) * 0.5f;
            if (!MathUtil.Equal(power, 0.0f))
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.PowerInfluence, power));
            }

            if (!MathUtil.Equal(influenceData.TourismInfluence, 0.0f))
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.TourismInfluence, influenceData.TourismInfluence));
            }

            if (!MathUtil.Equal(influenceData.PollutionInfluence, 0.0f))
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.PollutionInfluence, influenceData.PollutionInfluence));
            }

            // Coal and gas are compared directly with 0, while the float rows above use
            // MathUtil.Equal.
            if (influenceData.CoalInfluence != 0)
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.CoalInfluence, influenceData.CoalInfluence));
            }

            if (influenceData.GasInfluence != 0)
            {
                operationObjectDatas.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.GasInfluence, influenceData.GasInfluence));
            }

            info.Info = OperationObjectTextData.Singleton.GetBuildText(info.Type);

            OperationObjectTypeBuildData buildData =
                OperationObjectTypeData.Singleton.GetTypeBuildData(info.Type);

            // Cost overrides depend on what the tile changes from: its building if it has one,
            // else its terrain. The same target can therefore cost differently on different tiles.
            OperationObjectBuildOverrideCostData overrideCostData =
                OperationObjectBuildData.Singleton.GetBuildOverrideCostData(operationObject.Data.BaseType, info.Type);

            if (operationObject.Data.BuildType != OperationObjectBuildType.None)
            {
                overrideCostData =
                    OperationObjectBuildData.Singleton.GetBuildOverrideCostData(operationObject.Data.BuildType, info.Type);
            }

            // A negative override means there is none, so the type's default cost is used. An
            // override of 0 is a real value and makes that cost 0.
            info.MoneyCost = overrideCostData.OverrideBuildMoneyCost >= 0 ? overrideCostData.OverrideBuildMoneyCost : buildData.MoneyCost;
            info.RoundCost = overrideCostData.OverrideBuildRoundCost >= 0 ? overrideCostData.OverrideBuildRoundCost : buildData.RoundCost;

            // The rounds row is added even for an instant build, where it shows 0.
            operationObjectDatas.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.RoundLeft, info.RoundCost));

            info.Data = operationObjectDatas.ToArray();

            infos.Add(info);
        }

        return infos;
    }

    /// <summary>
    /// Raises the operation object selected begin event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectSelectedBegin(OperationObject operationObject)
    {
        // Chooses a selected tile's action buttons from its terrain, building, state and prospect
        // status. Information is always first.
        OperationObjectData data = operationObject.Data;

        List<TouchableObjectType> operations = new List<TouchableObjectType>();
        operations.Add(TouchableObjectType.Information);

        OperationObjectBaseType baseType = data.BaseType;
        OperationObjectBuildType buildType = data.BuildType;

        List<OperationObjectBuildType> buildTypes = GetOperationObjectNextBuildTypes(operationObject);
        // Build needs at least one candidate and an idle tile; a busy tile offers no new timed
        // action.
        if (buildTypes.Count > 0 && data.State == OperationObjectState.None)
        {
            operations.Add(TouchableObjectType.Build);
        }

        // Prospecting is offered only while Game.DidProspected is false. The prospect coroutine
        // sets it when a prospect is paid for.
        if (!Game.Singleton.DidProspected)
        {
            // Plains and hills can be prospected when bare or when covered by bush or forest.
            if (baseType == OperationObjectBaseType.Plain || baseType == OperationObjectBaseType.Hill)
            {
                if (!data.HasProspected)
                {
                    if (buildType == OperationObjectBuildType.None ||
                        buildType == OperationObjectBuildType.Bush ||
                        buildType == OperationObjectBuildType.Forest)
                    {
                        if (data.State == OperationObjectState.None)
                        {
                            operations.Add(TouchableObjectType.Prospect);
                        }
                    }
                }
            }

            // Sea tiles can be prospected only while bare.
            if (baseType == OperationObjectBaseType.Sea)
            {
                if (!data.HasProspected)
                {
                    if (buildType == OperationObjectBuildType.None)
                    {
                        if (data.State == OperationObjectState.None)
                        {
                            operations.Add(TouchableObjectType.Prospect);
                        }
                    }
                }
            }
        }

        // Logging is offered on idle bush or forest tiles. These are asserted to hold wood,
        // because logging the last of it turns the tile bare.
        if (buildType == OperationObjectBuildType.Bush ||
            buildType == OperationObjectBuildType.Forest)
        {
            if (data.State == OperationObjectState.None)
            {
                AssertUtil.Assert(data.LeftWoodCount > 0);

                operations.Add(TouchableObjectType.Log);
            }
        }

        // Planting is offered only on a bare, idle plain.
        if (baseType == OperationObjectBaseType.Plain &&
            buildType == OperationObjectBuildType.None)
        {
            if (data.State == OperationObjectState.None)
            {
                operations.Add(TouchableObjectType.Plant);
            }
        }

        // Any running timed action can be cancelled, whatever its kind.
        if (data.State != OperationObjectState.None)
        {
            operations.Add(TouchableObjectType.Cancel);
        }

        // Destroy is offered for any idle building except bush and forest, which are removed by
        // logging instead.
        if (buildType != OperationObjectBuildType.None &&
            buildType != OperationObjectBuildType.Bush &&
            buildType != OperationObjectBuildType.Forest)
        {
            if (data.State == OperationObjectState.None)
            {
                operations.Add(TouchableObjectType.Destroy);
            }
        }

        // A tile with remains left by a destroy offers only Information and Cleanup until the
        // cleanup finishes. This replaces every button added above.
        if (data.ShouldCleanup && data.State == OperationObjectState.None)
        {
            operations.Clear();
            operations.Add(TouchableObjectType.Information);
            operations.Add(TouchableObjectType.Cleanup);
        }

        operationObject.SetOperations(operations.ToArray());
    }

    /// <summary>
    /// Raises the operation object selected end event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectSelectedEnd(OperationObject operationObject)
    {
    }

    /// <summary>
    /// Raises the operation object unselected begin event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectUnselectedBegin(OperationObject operationObject)
    {
    }

    /// <summary>
    /// Raises the operation object unselected end event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectUnselectedEnd(OperationObject operationObject)
    {
    }

    /// <summary>
    /// Raises the operation object information event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectInformation(OperationObject operationObject)
    {
        // The panel runs as a coroutine, so this handler returns at once and the waiting happens
        // frame by frame.
        StartCoroutine(OperationObjectInformationCoroutine(operationObject));
    }

    /// <summary>
    /// Sets the operation object information UI.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void SetOperationObjectInformationUI(OperationObject operationObject)
    {
        // A built tile shows its building's data plus any construction extras. A bare tile shows
        // its terrain data and any prospected reserve.
        OperationObjectBuildType buildType = operationObject.Data.BuildType;
        if (buildType != OperationObjectBuildType.None)
        {
            SetOperationObjectInformationUIBuildType(operationObject);
        }
        else
        {
            SetOperationObjectInformationUIBaseType(operationObject);
        }
    }

    /// <summary>
    /// Sets the operation object information UIB ase type.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void SetOperationObjectInformationUIBaseType(OperationObject operationObject)
    {
        // For a bare tile, power shows the tile's current drawn value rather than a range. Money,
        // tourism, pollution, coal and gas come from the terrain type.
        OperationObjectBaseType baseType = operationObject.Data.BaseType;

        m_informationUI.Sprite = baseType.ToString();
        m_informationUI.Name = OperationObjectTextData.Singleton.GetNameText(baseType);
        m_informationUI.Info = OperationObjectTextData.Singleton.GetInfoText(baseType);
        m_informationUI.Desc = OperationObjectTextData.Singleton.GetDescText(baseType);

        List<OperationObjectDataUIInfo> uiInfos = new List<OperationObjectDataUIInfo>();
        OperationObjectTypeInfluenceData influenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(baseType);

        float money = influenceData.MoneyEarn - influenceData.MoneyCost;
        if (!MathUtil.Equal(money, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.MoneyEarn, money));
        }

        if (!MathUtil.Equal(operationObject.Data.CurrentPowerInfluence, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.PowerInfluence, operationObject.Data.CurrentPowerInfluence));
        }

        if (!MathUtil.Equal(influenceData.TourismInfluence, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.TourismInfluence, influenceData.TourismInfluence));
        }

        if (!MathUtil.Equal(influenceData.PollutionInfluence, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.PollutionInfluence, influenceData.PollutionInfluence));
        }

        if (influenceData.CoalInfluence != 0)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.CoalInfluence, influenceData.CoalInfluence));
        }

        if (influenceData.GasInfluence != 0)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.GasInfluence, influenceData.GasInfluence));
        }

        // Reserve rows appear only after prospecting, so an unprospected tile reveals no resource.
        if (operationObject.Data.HasProspected)
        {
            if (operationObject.Data.ResourceType == OperationObjectResourceType.Coal)
            {
                uiInfos.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.CoalLeft, operationObject.Data.LeftResourceCount));
            }
            else if (operationObject.Data.ResourceType == OperationObjectResourceType.Gas)
            {
                uiInfos.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.GasLeft, operationObject.Data.LeftResourceCount));
            }
        }

        m_informationUI.Data = uiInfos.ToArray();
    }

    /// <summary>
    /// Sets the operation object information UIB uild type.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void SetOperationObjectInformationUIBuildType(OperationObject operationObject)
    {
        // Fills the same header fields as the terrain version, keyed by the building type. The
        // data rows come from GetOperationObjectDataUIInfoBuildType.
        OperationObjectBuildType buildType = operationObject.Data.BuildType;

        m_informationUI.Sprite = buildType.ToString();
        m_informationUI.Name = OperationObjectTextData.Singleton.GetNameText(buildType);
        m_informationUI.Info = OperationObjectTextData.Singleton.GetInfoText(buildType);
        m_informationUI.Desc = OperationObjectTextData.Singleton.GetDescText(buildType);

        List<OperationObjectDataUIInfo> uiInfos = GetOperationObjectDataUIInfoBuildType(operationObject);

        m_informationUI.Data = uiInfos.ToArray();
    }

    /// <summary>
    /// Gets the operation object data UI info build type.
    /// </summary>
    /// <returns>The operation object data UI info build type.</returns>
    /// <param name="operationObject">Operation object.</param>
    private List<OperationObjectDataUIInfo> GetOperationObjectDataUIInfoBuildType(OperationObject operationObject)
    {
        // Lists a built tile's per-turn effects. During construction, the tourism and pollution
        // rows add the target type's construction influence, which UpdateOperationObject applies
        // each turn while building.
        OperationObjectBuildType buildType = operationObject.Data.BuildType;

        List<OperationObjectDataUIInfo> uiInfos = new List<OperationObjectDataUIInfo>();
        OperationObjectTypeInfluenceData influenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(buildType);

        float money = influenceData.MoneyEarn - influenceData.MoneyCost;
        if (!MathUtil.Equal(money, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.MoneyEarn, money));
        }

        if (!MathUtil.Equal(operationObject.Data.CurrentPowerInfluence, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.PowerInfluence, operationObject.Data.CurrentPowerInfluence));
        }

        // Defaults to a newly constructed object, so the sums below need no null check when the
        // tile is not building.
        OperationObjectBuildingInfluenceData influenceCode = new OperationObjectBuildingInfluenceData();
        if (operationObject.Data.State == OperationObjectState.Building)
        {
            influenceCode = OperationObjectTypeData.Singleton.GetBuildingInfluenceData(
                operationObject.Data.TargetType);
        }

        // Tourism shows the building's own value plus the construction value. The row appears when
        // either one is non-zero.
        if (!MathUtil.Equal(influenceData.TourismInfluence, 0.0f) ||
            !MathUtil.Equal(influenceCode.TourismInfluence, 0.0f))
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.TourismInfluence, influenceData.TourismInfluence + influenceCode.TourismInfluence));
        }

        // For bush and forest tiles, the shown pollution comes from the remaining wood, which
        // cleans the air: for example -500 × 0.01 = -5, not from the type data.
        if (buildType == OperationObjectBuildType.Bush ||
            buildType == OperationObjectBuildType.Forest)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.PollutionInfluence, -operationObject.Data.LeftWoodCount * m_woodToPollutionFactor + influenceCode.PollutionInfluence));
        }
        else
        {
            if (!MathUtil.Equal(influenceData.PollutionInfluence, 0.0f) ||
                !MathUtil.Equal(influenceCode.PollutionInfluence, 0.0f))
            {
                uiInfos.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.PollutionInfluence, influenceData.PollutionInfluence + influenceCode.PollutionInfluence));
            }
        }

        if (influenceData.CoalInfluence != 0)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.CoalInfluence, influenceData.CoalInfluence));
        }

        if (influenceData.GasInfluence != 0)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.GasInfluence, influenceData.GasInfluence));
        }

        // Wood left is shown only for bush and forest.
        if (buildType == OperationObjectBuildType.Bush ||
            buildType == OperationObjectBuildType.Forest)
        {
            uiInfos.Add(
                new OperationObjectDataUIInfo(OperationObjectDataUIType.WoodLeft, operationObject.Data.LeftWoodCount));
        }

        // Reserve rows follow the same prospect rule as for bare tiles, so an unprospected
        // resource under a building stays hidden.
        if (operationObject.Data.HasProspected)
        {
            if (operationObject.Data.ResourceType == OperationObjectResourceType.Coal)
            {
                uiInfos.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.CoalLeft, operationObject.Data.LeftResourceCount));
            }
            else if (operationObject.Data.ResourceType == OperationObjectResourceType.Gas)
            {
                uiInfos.Add(
                    new OperationObjectDataUIInfo(OperationObjectDataUIType.GasLeft, operationObject.Data.LeftResourceCount));
            }
        }

        return uiInfos;
    }
    #endregion

    #region COROUTINE
    /// <summary>
    /// Operations the object information coroutine.
    /// </summary>
    /// <returns>The object information coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectInformationCoroutine(OperationObject operationObject)
    {
        // Turns off touch input and hides the current tile's buttons while the panel is open.
        EnableGameState(false);

        m_informationUI.ResetUI();
        m_informationUI.Mode = OperationObjectBaseInfoUI.InfoMode.Normal;
        m_informationUI.gameObject.SetActive(true);
        // The panel stays disabled while its fields are filled. It is enabled only after the
        // confirm handler is attached, so a confirm cannot arrive before the handler exists.
        m_informationUI.Enabled = false;

        SetOperationObjectInformationUI(operationObject);

        bool infoDisplayEnd = false;
        // The lambda captures infoDisplayEnd; the loop below checks it once per frame.
        Action<OperationObjectInformationUI> confirmCallback =
            (OperationObjectInformationUI obj) =>
            {
                infoDisplayEnd = true;
            };

        m_informationUI.OnConfirm += confirmCallback;
        m_informationUI.Enabled = true;

        while (!infoDisplayEnd)
        {
            yield return null;
        }

        // The handler is removed before the panel is hidden, so the next opening starts with only
        // its own callback attached.
        m_informationUI.OnConfirm -= confirmCallback;
        m_informationUI.gameObject.SetActive(false);

        EnableGameState(true);
    }

    /// <summary>
    /// Raises the operation object build event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectBuild(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectBuildCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object build coroutine.
    /// </summary>
    /// <returns>The object build coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectBuildCoroutine(OperationObject operationObject)
    {
        // Opens the build panel with the candidates and costs worked out again at this moment.
        EnableGameState(false);

        m_buildUI.gameObject.SetActive(true);

        List<OperationObjectBuildType> nextBuildTypes = GetOperationObjectNextBuildTypes(operationObject);
        m_buildUI.BuildInfos = GetOperationObjectNextBuildInfos(operationObject, nextBuildTypes);

        bool displayEnd = false;
        OperationObjectBuildType buildType = OperationObjectBuildType.None;
        // A pick sets buildType. A cancel leaves it None, which the code below treats as no build.
        Action<OperationObjectBuildType> buildCallback =
            (OperationObjectBuildType type) =>
            {
                displayEnd = true;
                buildType = type;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
            };

        m_buildUI.OnBuild += buildCallback;
        m_buildUI.OnBuildCancel += cancelCallback;

        while (!displayEnd)
        {
            yield return null;
        }

        m_buildUI.gameObject.SetActive(false);

        m_buildUI.OnBuild -= buildCallback;
        m_buildUI.OnBuildCancel -= cancelCallback;

        // Self-removing handler. It is declared null first so the lambda can refer to itself.
        // Attached to the tile's OnUnselectedEnd, it turns input back on and then detaches.
        // Successful paths rely on it; failed and cancelled paths turn input back on directly.
        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (buildType != OperationObjectBuildType.None)
        {
            // Applies the same override rules as the build panel, so the charge matches the shown
            // cost.
            OperationObjectTypeBuildData buildData =
                OperationObjectTypeData.Singleton.GetTypeBuildData(buildType);
            
            OperationObjectBuildOverrideCostData overrideCostData =
                OperationObjectBuildData.Singleton.GetBuildOverrideCostData(operationObject.Data.BaseType, buildType);

            if (operationObject.Data.BuildType != OperationObjectBuildType.None)
            {
                overrideCostData =
                    OperationObjectBuildData.Singleton.GetBuildOverrideCostData(operationObject.Data.BuildType, buildType);
            }

            if (overrideCostData.OverrideBuildMoneyCost >= 0f)
            {
                buildData.MoneyCost = overrideCostData.OverrideBuildMoneyCost;
            }

            if (overrideCostData.OverrideBuildRoundCost >= 0)
            {
                buildData.RoundCost = overrideCostData.OverrideBuildRoundCost;
            }

            // When the charge fails, the buttons come back, the message plays and input is
            // restored. The tile's data is not changed.
            if (!Game.Singleton.TryCostMoney(buildData.MoneyCost))
            {
                operationObject.ShowOperations(true);

                yield return m_messageUI.ShowMessage(m_moneyLackInfo, 1.0f);

                EnableGameState(true);

                yield break;
            }
            else
            {
                Game.Singleton.UpdateGameInfo();
            }

            // A capped type is registered when it is ordered, and its list is created on first
            // use. The assert repeats the cap check made when the candidates were listed.
            if (buildData.MaxNum > 0)
            {
                AssertUtil.Assert(GetCurrentBuildNum(buildType) < buildData.MaxNum);

                if (!Game.Singleton.CurrentLimitBuildingTypes.ContainsKey(buildType))
                {
                    Game.Singleton.CurrentLimitBuildingTypes.Add(buildType, new List<OperationObject>());
                }

                Game.Singleton.CurrentLimitBuildingTypes[buildType].Add(operationObject);
            }

            // With zero rounds the build happens now: the building and its power draw are set, the
            // new-building marker is turned on, and both build events fire.
            if (buildData.RoundCost <= 0)
            {
                OperationObjectData data = operationObject.Data;
                data.BuildType = buildType;

                OperationObjectTypeInfluenceData costData =
                    OperationObjectTypeData.Singleton.GetTypeInfluenceData(buildType);

                data.CurrentPowerInfluence =
                    UnityEngine.Random.Range(costData.PowerInfluenceRange.x, costData.PowerInfluenceRange.y);

                data.LeftRoundCount = 0;
                data.State = OperationObjectState.None;

                operationObject.Data = data;
                operationObject.EnableNewIndicator(true);

                operationObject.OnUnselectedEnd += onCoroutineEnd;
                // Input is turned back on by onCoroutineEnd when the tile raises OnUnselectedEnd,
                // not at this point.
                operationObject.Selected = false;

                if (OnOperationObjectBuildBegin != null)
                {
                    OnOperationObjectBuildBegin.Invoke(operationObject);
                }

                if (OnOperationObjectBuildEnd != null)
                {
                    OnOperationObjectBuildEnd.Invoke(operationObject);
                }
            }
            else
            {
                // A timed build keeps the old building until its countdown ends. TargetType holds
                // what is coming and LeftRoundCount the turns left; with RoundCost 3 the build
                // finishes on the third next turn.
                OperationObjectData data = operationObject.Data;
                data.TargetType = buildType;
                data.LeftRoundCount = buildData.RoundCost;
                data.State = OperationObjectState.Building;

                operationObject.Data = data;
                operationObject.OnUnselectedEnd += onCoroutineEnd;
                operationObject.Selected = false;

                if (OnOperationObjectBuildBegin != null)
                {
                    OnOperationObjectBuildBegin.Invoke(operationObject);
                }
            }
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object prospect event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectProspect(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectProspectCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object prospect coroutine.
    /// </summary>
    /// <returns>The object prospect coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectProspectCoroutine(OperationObject operationObject)
    {
        // Only one prospect may be paid for while Game.DidProspected is set, and the Prospect
        // button is hidden once it is.
        AssertUtil.Assert(!Game.Singleton.DidProspected);

        EnableGameState(false);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        // ConfirmMoneyAndCancel shows the price set in Money.
        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Prospect;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmMoneyAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "prospect";
        m_confirmUI.Name = m_prospectName;
        m_confirmUI.Money = m_prospectCost;
        m_confirmUI.Info = m_prospectInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        // Paying sets DidProspected and starts the countdown. HasProspected becomes true only when
        // UpdateOperationObject counts down to zero, and prospecting raises no events.
        if (didConfirm)
        {
            if (Game.Singleton.TryCostMoney(m_prospectCost))
            {
                Game.Singleton.DidProspected = true;
                Game.Singleton.UpdateGameInfo();

                OperationObjectData data = operationObject.Data;
                // With the default of 2, the prospect ends on the second next turn.
                data.LeftRoundCount = m_prospectRoundCount;
                data.State = OperationObjectState.Prospecting;

                operationObject.Data = data;
                operationObject.OnUnselectedEnd += onCoroutineEnd;
                operationObject.Selected = false;
            }
            else
            {
                // Same money-lack path as in the build coroutine: the buttons return, the message
                // plays, and input is restored.
                operationObject.ShowOperations(true);

                yield return m_messageUI.ShowMessage(m_moneyLackInfo, 1.0f);

                EnableGameState(true);

                yield break;
            }
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object log event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectLog(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectLogCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object log coroutine.
    /// </summary>
    /// <returns>The object log coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectLogCoroutine(OperationObject operationObject)
    {
        // Logging is free and has no fixed length. The tile stays in Logging, losing wood each
        // turn, until the wood runs out or the player cancels.
        EnableGameState(false);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Log;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "log";
        m_confirmUI.Name = m_logName;
        m_confirmUI.Info = m_logInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (didConfirm)
        {
            OperationObjectData data = operationObject.Data;
            data.State = OperationObjectState.Logging;
            // The Logging state ignores LeftRoundCount, so it is set to zero.
            data.LeftRoundCount = 0;

            operationObject.Data = data;
            operationObject.OnUnselectedEnd += onCoroutineEnd;
            operationObject.Selected = false;
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object plant event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectPlant(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectPlantCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object plant coroutine.
    /// </summary>
    /// <returns>The object plant coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectPlantCoroutine(OperationObject operationObject)
    {
        // Charges m_plantCost and grows a forest on a bare plain, either at once or after the
        // forest type's RoundCost.
        EnableGameState(false);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Plant;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmMoneyAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "plant";
        m_confirmUI.Name = m_plantName;
        m_confirmUI.Money = m_plantCost;
        m_confirmUI.Info = m_plantInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (didConfirm)
        {
            if (Game.Singleton.TryCostMoney(m_plantCost))
            {
                Game.Singleton.UpdateGameInfo();

                // The timing comes from the forest type's build data; no cost override is looked
                // up for planting.
                OperationObjectTypeBuildData buildData =
                    OperationObjectTypeData.Singleton.GetTypeBuildData(OperationObjectBuildType.Forest);

                if (buildData.RoundCost <= 0)
                {
                    OperationObjectData data = operationObject.Data;
                    data.BuildType = OperationObjectBuildType.Forest;
                    data.LeftRoundCount = 0;
                    // Starting wood is drawn from m_forestInitCountRange and truncated. The same
                    // draw is made when a timed planting finishes.
                    data.LeftWoodCount = (int)UnityEngine.Random.Range(m_forestInitCountRange.x, m_forestInitCountRange.y);
                    data.State = OperationObjectState.None;

                    operationObject.Data = data;
                    operationObject.OnUnselectedEnd += onCoroutineEnd;
                    operationObject.Selected = false;

                    if (OnOperationObjectPlantBegin != null)
                    {
                        OnOperationObjectPlantBegin.Invoke(operationObject);
                    }

                    if (OnOperationObjectPlantEnd != null)
                    {
                        OnOperationObjectPlantEnd.Invoke(operationObject);
                    }
                }
                else
                {
                    OperationObjectData data = operationObject.Data;
                    data.TargetType = OperationObjectBuildType.Forest;
                    // With RoundCost 2, the tile stays in Planting for two turns, then the forest
                    // appears with its starting wood.
                    data.LeftRoundCount = buildData.RoundCost;
                    data.State = OperationObjectState.Planting;

                    operationObject.Data = data;
                    operationObject.OnUnselectedEnd += onCoroutineEnd;
                    operationObject.Selected = false;

                    if (OnOperationObjectPlantBegin != null)
                    {
                        OnOperationObjectPlantBegin.Invoke(operationObject);
                    }
                }
            }
            else
            {
                // Same money-lack path as above; the tile stays a bare plain.
                operationObject.ShowOperations(true);

                yield return m_messageUI.ShowMessage(m_moneyLackInfo, 1.0f);

                EnableGameState(true);

                yield break;
            }
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object destroy event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectDestroy(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectDestroyCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object destroy coroutine.
    /// </summary>
    /// <returns>The object destroy coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectDestroyCoroutine(OperationObject operationObject)
    {
        // Destroying costs nothing and takes effect at once.
        EnableGameState(false);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Destroy;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "destroy";
        m_confirmUI.Name = m_destroyName;
        m_confirmUI.Info = m_destroyInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (didConfirm)
        {
            OperationObjectData data = operationObject.Data;

            // 移除建筑限制
            Dictionary<OperationObjectBuildType, List<OperationObject>> limitBuilds = Game.Singleton.CurrentLimitBuildingTypes;
            // Frees the tile's slot in whichever capped-type list holds it, stopping after the
            // first match. If no list holds the tile, nothing changes. Only a List is changed,
            // never the dictionary, so the foreach stays valid.
            foreach (KeyValuePair<OperationObjectBuildType, List<OperationObject>> kv in limitBuilds)
            {
                List<OperationObject> operationObjects = kv.Value;
                if (operationObjects.Contains(operationObject))
                {
                    operationObjects.Remove(operationObject);
                    break;
                }
            }

            // The destroyed type maps to whatever remains on the tile. Any result other than None
            // flags the tile for cleanup, which limits its actions to Cleanup. Power drops to zero
            // at once.
            data.BuildType = OperationObjectBuildData.Singleton.GetDestroyedBuildType(data.BuildType);
            if (data.BuildType != OperationObjectBuildType.None)
            {
                data.ShouldCleanup = true;
            }

            data.LeftRoundCount = 0;
            data.State = OperationObjectState.None;
            data.CurrentPowerInfluence = 0;

            operationObject.Data = data;
            operationObject.OnUnselectedEnd += onCoroutineEnd;
            operationObject.Selected = false;

            if (OnOperationObjectDestroyBegin != null)
            {
                OnOperationObjectDestroyBegin.Invoke(operationObject);
            }

            if (OnOperationObjectDestroyEnd != null)
            {
                OnOperationObjectDestroyEnd.Invoke(operationObject);
            }
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object cleanup event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectCleanup(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectCleanupCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object cleanup coroutine.
    /// </summary>
    /// <returns>The object cleanup coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectCleanupCoroutine(OperationObject operationObject)
    {
        // The fee and duration come from the build data of the type on the tile, which is the
        // remains left by a destroy. Its MoneyCost is charged and its CleanupCount is the number
        // of turns.
        EnableGameState(false);

        OperationObjectData data = operationObject.Data;
        OperationObjectTypeBuildData buildData =
            OperationObjectTypeData.Singleton.GetTypeBuildData(data.BuildType);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Cleanup;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmMoneyAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "cleanup";
        m_confirmUI.Name = m_cleanupName;
        // The dialog shows the fee truncated to an int, while the charge below uses the full
        // value.
        m_confirmUI.Money = (int)buildData.MoneyCost;
        m_confirmUI.Info = m_cleanupInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (didConfirm)
        {
            if (Game.Singleton.TryCostMoney(buildData.MoneyCost))
            {
                Game.Singleton.UpdateGameInfo();

                // ShouldCleanup stays set until the countdown ends. Meanwhile the tile is not
                // idle, so it offers only Information and Cancel.
                data.LeftRoundCount = buildData.CleanupCount;
                data.State = OperationObjectState.Cleaning;

                operationObject.Data = data;
                operationObject.OnUnselectedEnd += onCoroutineEnd;
                operationObject.Selected = false;

                if (OnOperationObjectCleanupBegin != null)
                {
                    OnOperationObjectCleanupBegin.Invoke(operationObject);
                }
            }
            else
            {
                // Same money-lack path as the other charged actions; the tile keeps its remains
                // and its cleanup flag.
                operationObject.ShowOperations(true);

                yield return m_messageUI.ShowMessage(m_moneyLackInfo, 1.0f);

                EnableGameState(true);

                yield break;
            }
        }
        else
        {
            EnableGameState(true);
        }
    }

    /// <summary>
    /// Raises the operation object cancel event.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void OnOperationObjectCancel(OperationObject operationObject)
    {
        StartCoroutine(OperationObjectCancelCoroutine(operationObject));
    }

    /// <summary>
    /// Operations the object cancel coroutine.
    /// </summary>
    /// <returns>The object cancel coroutine.</returns>
    /// <param name="operationObject">Operation object.</param>
    private IEnumerator OperationObjectCancelCoroutine(OperationObject operationObject)
    {
        // Stops whatever timed action is running and returns the tile to idle. Money already paid
        // is not returned, and after a cancelled prospect Game.DidProspected stays set.
        EnableGameState(false);

        OperationObjectData data = operationObject.Data;
        // Cancel is offered only for a busy tile, so the state read here picks one of the cases
        // below.
        AssertUtil.Assert(data.State != OperationObjectState.None);

        bool displayEnd = false;
        bool didConfirm = false;
        Action confirmCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = true;
            };
        Action cancelCallback =
            () =>
            {
                displayEnd = true;
                didConfirm = false;
            };

        m_confirmUI.OnConfirm += confirmCallback;
        m_confirmUI.OnCancel += cancelCallback;

        m_confirmUI.Type = OperationObjectBaseConfirmUI.IndicatorType.Cancel;
        m_confirmUI.Mode = OperationObjectBaseConfirmUI.ConfirmMode.ConfirmAndCancel;
        m_confirmUI.InfoMode = OperationObjectBaseInfoUI.InfoMode.Simple;
        m_confirmUI.Sprite = "cancel";
        m_confirmUI.Name = m_cancelName;
        m_confirmUI.Info = m_cancelInfo;

        m_confirmUI.gameObject.SetActive(true);

        while (!displayEnd)
        {
            yield return null;
        }

        m_confirmUI.gameObject.SetActive(false);

        m_confirmUI.OnConfirm -= confirmCallback;
        m_confirmUI.OnCancel -= cancelCallback;

        Action<OperationObject> onCoroutineEnd = null;
        onCoroutineEnd =
            (OperationObject operObject) =>
            {
                EnableGameState(true);

                AssertUtil.Assert(onCoroutineEnd != null);
                operObject.OnUnselectedEnd -= onCoroutineEnd;
            };

        if (didConfirm)
        {
            switch (data.State)
            {
                case OperationObjectState.Building:
                    {
                        // 取消建造，移除建筑限制
                        OperationObjectTypeBuildData buildData = OperationObjectTypeData.Singleton.GetTypeBuildData(data.TargetType);
                        // A capped build frees its slot so the type can be ordered again. The key
                        // is asserted to exist because the build coroutine added it when the build
                        // was paid for.
                        if (buildData.MaxNum > 0)
                        {
                            AssertUtil.Assert(Game.Singleton.CurrentLimitBuildingTypes.ContainsKey(data.TargetType));

                            Game.Singleton.CurrentLimitBuildingTypes[data.TargetType].Remove(operationObject);
                        }

                        data.LeftRoundCount = 0;
                        data.State = OperationObjectState.None;
                        data.TargetType = OperationObjectBuildType.None;
                    }
                    break;
                // A stopped prospect leaves HasProspected false; the resource stays hidden.
                case OperationObjectState.Prospecting:
                    {
                        data.LeftRoundCount = 0;
                        data.State = OperationObjectState.None;
                    }
                    break;
                // Stopped logging keeps whatever wood is left, and the forest or bush stays.
                case OperationObjectState.Logging:
                    {
                        data.LeftRoundCount = 0;
                        data.State = OperationObjectState.None;
                    }
                    break;
                // Planting clears TargetType like a build does; the tile stays a bare plain.
                case OperationObjectState.Planting:
                    {
                        data.LeftRoundCount = 0;
                        data.State = OperationObjectState.None;
                        data.TargetType = OperationObjectBuildType.None;
                    }
                    break;
                // Cleaning stops, but ShouldCleanup stays true, so the tile once again offers only
                // Cleanup.
                case OperationObjectState.Cleaning:
                    {
                        data.LeftRoundCount = 0;
                        data.State = OperationObjectState.None;
                    }
                    break;
            }

            operationObject.Data = data;
            operationObject.OnUnselectedEnd += onCoroutineEnd;
            operationObject.Selected = false;
        }
        else
        {
            EnableGameState(true);
        }
    }
    #endregion

    #region UPDATE
    /// <summary>
    /// Raises the next turn event.
    /// </summary>
    private void OnNextTurn()
    {
        // 自然增长
        for (int i = 0; i < m_operationObjects.Count; ++i)
        {
            // First pass: every tile applies its effects based on its state before this turn's
            // progress. A building completed in the second pass therefore starts producing on the
            // next turn.
            OperationObjectTypeInfluenceData influenceData = GetInfluenceData(m_operationObjects[i]);
            OperationObjectData operObjectData = m_operationObjects[i].Data;

            // 清除本回合的电力影响，生成新的电力影响
            Game.Singleton.UpdatePower(operObjectData.CurrentPowerInfluence);
            // The value reported above is the one stored last turn or at build completion. A new
            // draw from the current type's range replaces it, and is written back only if it
            // differs. For example, a range of 4 to 8 may store 6.3 now, which is reported next
            // turn.
            float power =
                UnityEngine.Random.Range(influenceData.PowerInfluenceRange.x, influenceData.PowerInfluenceRange.y);
            if (Mathf.Abs(power - operObjectData.CurrentPowerInfluence) > float.Epsilon)
            {
                operObjectData.CurrentPowerInfluence = power;

                m_operationObjects[i].Data = operObjectData;
            }

            // 更新旅游影响
            Game.Singleton.UpdateTourism(influenceData.TourismInfluence);

            // 更新环境影响
            if (operObjectData.BuildType == OperationObjectBuildType.Bush ||
                operObjectData.BuildType == OperationObjectBuildType.Forest)
            {
                // Bush and forest replace the type's pollution with the wood-based value: 300 wood
                // × 0.01 gives -3.
                AssertUtil.Assert(operObjectData.LeftWoodCount > 0);

                Game.Singleton.UpdatePollution(-operObjectData.LeftWoodCount * m_woodToPollutionFactor);
            }
            else
            {
                Game.Singleton.UpdatePollution(influenceData.PollutionInfluence);
            }

            // 更新金钱
            Game.Singleton.CostMoney(influenceData.MoneyCost);
            // Upkeep and income are applied on every turn as two separate calls, whatever the
            // current balance.
            Game.Singleton.EarnMoney(influenceData.MoneyEarn);

            // 更新煤炭和天然气
            if (influenceData.CoalInfluence > 0)
            {
                // Positive coal influence is mined from the tile's reserve. With 5 left and 3 per
                // turn, the first turn gives 3 and leaves 2, the next gives the last 2 and leaves
                // 0, and later turns give 0. Zero or negative influence goes straight to the game
                // total without touching the reserve.
                if (operObjectData.LeftResourceCount > influenceData.CoalInfluence)
                {
                    operObjectData.LeftResourceCount -= influenceData.CoalInfluence;

                    Game.Singleton.UpdateCoal(influenceData.CoalInfluence);
                }
                else
                {
                    Game.Singleton.UpdateCoal(operObjectData.LeftResourceCount);

                    operObjectData.LeftResourceCount = 0;
                }

                m_operationObjects[i].Data = operObjectData;
            }
            else
            {
                Game.Singleton.UpdateCoal(influenceData.CoalInfluence);
            }

            // Gas follows the same rule and draws on the same LeftResourceCount field as coal.
            if (influenceData.GasInfluence > 0)
            {
                if (operObjectData.LeftResourceCount > influenceData.GasInfluence)
                {
                    operObjectData.LeftResourceCount -= influenceData.GasInfluence;

                    Game.Singleton.UpdateGas(influenceData.GasInfluence);
                }
                else
                {
                    Game.Singleton.UpdateGas(operObjectData.LeftResourceCount);

                    operObjectData.LeftResourceCount = 0;
                }

                m_operationObjects[i].Data = operObjectData;
            }
            else
            {
                Game.Singleton.UpdateGas(influenceData.GasInfluence);
            }
        }

        // 进度增长
        for (int i = 0; i < m_operationObjects.Count; ++i)
        {
            // Second pass: timed states advance only after every tile's effects have been applied.
            UpdateOperationObject(m_operationObjects[i]);
        }
    }

    /// <summary>
    /// Updates the operation object.
    /// </summary>
    /// <param name="operationObject">Operation object.</param>
    private void UpdateOperationObject(OperationObject operationObject)
    {
        // The new-building marker lasts one turn. It is cleared here and turned on again only when
        // a build completes below.
        operationObject.EnableNewIndicator(false);

        OperationObjectData data = operationObject.Data;
        switch (data.State)
        {
            case OperationObjectState.None:
                {
                    // Idle bush and forest grow their wood each turn up to the threshold. Other
                    // idle tiles are not written back.
                    if (data.BuildType == OperationObjectBuildType.Bush)
                    {
                        AssertUtil.Assert(data.LeftWoodCount > 0);

                        if (data.LeftWoodCount < m_woodGrowthThreshold)
                        {
                            data.LeftWoodCount += m_bushWoodGrowth;
                        }

                        operationObject.Data = data;
                    }
                    else if (data.BuildType == OperationObjectBuildType.Forest)
                    {
                        AssertUtil.Assert(data.LeftWoodCount > 0);

                        if (data.LeftWoodCount < m_woodGrowthThreshold)
                        {
                            data.LeftWoodCount += m_forestWoodGrowth;
                        }

                        operationObject.Data = data;
                    }
                }
                break;
            case OperationObjectState.Building:
                {
                    // Each turn removes one round. With 3 rounds the count goes 2, 1, and the
                    // build completes on the third turn.
                    --data.LeftRoundCount;

                    if (data.LeftRoundCount <= 0)
                    {
                        // The clamp also covers counts that UpdateLeftRoundCount pushed below
                        // zero.
                        data.LeftRoundCount = 0;
                        // The target becomes the building, and its power is drawn from the new
                        // type's range, so the next turn reports that value.
                        data.BuildType = data.TargetType;

                        OperationObjectTypeInfluenceData influenceData =
                            OperationObjectTypeData.Singleton.GetTypeInfluenceData(data.BuildType);

                        data.CurrentPowerInfluence =
                            UnityEngine.Random.Range(influenceData.PowerInfluenceRange.x, influenceData.PowerInfluenceRange.y);

                        data.TargetType = OperationObjectBuildType.None;
                        data.State = OperationObjectState.None;

                        operationObject.Data = data;
                        operationObject.EnableNewIndicator(true);

                        if (OnOperationObjectBuildEnd != null)
                        {
                            OnOperationObjectBuildEnd.Invoke(operationObject);
                        }
                    }
                    else
                    {
                        // While building, the target's construction effects on tourism and
                        // pollution apply each turn. A null lookup means the type has none.
                        OperationObjectBuildingInfluenceData influenceData =
                            OperationObjectTypeData.Singleton.GetBuildingInfluenceData(data.TargetType);

                        if (influenceData != null)
                        {
                            Game.Singleton.UpdateTourism(influenceData.TourismInfluence);
                            Game.Singleton.UpdatePollution(influenceData.PollutionInfluence);
                        }

                        operationObject.Data = data;
                    }
                }
                break;
            case OperationObjectState.Prospecting:
                {
                    // Counts the prospect down, and reveals the resource by setting HasProspected
                    // when the count reaches zero.
                    --data.LeftRoundCount;

                    if (data.LeftRoundCount <= 0)
                    {
                        data.LeftRoundCount = 0;
                        data.HasProspected = true;

                        data.State = OperationObjectState.None;
                    }

                    operationObject.Data = data;
                }
                break;
            case OperationObjectState.Logging:
                {
                    // Logging takes m_logCostWood wood per turn while more than that is left. With
                    // 50 wood, the first turn pays 20 and leaves 30, the second pays 20 and leaves
                    // 10, and the last pays 10 / 20 × 20 = 10.
                    if (data.LeftWoodCount > m_logCostWood)
                    {
                        data.LeftWoodCount -= m_logCostWood;

                        Game.Singleton.EarnMoney(m_logEarnMoney);

                        operationObject.Data = data;
                    }
                    else
                    {
                        // 采光了，多少钱额外送
                        Game.Singleton.EarnMoney((float)data.LeftWoodCount / m_logCostWood * m_logEarnMoney);

                        data.LeftWoodCount = 0;
                        // Clearing BuildType ends the wood-based pollution, makes the tile bare
                        // and idle, and lets a plain be planted again.
                        data.BuildType = OperationObjectBuildType.None;

                        data.State = OperationObjectState.None;

                        operationObject.Data = data;
                    }
                }
                break;
            case OperationObjectState.Planting:
                {
                    // Planting counts down like building, but raises no end event until the forest
                    // appears.
                    --data.LeftRoundCount;

                    if (data.LeftRoundCount <= 0)
                    {
                        data.LeftRoundCount = 0;
                        data.BuildType = data.TargetType;
                        data.TargetType = OperationObjectBuildType.None;
                        // Planting only ever targets a forest.
                        AssertUtil.Assert(data.BuildType == OperationObjectBuildType.Forest);

                        // The new forest gets fresh starting wood, drawn the same way as for an
                        // instant planting.
                        data.LeftWoodCount = (int)UnityEngine.Random.Range(m_forestInitCountRange.x, m_forestInitCountRange.y);
                        data.State = OperationObjectState.None;

                        operationObject.Data = data;

                        if (OnOperationObjectPlantEnd != null)
                        {
                            OnOperationObjectPlantEnd.Invoke(operationObject);
                        }
                    }
                    else
                    {
                        operationObject.Data = data;
                    }
                }
                break;
            case OperationObjectState.Cleaning:
                {
                    // Counts the cleanup down, and removes the remains when the count reaches
                    // zero.
                    --data.LeftRoundCount;

                    if (data.LeftRoundCount <= 0)
                    {
                        data.LeftRoundCount = 0;

                        // Clearing ShouldCleanup and BuildType gives the tile back the full action
                        // set of a bare tile.
                        data.ShouldCleanup = false;
                        data.BuildType = OperationObjectBuildType.None;
                        data.State = OperationObjectState.None;

                        operationObject.Data = data;

                        if (OnOperationObjectCleanupEnd != null)
                        {
                            OnOperationObjectCleanupEnd.Invoke(operationObject);
                        }
                    }
                    else
                    {
                        operationObject.Data = data;
                    }
                }
                break;
        }
    }
    #endregion

    #region UTILITY
    /// <summary>
    /// Gets the influence data.
    /// </summary>
    /// <returns>The influence data.</returns>
    /// <param name="operationObject">Operation object.</param>
    private OperationObjectTypeInfluenceData GetInfluenceData(OperationObject operationObject)
    {
        // A built tile's effects come from its building type, and a bare tile's from its terrain.
        if (operationObject.Data.BuildType != OperationObjectBuildType.None)
        {
            return OperationObjectTypeData.Singleton.GetTypeInfluenceData(operationObject.Data.BuildType);
        }
        else
        {
            return OperationObjectTypeData.Singleton.GetTypeInfluenceData(operationObject.Data.BaseType);
        }
    }

    /// <summary>
    /// Gets the current build number.
    /// </summary>
    /// <returns>The current build number.</returns>
    /// <param name="buildType">Build type.</param>
    private int GetCurrentBuildNum(OperationObjectBuildType buildType)
    {
        // Counts the tiles registered for a capped type, whether ordered or finished. A type that
        // was never registered counts as 0.
        if (Game.Singleton.CurrentLimitBuildingTypes.ContainsKey(buildType))
        {
            return Game.Singleton.CurrentLimitBuildingTypes[buildType].Count;
        }

        return 0;
    }

    /// <summary>
    /// Enables the type of the game state.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    private void EnableGameState(bool enable)
    {
        // Turns touch input on or off, and shows or hides the action buttons of the scene's
        // current tile if there is one.
        TouchManager.Singleton.Pressable = enable;

        Scene scene = SceneManager.Singleton.CurrentScene;
        // A current scene must exist whenever an action coroutine runs.
        AssertUtil.Assert(scene != null);

        OperationObject curOperObj = scene.CurrentOperationObject;
        if (curOperObj != null)
        {
            curOperObj.ShowOperations(enable);
        }
    }
    #endregion

    #region SAVE
    /// <summary>
    /// This function is called when want to save game object save data
    /// </summary>
    /// <param name="data">Data.</param>
    public void OnSave(ConfigDataContainer data)
    {
        // Writes one section per tile, named object_0, object_1 and so on by list index. Enums are
        // stored by their names.
        for (int i = 0; i < m_operationObjects.Count; ++i)
        {
            string section = "object_" + i;
            data.AddSection(section);

            OperationObjectData operObjData = m_operationObjects[i].Data;
            data.AddKeyString(section, "base_type", operObjData.BaseType.ToString());
            data.AddKeyString(section, "build_type", operObjData.BuildType.ToString());
            data.AddKeyString(section, "state", operObjData.State.ToString());
            data.AddKeyString(section, "target_type", operObjData.TargetType.ToString());
            data.AddKeyInt(section, "left_round_count", operObjData.LeftRoundCount);
            data.AddKeyInt(section, "left_wood_count", operObjData.LeftWoodCount);
            data.AddKeyBool(section, "has_prospected", operObjData.HasProspected);
            data.AddKeyBool(section, "should_cleanup", operObjData.ShouldCleanup);
            data.AddKeyString(section, "resource_type", operObjData.ResourceType.ToString());
            data.AddKeyInt(section, "left_resource_count", operObjData.LeftResourceCount);
            data.AddKeyFloat(section, "current_power_influence", operObjData.CurrentPowerInfluence);
        }
    }

    /// <summary>
    /// This function is called when the game object need to load data
    /// </summary>
    /// <param name="data">Data.</param>
    public void OnLoad(ConfigDataContainer data)
    {
        // Reads the sections by the same index, so the tiles must be registered in the same order
        // and number as when the game was saved. Each tile gets a new data object holding only the
        // saved fields.
        for (int i = 0; i < m_operationObjects.Count; ++i)
        {
            string section = "object_" + i;

            OperationObjectData operObjData = new OperationObjectData();
            operObjData.BaseType = OperationObjectTypeHelper.ParseBaseType(data.GetKeyString(section, "base_type"));
            operObjData.BuildType = OperationObjectTypeHelper.ParseBuildType(data.GetKeyString(section, "build_type"));
            operObjData.State = OperationObjectStateHelper.ParseStateType(data.GetKeyString(section, "state"));
            operObjData.TargetType = OperationObjectTypeHelper.ParseBuildType(data.GetKeyString(section, "target_type"));
            operObjData.LeftRoundCount = data.GetKeyInt(section, "left_round_count");
            operObjData.LeftWoodCount = data.GetKeyInt(section, "left_wood_count");
            operObjData.HasProspected = data.GetKeyBool(section, "has_prospected");
            operObjData.ShouldCleanup = data.GetKeyBool(section, "should_cleanup");
            operObjData.ResourceType = OperationObjectResourceTypeHelper.ParseResourceType(data.GetKeyString(section, "resource_type"));
            operObjData.LeftResourceCount = data.GetKeyInt(section, "left_resource_count");
            operObjData.CurrentPowerInfluence = data.GetKeyFloat(section, "current_power_influence");

            // Assigning Data replaces the whole tile state; event subscriptions and selection are
            // left as they are.
            m_operationObjects[i].Data = operObjData;
        }
    }
    #endregion
}
