/*
 * Keeps the list of finished-game records and mirrors it to game_record.xml in the app's
 * persistent data folder. Awake registers the single instance and loads the file once. After that,
 * every AddRecord or RemoveRecord rewrites the whole file from the list, so both stay in step
 * while changes go through those two methods. Each record maps to one record element, and Load and
 * Save use the same attribute names.
 */
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Text;
using System.Xml;

/// <summary>
/// Unity adds a PersistentGameObject to this object if it lacks one.
/// </summary>
[RequireComponent(typeof(PersistentGameObject))]
class GameRecordManager : MonoBehaviour
{
    static public GameRecordManager Singleton { get; private set; }

    private readonly List<GameRecord> m_records = new List<GameRecord>();
    /// <summary>
    /// Changes made directly through this list are not written until the next AddRecord or
    /// RemoveRecord.
    /// </summary>
    public List<GameRecord> Records { get { return m_records; } }

    /// <summary>
    /// Not written to the file; it exists only while this object lives.
    /// </summary>
    public GameRecord CurrentRecord { get; set; }

    private void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        // Loading here fills Records before any Start method can read it.
        Load();
    }

    public void AddRecord(GameRecord record)
    {
        m_records.Add(record);
        Save();
    }

    public void RemoveRecord(GameRecord record)
    {
        // GameRecord does not override Equals, so this removes the first entry that is the same
        // instance. If none is found, the list is unchanged but the file is still rewritten.
        m_records.Remove(record);
        Save();
    }

    private void Load()
    {
        string path = Application.persistentDataPath + "/game_record.xml";
        // With no file the list stays empty, and the first Save creates the file.
        if (!File.Exists(path))
            return;

        XmlReaderSettings settings = new XmlReaderSettings();
        // Save writes indented XML. Dropping whitespace and comments leaves only record elements
        // under the root, so each child node goes to LoadRecord.
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;
        using (XmlReader reader = XmlReader.Create(path, settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);

            XmlNode root = XmlUtil.GetChild(doc, "game_record");
            XmlNodeList nodes = root.ChildNodes;

            for (int i = 0; i < nodes.Count; i++)
            {
                // Records keep their file order, which is the order Save wrote them in.
                m_records.Add(LoadRecord(nodes[i]));
            }
        }
    }

    private GameRecord LoadRecord(XmlNode recordNode)
    {
        GameRecord record = new GameRecord();
        record.Player = XmlUtil.GetAttrString(recordNode, "player");
        record.Happiness = XmlUtil.GetAttrFloat(recordNode, "happiness");
        record.PowerProduct = XmlUtil.GetAttrFloat(recordNode, "power_product");
        record.PowerCost = XmlUtil.GetAttrFloat(recordNode, "power_cost");
        record.Pollution = XmlUtil.GetAttrFloat(recordNode, "pollution");
        record.CityLevel = XmlUtil.GetAttrInt(recordNode, "city_level");
        record.Money = XmlUtil.GetAttrFloat(recordNode, "money");
        record.OverallScore = XmlUtil.GetAttrInt(recordNode, "overall_score");
        record.PopulationScore = XmlUtil.GetAttrInt(recordNode, "population_score");
        record.PowerScore = XmlUtil.GetAttrInt(recordNode, "power_score");
        record.PollutionScore = XmlUtil.GetAttrInt(recordNode, "pollution_score");
        record.HappinessScore = XmlUtil.GetAttrInt(recordNode, "happiness_score");
        record.EmissionScore = XmlUtil.GetAttrInt(recordNode, "emission_score");
        record.Config = XmlUtil.GetAttrString(recordNode, "config");

        return record;
    }

    private void Save()
    {
        string path = Application.persistentDataPath + "/game_record.xml";

        // The document is rebuilt from scratch each time, so the file always holds exactly the
        // current list.
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("game_record");
        doc.AppendChild(root);

        for (int i = 0; i < m_records.Count; i++)
        {
            SaveRecord(doc, root, m_records[i]);
        }

        // UTF8Encoding(false) writes no byte order mark. Opening the writer on the path replaces
        // the previous file.
        using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)))
        {
            writer.Formatting = System.Xml.Formatting.Indented;
            doc.Save(writer);
        }
    }

    private void SaveRecord(XmlDocument doc, XmlElement parent, GameRecord record)
    {
        XmlElement e = doc.CreateElement("record");
        e.SetAttribute("player", record.Player);
        // Fractions are written with the invariant culture, as XmlUtil.GetAttrFloat reads them.
        e.SetAttribute("happiness", record.Happiness.ToString(CultureInfo.InvariantCulture));
        e.SetAttribute("power_product", record.PowerProduct.ToString(CultureInfo.InvariantCulture));
        e.SetAttribute("power_cost", record.PowerCost.ToString(CultureInfo.InvariantCulture));
        e.SetAttribute("pollution", record.Pollution.ToString(CultureInfo.InvariantCulture));
        e.SetAttribute("city_level", record.CityLevel.ToString());
        e.SetAttribute("money", record.Money.ToString(CultureInfo.InvariantCulture));
        e.SetAttribute("overall_score", record.OverallScore.ToString());
        e.SetAttribute("population_score", record.PopulationScore.ToString());
        e.SetAttribute("power_score", record.PowerScore.ToString());
        e.SetAttribute("pollution_score", record.PollutionScore.ToString());
        e.SetAttribute("happiness_score", record.HappinessScore.ToString());
        e.SetAttribute("emission_score", record.EmissionScore.ToString());
        e.SetAttribute("config", record.Config);
        parent.AppendChild(e);
    }
}
