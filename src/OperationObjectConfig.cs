/*
 * Loads a five-scene layout of backgrounds, grounds, operation objects and foregrounds from XML,
 * builds it in the scenes, and can write the current state back to a new XML file. Awake picks the
 * source: a debug resource, a path stored in persistent game data, a random or default resource
 * under Config, or else the arrays already serialized on the component. Both loaders fill the same
 * twenty per-scene arrays, which Start reads at the end of the first frame to create content in
 * each Scene. Created operation objects are kept per scene in the same order as their config
 * entries, and Save uses that order to pair each live object with its configured position and
 * shadow type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Text;

class OperationObjectConfig : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake; the assert there stops a second instance from replacing it.
    /// </summary>
    public static OperationObjectConfig Singleton { get; private set; }

    /// <summary>
    /// The debug flag wins over everything else. Otherwise a stored "game_config" path wins over
    /// the resource list, and when m_loadFromConfig is false and no path is stored, nothing is
    /// loaded and the inspector-serialized arrays are built as they are.
    /// </summary>
    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        if (m_debug)
        {
            LoadDefault("Config/game_config_debug");
            ConfigPath = "game_config_debug.xml";
        }
        else
        {
            // An empty string is the default, so "no stored path" and "stored empty path" are
            // treated the same.
            string path = PersistentGameData.Singleton.GetString("game_config", string.Empty);
            if (path != string.Empty)
            {
                // Load decides between a bundled resource and a file on disk by whether the path
                // has a directory part.
                Load(path);
                // Only the file name is kept, so ConfigPath never carries the directory of a
                // stored path.
                ConfigPath = Path.GetFileName(path);
            }
            else if (m_loadFromConfig)
            {
                // With no names listed, the fixed default resource is used.
                if (m_configs.Length <= 0)
                {
                    LoadDefault("Config/game_config");
                    ConfigPath = "game_config.xml";
                }
                else
                {
                    // The integer overload excludes the upper bound, so with three names the index
                    // is 0, 1 or 2 and never out of range.
                    int index = UnityEngine.Random.Range(0, m_configs.Length);
                    // This string only feeds ConfigPath; the resource itself is loaded without the
                    // ".xml" extension, as Resources.Load expects.
                    string ret = "Config/" + m_configs[index] + ".xml";
                    LoadDefault("Config/" + m_configs[index]);
                    ConfigPath = Path.GetFileName(ret);
                }
            }
        }
    }

    /// <summary>
    /// Bare file name of the config that was loaded, such as "game_config.xml"; it stays null when
    /// the serialized arrays are used unchanged.
    /// </summary>
    public string ConfigPath { get; private set; }

    /// <summary>
    /// Runs as a coroutine so that building starts only at the end of the first frame, after the
    /// Start calls run earlier in that frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        // For each kind, all five scenes are done before the next kind starts: backgrounds, then
        // grounds, then operation objects, then foregrounds.
        CreateBackgrounds(SceneManager.Singleton.GetScene(SceneType.Scene1), m_backgroundsScene1);
        CreateBackgrounds(SceneManager.Singleton.GetScene(SceneType.Scene2), m_backgroundsScene2);
        CreateBackgrounds(SceneManager.Singleton.GetScene(SceneType.Scene3), m_backgroundsScene3);
        CreateBackgrounds(SceneManager.Singleton.GetScene(SceneType.Scene4), m_backgroundsScene4);
        CreateBackgrounds(SceneManager.Singleton.GetScene(SceneType.Scene5), m_backgroundsScene5);
        CreateGrounds(SceneManager.Singleton.GetScene(SceneType.Scene1), m_groundsScene1);
        CreateGrounds(SceneManager.Singleton.GetScene(SceneType.Scene2), m_groundsScene2);
        CreateGrounds(SceneManager.Singleton.GetScene(SceneType.Scene3), m_groundsScene3);
        CreateGrounds(SceneManager.Singleton.GetScene(SceneType.Scene4), m_groundsScene4);
        CreateGrounds(SceneManager.Singleton.GetScene(SceneType.Scene5), m_groundsScene5);
        // These calls also fill m_operationObjectsBuffer, which Save reads; calling Save before
        // this point finds no entry for a scene and the dictionary indexer throws.
        CreateOperationObjects(SceneManager.Singleton.GetScene(SceneType.Scene1), m_operationObjectsScene1);
        CreateOperationObjects(SceneManager.Singleton.GetScene(SceneType.Scene2), m_operationObjectsScene2);
        CreateOperationObjects(SceneManager.Singleton.GetScene(SceneType.Scene3), m_operationObjectsScene3);
        CreateOperationObjects(SceneManager.Singleton.GetScene(SceneType.Scene4), m_operationObjectsScene4);
        CreateOperationObjects(SceneManager.Singleton.GetScene(SceneType.Scene5), m_operationObjectsScene5);
        CreateForegrounds(SceneManager.Singleton.GetScene(SceneType.Scene1), m_foregroundsScene1);
        CreateForegrounds(SceneManager.Singleton.GetScene(SceneType.Scene2), m_foregroundsScene2);
        CreateForegrounds(SceneManager.Singleton.GetScene(SceneType.Scene3), m_foregroundsScene3);
        CreateForegrounds(SceneManager.Singleton.GetScene(SceneType.Scene4), m_foregroundsScene4);
        CreateForegrounds(SceneManager.Singleton.GetScene(SceneType.Scene5), m_foregroundsScene5);
    }

    /// <summary>
    /// Each entry's name is looked up as a display prefab; an unknown name fails the assert with
    /// the name in the message.
    /// </summary>
    void CreateBackgrounds(Scene scene, GroundConfigData[] datas)
    {
        for (int i = 0; i < datas.Length; ++i)
        {
            GameObject prefab = SceneGroundDisplayData.Singleton.GetGroundDisplay(datas[i].name);
            AssertUtil.Assert(prefab != null, string.Format("can not get background prefab : {0}", datas[i].name));
            scene.CreateBackground(prefab, datas[i].position);
        }
    }

    void CreateGrounds(Scene scene, GroundConfigData[] datas)
    {
        for (int i = 0; i < datas.Length; ++i)
        {
            GameObject prefab = SceneGroundDisplayData.Singleton.GetGroundDisplay(datas[i].name);
            AssertUtil.Assert(prefab != null, string.Format("can not get ground prefab : {0}", datas[i].name));
            scene.CreateGround(prefab, datas[i].position);
        }
    }

    /// <summary>
    /// The list for a scene is created on first use and only appended to, so the object at index i
    /// comes from datas[i]. Save depends on this order when it reads configs[i] for objects[i].
    /// </summary>
    void CreateOperationObjects(Scene scene, OperationObjectConfigData[] datas)
    {
        if (!m_operationObjectsBuffer.ContainsKey(scene))
        {
            m_operationObjectsBuffer.Add(scene, new List<OperationObject>());
        }

        for (int i = 0; i < datas.Length; ++i)
        {
            m_operationObjectsBuffer[scene].Add(CreateOperationObject(scene, datas[i]));
        }
    }

    void CreateForegrounds(Scene scene, GroundConfigData[] datas)
    {
        for (int i = 0; i < datas.Length; ++i)
        {
            GameObject prefab = SceneGroundDisplayData.Singleton.GetGroundDisplay(datas[i].name);
            AssertUtil.Assert(prefab != null, string.Format("can not get foreground prefab : {0}", datas[i].name));
            scene.CreateForeground(prefab, datas[i].position);
        }
    }

    /// <summary>
    /// Builds one object and gives it fresh runtime data: state None, zero rounds, not prospected,
    /// no cleanup flag, with wood and resource values copied from the config.
    /// </summary>
    OperationObject CreateOperationObject(Scene scene, OperationObjectConfigData data)
    {
        GameObject prefab = OperationObjectTypeData.Singleton.GetTypePrefab(data.baseType);
        // A build type other than None replaces the base type's prefab; the base type is still
        // stored on the data.
        if (data.buildType != OperationObjectBuildType.None)
        {
            prefab = OperationObjectTypeData.Singleton.GetTypePrefab(data.buildType);
        }
        GameObject go = scene.CreateOperationObject(prefab, data.position);

        OperationObjectData objectData = new OperationObjectData();
        objectData.BaseType = data.baseType;
        objectData.BuildType = data.buildType;
        objectData.State = OperationObjectState.None;
        objectData.LeftRoundCount = 0;
        objectData.LeftWoodCount = data.leftWoodCount;
        objectData.HasProspected = false;
        objectData.ShouldCleanup = false;
        objectData.ResourceType = data.resourceType;
        objectData.LeftResourceCount = data.leftResourceCount;
        // The same override rule picks the influence data, so a built object uses the build type's
        // power range rather than the base type's.
        OperationObjectTypeInfluenceData influenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(data.baseType);
        if (data.buildType != OperationObjectBuildType.None)
        {
            influenceData = OperationObjectTypeData.Singleton.GetTypeInfluenceData(data.buildType);
        }
        // The float overload can return either end of the range, so a range of (2, 5) gives any
        // value from 2 to 5 inclusive, drawn again each time an object is created.
        objectData.CurrentPowerInfluence = UnityEngine.Random.Range(influenceData.PowerInfluenceRange.x, influenceData.PowerInfluenceRange.y);

        // The component is looked up three times; the prefab is expected to carry an
        // OperationObject, since the data and shadow are set on it directly.
        go.GetComponent<OperationObject>().Data = objectData;
        go.GetComponent<OperationObject>().SetShadowType(data.shadowType);

        return go.GetComponent<OperationObject>();
    }

    /// <summary>
    /// Reads a bundled text asset by resource path without extension, for example
    /// "Config/game_config". A missing asset fails the assert before any field is changed.
    /// </summary>
    void LoadDefault(string resourceName)
    {
        TextAsset defaultConfigAsset = Resources.Load<TextAsset>(resourceName);
        AssertUtil.Assert(defaultConfigAsset != null);

        // Whitespace and comment nodes are dropped, so the scene loaders see only element children
        // when they walk ChildNodes.
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;
        using (XmlReader reader = XmlReader.Create(new StringReader(defaultConfigAsset.text), settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);

            // The root element must be "game_config", with one "scene_1" to "scene_5" child per
            // scene.
            XmlNode rootNode = XmlUtil.GetChild(doc, "game_config");
            AssertUtil.Assert(rootNode != null);

            // Each scene node is read four times, once per element name, and each call replaces
            // the array it fills. This block and the one in Load must stay the same, since they
            // fill the same fields.
            m_backgroundsScene1 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_backgroundsScene2 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_backgroundsScene3 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_backgroundsScene4 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_backgroundsScene5 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();
            m_groundsScene1 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_groundsScene2 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_groundsScene3 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_groundsScene4 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_groundsScene5 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();

            m_operationObjectsScene1 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_operationObjectsScene2 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_operationObjectsScene3 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_operationObjectsScene4 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_operationObjectsScene5 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();

            m_foregroundsScene1 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_foregroundsScene2 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_foregroundsScene3 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_foregroundsScene4 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_foregroundsScene5 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();
        }
    }

    /// <summary>
    /// A path with no directory part, such as "game_config_debug.xml", is read as the bundled
    /// resource "Config/game_config_debug". A path with a directory is opened from disk.
    /// </summary>
    void Load(string configPath)
    {
        string dir = Path.GetDirectoryName(configPath);
        if (dir == string.Empty)
        {
            string fileName = Path.GetFileNameWithoutExtension(configPath);
            LoadDefault("Config/" + fileName);
            return;
        }

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;
        // XmlReader.Create opens the file itself, and the using block closes it once parsing ends.
        using (XmlReader reader = XmlReader.Create(configPath, settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);

            XmlNode rootNode = XmlUtil.GetChild(doc, "game_config");
            AssertUtil.Assert(rootNode != null);

            // Same parsing as LoadDefault; a change to the XML layout has to be made in both
            // places.
            m_backgroundsScene1 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_backgroundsScene2 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_backgroundsScene3 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_backgroundsScene4 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_backgroundsScene5 = LoadBackgroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();
            m_groundsScene1 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_groundsScene2 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_groundsScene3 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_groundsScene4 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_groundsScene5 = LoadGroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();

            m_operationObjectsScene1 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_operationObjectsScene2 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_operationObjectsScene3 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_operationObjectsScene4 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_operationObjectsScene5 = LoadOperationObjectConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();

            m_foregroundsScene1 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_1")).ToArray();
            m_foregroundsScene2 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_2")).ToArray();
            m_foregroundsScene3 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_3")).ToArray();
            m_foregroundsScene4 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_4")).ToArray();
            m_foregroundsScene5 = LoadForegroundsConfig(XmlUtil.GetChild(rootNode, "scene_5")).ToArray();
        }
    }

    /// <summary>
    /// Keeps only children named "background", in document order; other children of the scene are
    /// skipped here and picked up by the other loaders.
    /// </summary>
    List<GroundConfigData> LoadBackgroundsConfig(XmlNode sceneNode)
    {
        List<GroundConfigData> ret = new List<GroundConfigData>();

        XmlNodeList configer_list = sceneNode.ChildNodes;
        for (int i = 0; i < configer_list.Count; ++i)
        {
            if (configer_list[i].Name == "background")
            {
                ret.Add(LoadGroundData(configer_list[i]));
            }
        }

        return ret;
    }

    /// <summary>
    /// Keeps only "ground" children, in document order.
    /// </summary>
    List<GroundConfigData> LoadGroundsConfig(XmlNode sceneNode)
    {
        List<GroundConfigData> ret = new List<GroundConfigData>();

        XmlNodeList configer_list = sceneNode.ChildNodes;
        for (int i = 0; i < configer_list.Count; ++i)
        {
            if (configer_list[i].Name == "ground")
            {
                ret.Add(LoadGroundData(configer_list[i]));
            }
        }

        return ret;
    }

    /// <summary>
    /// Keeps only "foreground" children, in document order.
    /// </summary>
    List<GroundConfigData> LoadForegroundsConfig(XmlNode sceneNode)
    {
        List<GroundConfigData> ret = new List<GroundConfigData>();

        XmlNodeList configer_list = sceneNode.ChildNodes;
        for (int i = 0; i < configer_list.Count; ++i)
        {
            if (configer_list[i].Name == "foreground")
            {
                ret.Add(LoadGroundData(configer_list[i]));
            }
        }

        return ret;
    }

    /// <summary>
    /// Shared by all three ground-like kinds; the name becomes the key passed to GetGroundDisplay
    /// in Start.
    /// </summary>
    GroundConfigData LoadGroundData(XmlNode groundNode)
    {
        GroundConfigData ret = new GroundConfigData();

        ret.name = XmlUtil.GetAttrString(groundNode, "name");
        string posStr = XmlUtil.GetAttrString(groundNode, "position");
        // Position is "x,y,z" with exactly three parts, each read with the invariant culture, so a
        // decimal point is read the same on every machine.
        string[] posCell = posStr.Split(',');
        AssertUtil.Assert(posCell.Length == 3);
        // For example "1.5,0,-2" gives (1.5, 0, -2); a part that is not a number makes float.Parse
        // throw.
        ret.position = new Vector3(float.Parse(posCell[0], CultureInfo.InvariantCulture), float.Parse(posCell[1], CultureInfo.InvariantCulture), float.Parse(posCell[2], CultureInfo.InvariantCulture));

        return ret;
    }

    /// <summary>
    /// Keeps only "object" children, in document order; that order becomes the creation order and
    /// so the order Save writes back.
    /// </summary>
    List<OperationObjectConfigData> LoadOperationObjectConfig(XmlNode sceneNode)
    {
        List<OperationObjectConfigData> ret = new List<OperationObjectConfigData>();

        XmlNodeList dataList = sceneNode.ChildNodes;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i].Name == "object")
            {
                ret.Add(LoadOperationObjectData(dataList[i]));
            }
        }

        return ret;
    }

    /// <summary>
    /// Only the base type is checked for Unknown. The build type is stored as parsed, and the value
    /// None means no override when the object is created.
    /// </summary>
    OperationObjectConfigData LoadOperationObjectData(XmlNode dataNode)
    {
        OperationObjectConfigData ret = new OperationObjectConfigData();

        string strBaseType = XmlUtil.GetAttrString(dataNode, "base_type");
        OperationObjectBaseType baseType = OperationObjectTypeHelper.ParseBaseType(strBaseType);
        AssertUtil.Assert(baseType != OperationObjectBaseType.Unknown, string.Format("unknown base type : {0}", strBaseType));
        ret.baseType = baseType;

        string strBuildType = XmlUtil.GetAttrString(dataNode, "build_type");
        OperationObjectBuildType buildType = OperationObjectTypeHelper.ParseBuildType(strBuildType);
        ret.buildType = buildType;

        // Both counts are read as integers and copied into the live object's data when it is
        // created.
        ret.leftWoodCount = XmlUtil.GetAttrInt(dataNode, "left_wood_count");

        string strResourceType = XmlUtil.GetAttrString(dataNode, "resource_type");
        ret.resourceType = OperationObjectResourceTypeHelper.ParseResourceType(strResourceType);
        ret.leftResourceCount = XmlUtil.GetAttrInt(dataNode, "left_resource_count");

        // Parsed the same way as ground positions, with the same three-part check.
        string posStr = XmlUtil.GetAttrString(dataNode, "position");
        string[] posCell = posStr.Split(',');
        AssertUtil.Assert(posCell.Length == 3);
        ret.position = new Vector3(float.Parse(posCell[0], CultureInfo.InvariantCulture), float.Parse(posCell[1], CultureInfo.InvariantCulture), float.Parse(posCell[2], CultureInfo.InvariantCulture));

        ret.shadowType = OperationObjectShadow.TryParseShadowType(XmlUtil.GetAttrString(dataNode, "shadow_type"));

        return ret;
    }

    /// <summary>
    /// Writes the same layout that Load reads: a game_config root with scene_1 to scene_5, each
    /// holding background, ground and foreground entries followed by object entries. Returns the
    /// path written.
    /// </summary>
    public string Save()
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("game_config");
        doc.AppendChild(root);

        XmlElement scene1Root = doc.CreateElement("scene_1");
        root.AppendChild(scene1Root);
        // Ground-like entries come from the loaded arrays, not from the scene, so they are written
        // back unchanged.
        SaveGroundsData(doc, scene1Root, "background", m_backgroundsScene1);
        SaveGroundsData(doc, scene1Root, "ground", m_groundsScene1);
        SaveGroundsData(doc, scene1Root, "foreground", m_foregroundsScene1);
        Scene sceneObject1 = SceneManager.Singleton.GetScene(SceneType.Scene1);
        // Operation objects are written from their live data, so current wood and resource counts
        // are saved instead of the configured ones.
        SaveOperationObjectsData(doc, scene1Root, m_operationObjectsBuffer[sceneObject1], m_operationObjectsScene1);

        XmlElement scene2Root = doc.CreateElement("scene_2");
        root.AppendChild(scene2Root);
        SaveGroundsData(doc, scene2Root, "background", m_backgroundsScene2);
        SaveGroundsData(doc, scene2Root, "ground", m_groundsScene2);
        SaveGroundsData(doc, scene2Root, "foreground", m_foregroundsScene2);
        Scene sceneObject2 = SceneManager.Singleton.GetScene(SceneType.Scene2);
        SaveOperationObjectsData(doc, scene2Root, m_operationObjectsBuffer[sceneObject2], m_operationObjectsScene2);

        XmlElement scene3Root = doc.CreateElement("scene_3");
        root.AppendChild(scene3Root);
        SaveGroundsData(doc, scene3Root, "background", m_backgroundsScene3);
        SaveGroundsData(doc, scene3Root, "ground", m_groundsScene3);
        SaveGroundsData(doc, scene3Root, "foreground", m_foregroundsScene3);
        Scene sceneObject3 = SceneManager.Singleton.GetScene(SceneType.Scene3);
        SaveOperationObjectsData(doc, scene3Root, m_operationObjectsBuffer[sceneObject3], m_operationObjectsScene3);

        XmlElement scene4Root = doc.CreateElement("scene_4");
        root.AppendChild(scene4Root);
        SaveGroundsData(doc, scene4Root, "background", m_backgroundsScene4);
        SaveGroundsData(doc, scene4Root, "ground", m_groundsScene4);
        SaveGroundsData(doc, scene4Root, "foreground", m_foregroundsScene4);
        Scene sceneObject4 = SceneManager.Singleton.GetScene(SceneType.Scene4);
        SaveOperationObjectsData(doc, scene4Root, m_operationObjectsBuffer[sceneObject4], m_operationObjectsScene4);

        XmlElement scene5Root = doc.CreateElement("scene_5");
        root.AppendChild(scene5Root);
        SaveGroundsData(doc, scene5Root, "background", m_backgroundsScene5);
        SaveGroundsData(doc, scene5Root, "ground", m_groundsScene5);
        SaveGroundsData(doc, scene5Root, "foreground", m_foregroundsScene5);
        Scene sceneObject5 = SceneManager.Singleton.GetScene(SceneType.Scene5);
        SaveOperationObjectsData(doc, scene5Root, m_operationObjectsBuffer[sceneObject5], m_operationObjectsScene5);

        // The file name and folder come from FileUtil; because the returned path has a directory
        // part, Load would open it as a file and not as a resource.
        string path = FileUtil.GetNextSaveFilePath("Record", "game_config", ".xml");
        // UTF8Encoding(false) writes UTF-8 without a byte order mark; the writer is closed at the
        // end of the using block.
        using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)))
        {
            writer.Formatting = Formatting.Indented;
            doc.Save(writer);
        }

        return path;
    }

    void SaveGroundsData(XmlDocument doc, XmlElement sceneElement, string elementName, GroundConfigData[] datas)
    {
        for (int i = 0; i < datas.Length; ++i)
        {
            XmlElement e = doc.CreateElement(elementName);
            e.SetAttribute("name", datas[i].name);
            e.SetAttribute("position", GetPositionString(datas[i].position));

            sceneElement.AppendChild(e);
        }
    }

    /// <summary>
    /// Types and counts come from each object's current data, while position and shadow type come
    /// from the config entry at the same index. This needs objects[i] to have been made from
    /// configs[i] and objects.Count to be no larger than configs.Length.
    /// </summary>
    void SaveOperationObjectsData(XmlDocument doc, XmlElement sceneElement, List<OperationObject> objects, OperationObjectConfigData[] configs)
    {
        for (int i = 0; i < objects.Count; ++i)
        {
            OperationObjectData data = objects[i].Data;

            XmlElement e = doc.CreateElement("object");
            // Enum values are written by their ToString names and integers in plain decimal.
            e.SetAttribute("base_type", data.BaseType.ToString());
            e.SetAttribute("build_type", data.BuildType.ToString());
            e.SetAttribute("left_wood_count", data.LeftWoodCount.ToString());
            e.SetAttribute("resource_type", data.ResourceType.ToString());
            e.SetAttribute("left_resource_count", data.LeftResourceCount.ToString());
            e.SetAttribute("position", GetPositionString(configs[i].position));
            e.SetAttribute("shadow_type", configs[i].shadowType.ToString());

            sceneElement.AppendChild(e);
        }
    }

    /// <summary>
    /// Formats with the invariant culture, as LoadGroundData reads it back.
    /// </summary>
    string GetPositionString(Vector3 position)
    {
        // For example (1.5, 0, -2) gives "1.5,0,-2", which splits back into the same three parts.
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", position.x, position.y, position.z);
    }

    /// <summary>
    /// When true, Awake always loads the bundled debug config and ignores any stored path and the
    /// resource list.
    /// </summary>
    [SerializeField]
    bool m_debug = false;
    /// <summary>
    /// Per-scene arrays, filled by Load or LoadDefault or set in the inspector; Start builds from
    /// them and Save writes the ground-like ones back.
    /// </summary>
    [SerializeField]
    GroundConfigData[] m_backgroundsScene1;
    [SerializeField]
    GroundConfigData[] m_backgroundsScene2;
    [SerializeField]
    GroundConfigData[] m_backgroundsScene3;
    [SerializeField]
    GroundConfigData[] m_backgroundsScene4;
    [SerializeField]
    GroundConfigData[] m_backgroundsScene5;
    [SerializeField]
    GroundConfigData[] m_groundsScene1;
    [SerializeField]
    GroundConfigData[] m_groundsScene2;
    [SerializeField]
    GroundConfigData[] m_groundsScene3;
    [SerializeField]
    GroundConfigData[] m_groundsScene4;
    [SerializeField]
    GroundConfigData[] m_groundsScene5;
    /// <summary>
    /// Object entries per scene; their order must match the lists in m_operationObjectsBuffer for
    /// Save to pair them up.
    /// </summary>
    [SerializeField]
    OperationObjectConfigData[] m_operationObjectsScene1;
    [SerializeField]
    OperationObjectConfigData[] m_operationObjectsScene2;
    [SerializeField]
    OperationObjectConfigData[] m_operationObjectsScene3;
    [SerializeField]
    OperationObjectConfigData[] m_operationObjectsScene4;
    [SerializeField]
    OperationObjectConfigData[] m_operationObjectsScene5;
    [SerializeField]
    GroundConfigData[] m_foregroundsScene1;
    [SerializeField]
    GroundConfigData[] m_foregroundsScene2;
    [SerializeField]
    GroundConfigData[] m_foregroundsScene3;
    [SerializeField]
    GroundConfigData[] m_foregroundsScene4;
    [SerializeField]
    GroundConfigData[] m_foregroundsScene5;
    /// <summary>
    /// Resource names under Config, without extension; one is picked at random when no path is
    /// stored. Empty means the fixed default.
    /// </summary>
    [SerializeField]
    string[] m_configs;
    /// <summary>
    /// When false and no path is stored, no config is loaded and the serialized arrays are used as
    /// they are.
    /// </summary>
    [SerializeField]
    bool m_loadFromConfig = true;

    /// <summary>
    /// Live objects per scene in creation order; filled in Start and read by Save.
    /// </summary>
    Dictionary<Scene, List<OperationObject>> m_operationObjectsBuffer = new Dictionary<Scene, List<OperationObject>>();

    /// <summary>
    /// One named display placed at a position, used for backgrounds, grounds and foregrounds alike.
    /// </summary>
    [System.Serializable]
    class GroundConfigData
    {
        public string name;
        public Vector3 position;
    }

    /// <summary>
    /// Starting values for one operation object as read from XML; only position and shadow type are
    /// read back from here by Save.
    /// </summary>
    [System.Serializable]
    class OperationObjectConfigData
    {
        public Vector3 position;
        public OperationObjectShadow.ShadowType shadowType;
        public OperationObjectBaseType baseType;
        public OperationObjectBuildType buildType;
        public int leftWoodCount;
        public OperationObjectResourceType resourceType;
        public int leftResourceCount;
    }
}
