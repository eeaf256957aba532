/*
 * Holds per-type tuning data for operation objects in three arrays: base types, build types, and
 * extra building-influence entries keyed by build type. On Awake it registers itself as the
 * singleton, optionally replaces the inspector arrays with entries parsed from the game_data XML
 * resource, then logs duplicate keys. Getters search the arrays linearly and return new data
 * objects copied from the first matching entry, or null when none matches; setters copy values
 * back into the first matching entry and do nothing otherwise. Through ISaveable it writes and
 * restores the list of build types enabled at runtime, and each restored name goes through
 * EnableBuild.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

class OperationObjectTypeData : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Set once in Awake; a second instance fails the assert there before overwriting it.
    /// </summary>
    public static OperationObjectTypeData Singleton { get; private set; }

    /// <summary>
    /// Returned by both GetTypePrefab overloads whatever type is asked for.
    /// </summary>
    [SerializeField]
    GameObject m_typePrefab;

    [SerializeField]
    BaseTypeData[] m_baseTypeDatas;

    [SerializeField]
    BuildTypeData[] m_buildTypeDatas;

    [SerializeField]
    BuildingInfluenceData[] m_buildingInfluenceDatas;

    /// <summary>
    /// When true, Awake discards the inspector-assigned arrays and rebuilds all three from the XML
    /// config.
    /// </summary>
    [SerializeField]
    bool m_loadFromConfig = true;

    /// <summary>
    /// Build types switched on through EnableBuild, kept in call order; this is the list OnSave
    /// writes out.
    /// </summary>
    List<OperationObjectBuildType> m_currentEnabledBuildTypes = new List<OperationObjectBuildType>();

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
        // Loading must come before CheckData so the duplicate check runs on the arrays actually in
        // use.
        if (m_loadFromConfig)
        {
            Load();
        }
        CheckData();
    }

    /// <summary>
    /// Pairwise comparison that only reports: all entries are kept, and lookups then use the first
    /// match in array order. A key appearing three times logs three errors, one per pair. With an
    /// empty array Length - 1 is -1 and the loops do nothing.
    /// </summary>
    void CheckData()
    {
        for (int i = 0; i < m_baseTypeDatas.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_baseTypeDatas.Length; ++j)
            {
                if (m_baseTypeDatas[i].baseType == m_baseTypeDatas[j].baseType)
                {
                    Debug.LogError("Multi base type data define : " + m_baseTypeDatas[i].baseType);
                }
            }
        }
        for (int i = 0; i < m_buildTypeDatas.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_buildTypeDatas.Length; ++j)
            {
                if (m_buildTypeDatas[i].buildType == m_buildTypeDatas[j].buildType)
                {
                    Debug.LogError("Multi build type data define : " + m_buildTypeDatas[i].buildType);
                }
            }
        }
        for (int i = 0; i < m_buildingInfluenceDatas.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_buildingInfluenceDatas.Length; ++j)
            {
                if (m_buildingInfluenceDatas[i].buildType == m_buildingInfluenceDatas[j].buildType)
                {
                    Debug.LogError("Multi building type data define : " + m_buildingInfluenceDatas[i].buildType);
                }
            }
        }
    }

    /// <summary>
    /// Marks the first matching build entry available and records the type for saving. A type with
    /// no entry in m_buildTypeDatas is silently ignored and is not recorded either.
    /// </summary>
    public void EnableBuild(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeDatas.Length; ++i)
        {
            if (m_buildTypeDatas[i].buildType == buildType)
            {
                // Enabling the same type twice fails this assert, so callers, including OnLoad,
                // must not repeat a type.
                AssertUtil.Assert(!m_currentEnabledBuildTypes.Contains(buildType));
                m_currentEnabledBuildTypes.Add(buildType);
                m_buildTypeDatas[i].buildAvailable = true;
                break;
            }
        }
    }

    /// <summary>
    /// The argument is not used; every base type shares the default prefab.
    /// </summary>
    public GameObject GetTypePrefab(OperationObjectBaseType baseType)
    {
        // return default
        return m_typePrefab;
    }

    public GameObject GetTypePrefab(OperationObjectBuildType buildType)
    {
        // return default
        return m_typePrefab;
    }

    /// <summary>
    /// The result is a copy: changing it leaves the stored entry alone until it is passed to
    /// SetTypeBuildData.
    /// </summary>
    public OperationObjectTypeBuildData GetTypeBuildData(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeDatas.Length; ++i)
        {
            if (m_buildTypeDatas[i].buildType == buildType)
            {
                return new OperationObjectTypeBuildData() {
                    MoneyCost = m_buildTypeDatas[i].buildMoneyCost,
                    RoundCost = m_buildTypeDatas[i].buildRoundCost,
                    CleanupCount = m_buildTypeDatas[i].buildCleanupCount,
                    NeedCoal = m_buildTypeDatas[i].buildNeedCoal,
                    NeedGas = m_buildTypeDatas[i].buildNeedGas,
                    MaxNum = m_buildTypeDatas[i].buildMaxNum,
                    Available = m_buildTypeDatas[i].buildAvailable,
                };
            }
        }
        return null;
    }

    /// <summary>
    /// Overwrites every build field of the first matching entry, including the availability flag,
    /// but does not touch m_currentEnabledBuildTypes, so availability set here is not written by
    /// OnSave. No match leaves everything unchanged.
    /// </summary>
    public void SetTypeBuildData(OperationObjectBuildType buildType, OperationObjectTypeBuildData buildData)
    {
        for (int i = 0; i < m_buildTypeDatas.Length; ++i)
        {
            if (m_buildTypeDatas[i].buildType == buildType)
            {
                m_buildTypeDatas[i].buildMoneyCost = buildData.MoneyCost;
                m_buildTypeDatas[i].buildRoundCost = buildData.RoundCost;
                m_buildTypeDatas[i].buildCleanupCount = buildData.CleanupCount;
                m_buildTypeDatas[i].buildNeedCoal = buildData.NeedCoal;
                m_buildTypeDatas[i].buildNeedGas = buildData.NeedGas;
                m_buildTypeDatas[i].buildMaxNum = buildData.MaxNum;
                m_buildTypeDatas[i].buildAvailable = buildData.Available;
                break;
            }
        }
    }

    /// <summary>
    /// Base types carry no coal or gas values, so CoalInfluence and GasInfluence keep their
    /// defaults in the returned object.
    /// </summary>
    public OperationObjectTypeInfluenceData GetTypeInfluenceData(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeDatas.Length; ++i)
        {
            if (m_baseTypeDatas[i].baseType == baseType)
            {
                return new OperationObjectTypeInfluenceData() {
                    PowerInfluenceRange = m_baseTypeDatas[i].powerInfluenceRange,
                    TourismInfluence = m_baseTypeDatas[i].tourismInfluence,
                    PollutionInfluence = m_baseTypeDatas[i].pollutionInfluence,
                    MoneyCost = m_baseTypeDatas[i].moneyCost,
                    MoneyEarn = m_baseTypeDatas[i].moneyEarn,
                };
            }
        }
        return null;
    }

    /// <summary>
    /// Copies only the five base fields; any coal or gas values in influenceData are dropped.
    /// </summary>
    public void SetTypeInfluenceData(OperationObjectBaseType baseType, OperationObjectTypeInfluenceData influenceData)
    {
        for (int i = 0; i < m_baseTypeDatas.Length; ++i)
        {
            if (m_baseTypeDatas[i].baseType == baseType)
            {
                m_baseTypeDatas[i].powerInfluenceRange = influenceData.PowerInfluenceRange;
                m_baseTypeDatas[i].tourismInfluence = influenceData.TourismInfluence;
                m_baseTypeDatas[i].pollutionInfluence = influenceData.PollutionInfluence;
                m_baseTypeDatas[i].moneyCost = influenceData.MoneyCost;
                m_baseTypeDatas[i].moneyEarn = influenceData.MoneyEarn;
                break;
            }
        }
    }

    /// <summary>
    /// Unlike the base-type overload, this one also fills CoalInfluence and GasInfluence.
    /// </summary>
    public OperationObjectTypeInfluenceData GetTypeInfluenceData(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeDatas.Length; ++i)
        {
            if (m_buildTypeDatas[i].buildType == buildType)
            {
                return new OperationObjectTypeInfluenceData() {
                    PowerInfluenceRange = m_buildTypeDatas[i].powerInfluenceRange,
                    TourismInfluence = m_buildTypeDatas[i].tourismInfluence,
                    PollutionInfluence = m_buildTypeDatas[i].pollutionInfluence,
                    MoneyCost = m_buildTypeDatas[i].moneyCost,
                    MoneyEarn = m_buildTypeDatas[i].moneyEarn,
                    CoalInfluence = m_buildTypeDatas[i].coalInfluence,
                    GasInfluence = m_buildTypeDatas[i].gasInfluence
                };
            }
        }
        return null;
    }

    public void SetTypeInfluenceData(OperationObjectBuildType buildType, OperationObjectTypeInfluenceData influenceData)
    {
        for (int i = 0; i < m_buildTypeDatas.Length; ++i)
        {
            if (m_buildTypeDatas[i].buildType == buildType)
            {
                m_buildTypeDatas[i].powerInfluenceRange = influenceData.PowerInfluenceRange;
                m_buildTypeDatas[i].tourismInfluence = influenceData.TourismInfluence;
                m_buildTypeDatas[i].pollutionInfluence = influenceData.PollutionInfluence;
                m_buildTypeDatas[i].moneyCost = influenceData.MoneyCost;
                m_buildTypeDatas[i].moneyEarn = influenceData.MoneyEarn;
                m_buildTypeDatas[i].coalInfluence = influenceData.CoalInfluence;
                m_buildTypeDatas[i].gasInfluence = influenceData.GasInfluence;
                break;
            }
        }
    }

    /// <summary>
    /// Returns null for a build type with no entry; when loaded from config that means neither
    /// building_tourism nor building_pollution was set.
    /// </summary>
    public OperationObjectBuildingInfluenceData GetBuildingInfluenceData(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildingInfluenceDatas.Length; ++i)
        {
            if (m_buildingInfluenceDatas[i].buildType == buildType)
            {
                return new OperationObjectBuildingInfluenceData() {
                    TourismInfluence = m_buildingInfluenceDatas[i].tourismInfluence,
                    PollutionInfluence = m_buildingInfluenceDatas[i].pollutionInfluence,
                };
            }
        }
        return null;
    }

    public void SetBuildingInfluenceData(OperationObjectBuildType buildType, OperationObjectBuildingInfluenceData buildingInfluenceData)
    {
        for (int i = 0; i < m_buildingInfluenceDatas.Length; ++i)
        {
            if (m_buildingInfluenceDatas[i].buildType == buildType)
            {
                m_buildingInfluenceDatas[i].tourismInfluence = buildingInfluenceData.TourismInfluence;
                m_buildingInfluenceDatas[i].pollutionInfluence = buildingInfluenceData.PollutionInfluence;
                break;
            }
        }
    }

    /// <summary>
    /// Expects a Resources text asset at Config/game_data containing a game_data root with a
    /// type_data child; whitespace and XML comments are skipped while reading.
    /// </summary>
    void Load()
    {
        string configPath = "Config/game_data";
        TextAsset ta = Resources.Load<TextAsset>(configPath);
        AssertUtil.Assert(ta != null);
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;
        using (XmlReader xmlReader = XmlReader.Create((TextReader)new StringReader(ta.text), settings))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlReader);

            XmlNode rootNode = xmlDoc.GetChild("game_data");
            AssertUtil.Assert(rootNode != null);

            XmlNode typeNode = rootNode.GetChild("type_data");
            AssertUtil.Assert(typeNode != null);
            LoadTypeDatas(typeNode);
        }
    }

    /// <summary>
    /// Each child of type_data is sorted by its type attribute: a name the base parser accepts
    /// becomes base data, otherwise build data plus optional building influence. Unrecognised names
    /// are warned about and skipped. The arrays are assigned at the end, so they fully replace
    /// inspector values even when a list is empty.
    /// </summary>
    void LoadTypeDatas(XmlNode typeNode)
    {
        List<BaseTypeData> baseTypeDatas = new List<BaseTypeData>();
        List<BuildTypeData> buildTypeDatas = new List<BuildTypeData>();
        List<BuildingInfluenceData> buildingInfluenceDatas = new List<BuildingInfluenceData>();

        XmlNodeList typeNodes = typeNode.ChildNodes;
        for (int i = 0; i < typeNodes.Count; ++i)
        {
            string typeName = typeNodes[i].GetAttrString("type");
            OperationObjectBaseType baseType = OperationObjectTypeHelper.ParseBaseType(typeName);
            OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(typeName);
            // Neither parser recognised the name.
            if (baseType == OperationObjectBaseType.Unknown && buildType == OperationObjectBuildType.None)
            {
                Debug.LogWarning("Incorrect type data type set : " + typeName);
                continue;
            }
            // A name valid as both kinds would fail here; without the assert the base branch would
            // take it.
            AssertUtil.Assert(baseType == OperationObjectBaseType.Unknown || buildType == OperationObjectBuildType.None);
            if (baseType != OperationObjectBaseType.Unknown)
            {
                BaseTypeData baseTypeData = LoadBaseTypeData(typeNodes[i]);
                AssertUtil.Assert(baseTypeData != null);
                baseTypeDatas.Add(baseTypeData);
            }
            else
            {
                // Every build entry gets BuildTypeData; building influence is added only when its
                // attributes exist.
                BuildTypeData buildTypeData = LoadBuildTypeData(typeNodes[i]);
                AssertUtil.Assert(buildTypeData != null);
                buildTypeDatas.Add(buildTypeData);

                BuildingInfluenceData buildingInfluenceData = LoadBuildingInfluenceData(typeNodes[i]);
                if (buildingInfluenceData != null)
                {
                    buildingInfluenceDatas.Add(buildingInfluenceData);
                }
            }
        }

        m_baseTypeDatas = baseTypeDatas.ToArray();
        m_buildTypeDatas = buildTypeDatas.ToArray();
        m_buildingInfluenceDatas = buildingInfluenceDatas.ToArray();
    }

    /// <summary>
    /// power_range holds two comma-separated numbers, e.g. "1.5,3" gives Vector2(1.5, 3); the
    /// remaining values are single float attributes.
    /// </summary>
    BaseTypeData LoadBaseTypeData(XmlNode baseTypeNode)
    {
        BaseTypeData baseTypeData = new BaseTypeData();

        string typeName = baseTypeNode.GetAttrString("type");
        OperationObjectBaseType baseType = OperationObjectTypeHelper.ParseBaseType(typeName);
        AssertUtil.Assert(baseType != OperationObjectBaseType.Unknown);
        baseTypeData.baseType = baseType;

        string strPowerRange = baseTypeNode.GetAttrString("power_range");
        string[] splitPowerRange = strPowerRange.Split(new char[]{','});
        // Exactly two parts are required; "1,2,3" or "4" fails the assert.
        AssertUtil.Assert(splitPowerRange.Length == 2);
        // Each number is read with the invariant culture, whatever the device locale.
        baseTypeData.powerInfluenceRange = new Vector2(float.Parse(splitPowerRange[0], CultureInfo.InvariantCulture), float.Parse(splitPowerRange[1], CultureInfo.InvariantCulture));

        baseTypeData.tourismInfluence = baseTypeNode.GetAttrFloat("tourism");
        baseTypeData.pollutionInfluence = baseTypeNode.GetAttrFloat("pollution");
        baseTypeData.moneyCost = baseTypeNode.GetAttrFloat("money_cost");
        baseTypeData.moneyEarn = baseTypeNode.GetAttrFloat("money_earn");

        return baseTypeData;
    }

    /// <summary>
    /// Same layout as base data, plus build cost, round cost, cleanup count, resource needs, a
    /// count limit, initial availability and integer coal and gas influence.
    /// </summary>
    BuildTypeData LoadBuildTypeData(XmlNode buildTypeNode)
    {
        BuildTypeData buildTypeData = new BuildTypeData();

        string typeName = buildTypeNode.GetAttrString("type");
        OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(typeName);
        AssertUtil.Assert(buildType != OperationObjectBuildType.None);
        buildTypeData.buildType = buildType;

        string strPowerRange = buildTypeNode.GetAttrString("power_range");
        string[] splitPowerRange = strPowerRange.Split(new char[]{','});
        AssertUtil.Assert(splitPowerRange.Length == 2);
        buildTypeData.powerInfluenceRange = new Vector2(float.Parse(splitPowerRange[0], CultureInfo.InvariantCulture), float.Parse(splitPowerRange[1], CultureInfo.InvariantCulture));

        buildTypeData.tourismInfluence = buildTypeNode.GetAttrFloat("tourism");
        buildTypeData.pollutionInfluence = buildTypeNode.GetAttrFloat("pollution");
        buildTypeData.moneyCost = buildTypeNode.GetAttrFloat("money_cost");
        buildTypeData.moneyEarn = buildTypeNode.GetAttrFloat("money_earn");
        buildTypeData.buildMoneyCost = buildTypeNode.GetAttrFloat("build_money_cost");
        buildTypeData.buildRoundCost = buildTypeNode.GetAttrInt("build_round_cost");
        buildTypeData.buildCleanupCount = buildTypeNode.GetAttrInt("build_cleanup_count");
        buildTypeData.buildNeedCoal = buildTypeNode.GetAttrBool("build_need_coal");
        buildTypeData.buildNeedGas = buildTypeNode.GetAttrBool("build_need_gas");
        buildTypeData.buildMaxNum = buildTypeNode.GetAttrInt("build_max_num");
        // This is only the starting value; EnableBuild later sets it to true.
        buildTypeData.buildAvailable = buildTypeNode.GetAttrBool("build_available");
        buildTypeData.coalInfluence = buildTypeNode.GetAttrInt("coal");
        buildTypeData.gasInfluence = buildTypeNode.GetAttrInt("gas");
        return buildTypeData;
    }

    /// <summary>
    /// Returns null when neither building attribute is present; if only one is present the other
    /// defaults to 0, e.g. only building_pollution="2" gives tourism 0 and pollution 2.
    /// </summary>
    BuildingInfluenceData LoadBuildingInfluenceData(XmlNode buildTypeNode)
    {
        string typeName = buildTypeNode.GetAttrString("type");
        OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(typeName);
        AssertUtil.Assert(buildType != OperationObjectBuildType.None);

        bool hasBuildingData = false;
        hasBuildingData = buildTypeNode.HasAttr("building_tourism") ||
                          buildTypeNode.HasAttr("building_pollution");
        if (!hasBuildingData)
        {
            return null;
        }
        BuildingInfluenceData buildingInfluenceData = new BuildingInfluenceData();
        buildingInfluenceData.buildType = buildType;
        buildingInfluenceData.tourismInfluence = buildTypeNode.HasAttr("building_tourism") ?
            buildTypeNode.GetAttrFloat("building_tourism") : 0;
        buildingInfluenceData.pollutionInfluence = buildTypeNode.HasAttr("building_pollution") ?
            buildTypeNode.GetAttrFloat("building_pollution") : 0;

        return buildingInfluenceData;
    }

    /// <summary>
    /// Joins the enabled build types with ';' under section and key "enabled_build_type"/"type",
    /// e.g. [A, B] gives "A;B" and an empty list gives an empty string.
    /// </summary>
    public void OnSave(ConfigDataContainer data)
    {
        data.AddSection("enabled_build_type");
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(string.Empty);
        // The first name goes in without a separator so the string has no leading ';'.
        if (m_currentEnabledBuildTypes.Count > 0)
        {
            strBuilder.Append(m_currentEnabledBuildTypes[0].ToString());
        }
        for (int i = 1; i < m_currentEnabledBuildTypes.Count; ++i)
        {
            strBuilder.Append(";");
            strBuilder.Append(m_currentEnabledBuildTypes[i].ToString());
        }
        data.AddKeyString("enabled_build_type", "type", strBuilder.ToString());
    }

    /// <summary>
    /// Names written with ToString are read back with ParseBuildType and each is passed to
    /// EnableBuild. An empty saved string splits into one empty element; EnableBuild acts on
    /// whatever it parses to only if a build entry has that type.
    /// </summary>
    public void OnLoad(ConfigDataContainer data)
    {
        string enabledBuildTypeList = data.GetKeyString("enabled_build_type", "type");
        string[] strEnabledBuildTypes = enabledBuildTypeList.Split(';');
        for (int i = 0; i < strEnabledBuildTypes.Length; ++i)
        {
            OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(strEnabledBuildTypes[i]);
            this.EnableBuild(buildType);
        }
    }

    /// <summary>
    /// Inspector and config form of one base type's influence values.
    /// </summary>
    [Serializable]
    class BaseTypeData
    {
        public OperationObjectBaseType baseType;
        public Vector2 powerInfluenceRange;
        public float tourismInfluence;
        public float pollutionInfluence;
        public float moneyCost;
        public float moneyEarn;
    }

    /// <summary>
    /// Inspector and config form of one build type's costs, limits, availability and influence
    /// values.
    /// </summary>
    [Serializable]
    class BuildTypeData
    {
        public OperationObjectBuildType buildType;
        public float buildMoneyCost;
        public int buildRoundCost;
        public int buildCleanupCount;
        public bool buildNeedCoal;
        public bool buildNeedGas;
        public int buildMaxNum;
        public bool buildAvailable;
        public Vector2 powerInfluenceRange;
        public float tourismInfluence;
        public float pollutionInfluence;
        public float moneyCost;
        public float moneyEarn;
        public int coalInfluence;
        public int gasInfluence;
    }

    /// <summary>
    /// Extra tourism and pollution values for a build type, stored apart from the values in
    /// BuildTypeData.
    /// </summary>
    [Serializable]
    class BuildingInfluenceData
    {
        public OperationObjectBuildType buildType;
        public float tourismInfluence;
        public float pollutionInfluence;
    }
}
