/*
 * Supplies name, info, build and description strings for operation-object types, taken either from
 * inspector arrays or from an XML text resource. Awake checks for an earlier instance and
 * registers the Singleton. When m_loadFromConfig is set, Load then replaces both arrays with data
 * parsed from "Config/game_data". Only after that does CheckData log any duplicated types, so the
 * check covers whichever source is in use. Load reads game_data, then text_data, and
 * LoadTextConfigs sorts each "text" element into the base or build list by which parser accepts
 * its type attribute. Getters scan in order, take the first match, and otherwise return
 * "?unknown?-" plus the enum name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

internal class OperationObjectTextData : MonoBehaviour
{
    #region [Type Define]

    [Serializable]
    private class BaseTypeTextConfig
    {
        public OperationObjectBaseType baseType;
        public string nameText;
        public string infoText;
        public string descText;
    }

    [Serializable]
    private class BuildTypeTextConfig
    {
        public OperationObjectBuildType buildType;
        public string nameText;
        public string infoText;

        public string buildText;
        public string descText;
    }

    #endregion

    #region [Singleton]

    public static OperationObjectTextData Singleton
    {
        get;
        private set;
    }

    private void Awake()
    {
        AssertUtil.Assert(Singleton == null);

        Singleton = this;

        // When false, the arrays serialized in the inspector are used unchanged.
        if (m_loadFromConfig)
        {
            Load();
        }

        // Runs after loading so duplicates coming from the XML are reported too.
        CheckData();
    }

    private void CheckData()
    {
        // Each pair is compared once and every matching pair logs, so a type defined three times
        // logs three errors.
        for (int i = 0; i < m_baseTypeTextConfigs.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_baseTypeTextConfigs.Length; ++j)
            {
                if (m_baseTypeTextConfigs[i].baseType == m_baseTypeTextConfigs[j].baseType)
                {
                    Debug.LogError("Multi-define base type text : " + m_baseTypeTextConfigs[i].baseType);
                }
            }
        }

        for (int i = 0; i < m_buildTypeTextConfigs.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_buildTypeTextConfigs.Length; ++j)
            {
                if (m_buildTypeTextConfigs[i].buildType == m_buildTypeTextConfigs[j].buildType)
                {
                    Debug.LogError("Multi-define build type text : " + m_buildTypeTextConfigs[i].buildType);
                }
            }
        }
    }

    #endregion

    #region [Text Data]

    public string GetNameText(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeTextConfigs.Length; ++i)
        {
            if (m_baseTypeTextConfigs[i].baseType == baseType)
            {
                // Returned as stored; the unknown marker appears only when no entry has this type,
                // not when the entry's text is empty.
                return m_baseTypeTextConfigs[i].nameText;
            }
        }

        // The result is "?unknown?-" followed by the enum member's name, so a missing entry shows
        // up in the text instead of being blank.
        return "?unknown?-" + baseType.ToString();
    }

    public string GetNameText(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeTextConfigs.Length; ++i)
        {
            if (m_buildTypeTextConfigs[i].buildType == buildType)
            {
                return m_buildTypeTextConfigs[i].nameText;
            }
        }

        return "?unknown?-" + buildType.ToString();
    }

    public string GetInfoText(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeTextConfigs.Length; ++i)
        {
            if (m_baseTypeTextConfigs[i].baseType == baseType)
            {
                return m_baseTypeTextConfigs[i].infoText;
            }
        }

        return "?unknown?-" + baseType.ToString();
    }

    public string GetInfoText(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeTextConfigs.Length; ++i)
        {
            if (m_buildTypeTextConfigs[i].buildType == buildType)
            {
                return m_buildTypeTextConfigs[i].infoText;
            }
        }

        return "?unknown?-" + buildType.ToString();
    }

    /// <summary>
    /// Only build types have build text; base-type entries carry no such field.
    /// </summary>
    public string GetBuildText(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeTextConfigs.Length; ++i)
        {
            if (m_buildTypeTextConfigs[i].buildType == buildType)
            {
                return m_buildTypeTextConfigs[i].buildText;
            }
        }

        return "?unknown?-" + buildType.ToString();
    }

    public string GetDescText(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeTextConfigs.Length; ++i)
        {
            if (m_baseTypeTextConfigs[i].baseType == baseType)
            {
                return m_baseTypeTextConfigs[i].descText;
            }
        }

        return "?unknown?-" + baseType.ToString();
    }

    public string GetDescText(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeTextConfigs.Length; ++i)
        {
            if (m_buildTypeTextConfigs[i].buildType == buildType)
            {
                return m_buildTypeTextConfigs[i].descText;
            }
        }

        return "?unknown?-" + buildType.ToString();
    }

    #endregion

    #region [Data Loader]

    private void Load()
    {
        // The path is relative to a Resources folder and has no file extension, as Resources.Load
        // expects.
        TextAsset configTextAsset = Resources.Load<TextAsset>("Config/game_data");
        AssertUtil.Assert(configTextAsset != null);

        XmlReaderSettings settings = new XmlReaderSettings();
        // Dropping whitespace and comment nodes keeps them out of the child lists walked later.
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;

        // The XML is read from the asset's text in memory, and the reader is disposed once the
        // document is built.
        using (XmlReader xmlReader = XmlReader.Create(new StringReader(configTextAsset.text), settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);

            // Expected layout: a root game_data element with a text_data child that holds the text
            // entries.
            XmlNode gameDataNode = XmlUtil.GetChild(doc, "game_data");
            AssertUtil.Assert(gameDataNode != null);

            XmlNode textDataNode = XmlUtil.GetChild(gameDataNode, "text_data");
            AssertUtil.Assert(textDataNode != null);

            LoadTextConfigs(textDataNode);
        }
    }

    private void LoadTextConfigs(XmlNode textNode)
    {
        List<BaseTypeTextConfig> baseList = new List<BaseTypeTextConfig>();
        List<BuildTypeTextConfig> buildList = new List<BuildTypeTextConfig>();

        // Only direct children named "text" are read; any other child is skipped without a
        // message.
        XmlNodeList typeNodeList = textNode.ChildNodes;
        for (int i = 0; i < typeNodeList.Count; ++i)
        {
            if (typeNodeList[i].Name == "text")
            {
                string typeName = XmlUtil.GetAttrString(typeNodeList[i], "type");
                // The base-type parser is tried first, so a type name that both parsers accept is
                // stored as a base-type entry.
                if (OperationObjectTypeHelper.ParseBaseType(typeName) != OperationObjectBaseType.Invalid)
                {
                    baseList.Add(LoadBaseTypeTextConfig(typeNodeList[i]));
                }
                else if (OperationObjectTypeHelper.ParseBuildType(typeName) != OperationObjectBuildType.Invalid)
                {
                    buildList.Add(LoadBuildTypeTextConfig(typeNodeList[i]));
                }
                else
                {
                    // An unrecognized type is skipped with a warning rather than stopping the
                    // load.
                    Debug.LogWarning("Unknown type define : " + typeName);
                }
            }
        }

        // Replaces the serialized arrays entirely, so inspector entries are discarded when loading
        // from config.
        m_baseTypeTextConfigs = baseList.ToArray();
        m_buildTypeTextConfigs = buildList.ToArray();
    }

    private BaseTypeTextConfig LoadBaseTypeTextConfig(XmlNode typeNode)
    {
        BaseTypeTextConfig ret = new BaseTypeTextConfig();

        string className = XmlUtil.GetAttrString(typeNode, "type");
        // Parses the type name again; the caller has already checked that it is a valid base type.
        ret.baseType = OperationObjectTypeHelper.ParseBaseType(className);

        ret.nameText = XmlUtil.GetAttrString(typeNode, "name");
        ret.infoText = XmlUtil.GetAttrString(typeNode, "info");
        ret.descText = XmlUtil.GetAttrString(typeNode, "desc");

        return ret;
    }

    private BuildTypeTextConfig LoadBuildTypeTextConfig(XmlNode typeNode)
    {
        BuildTypeTextConfig ret = new BuildTypeTextConfig();

        string className = XmlUtil.GetAttrString(typeNode, "type");
        ret.buildType = OperationObjectTypeHelper.ParseBuildType(className);

        ret.nameText = XmlUtil.GetAttrString(typeNode, "name");
        ret.infoText = XmlUtil.GetAttrString(typeNode, "info");

        // The build attribute is read only for build types, matching the extra field in
        // BuildTypeTextConfig.
        ret.buildText = XmlUtil.GetAttrString(typeNode, "build");
        ret.descText = XmlUtil.GetAttrString(typeNode, "desc");

        return ret;
    }

    #endregion

    #region [Config Datas]

    [SerializeField] private BaseTypeTextConfig[] m_baseTypeTextConfigs = null;
    [SerializeField] private BuildTypeTextConfig[] m_buildTypeTextConfigs = null;

    /// <summary>
    /// Defaults to loading from the XML resource unless turned off in the inspector.
    /// </summary>
    [SerializeField] private bool m_loadFromConfig = true;

    #endregion
}
