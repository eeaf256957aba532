/*
 * Owns the collectible cards. Awake fills the card list from the saved XML under the persistent
 * data path if that file exists, or else from the bundled resource, and then logs bad or duplicate
 * entries. Start turns each entry into a card object through the card UI and subscribes to the
 * game's turn events. At each turn begin, the power, carbon and pollution influences of the
 * enabled cards are scaled and pushed into Game and CarbonManager. EnableCard flips a card, marks
 * it new for the current turn, rewrites the save file and raises OnCardEnable.
 */
using System.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

class CardManager : MonoBehaviour
{
    /// <summary>
    /// One card entry, loaded from XML or set in the inspector; Start creates one card object per
    /// entry, in array order.
    /// </summary>
    [Serializable]
    class CardConfig
    {
        public CardType type;
        public int id;
        public bool enable;
    }

    [SerializeField]
    CardConfig[] m_cards;

    [SerializeField]
    GameCardUI m_cardUI;

    /// <summary>
    /// Multiplier from GetAdditionFactor when every card of a card's type is enabled but the whole
    /// collection is not.
    /// </summary>
    [SerializeField]
    float m_partialCompleteAddition = 2.0f;

    /// <summary>
    /// Multiplier when every card in the collection is enabled; it wins over the partial one.
    /// </summary>
    [SerializeField]
    float m_wholeCompleteAddition = 3.0f;

    /// <summary>
    /// When false, Awake skips both XML loads and m_cards keeps its inspector values.
    /// </summary>
    [SerializeField]
    bool m_loadFromConfig = true;


    /// <summary>
    /// Turns power influence into a fraction shown as a percentage: an influence of 10 at
    /// multiplier 1 gives 10 × 0.0014286 ≈ 0.0143, displayed as "1.4%".
    /// </summary>
    [SerializeField]
    float m_cardPowerSaveFactor = 0.0014286f;

    [SerializeField]
    float m_cardCarbonSaveFactor = 0.0005455f;

    [SerializeField]
    float m_cardPollutionReduceFactor = 2.439E-2f;

    /// <summary>
    /// Card objects created by Start, in m_cards order; lookups, completeness and the save file all
    /// read this list.
    /// </summary>
    List<GameObject> m_cardGameObjects = new List<GameObject>();

    /// <summary>
    /// Cards enabled since the last turn-pre event; they carry the new marker and feed the count
    /// badges.
    /// </summary>
    List<Card> m_currentEnabledCards = new List<Card>();

    public event Action<Card> OnCardEnable;

    public static CardManager Singleton { get; private set; }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        if (m_loadFromConfig)
        {
            // Save writes this same path, so after any EnableCard call the saved states replace
            // the bundled resource on the next run.
            String configPath = Application.persistentDataPath + "/card_config.xml";
            if (File.Exists(configPath))
            {
                Load(configPath);
            }
            else
            {
                Load();
            }
        }

        // Runs whether or not XML was loaded, so inspector-set entries are checked too.
        CheckData();
    }

    /// <summary>
    /// Only logs; an entry with type Unknown, an id of zero or less, or a repeated type and id pair
    /// stays in m_cards and still gets a card object, and GetCard then finds only the first of a
    /// duplicate pair.
    /// </summary>
    void CheckData()
    {
        // The inner loop compares each card with all later ones.
        for (int i = 0; i < m_cards.Length; ++i)
        {
            if (m_cards[i].type == CardType.Unknown || m_cards[i].id <= 0)
            {
                Debug.LogError( "Incorrect card type setting : " + m_cards[i].type + "|" + m_cards[i].id );
            }

            for (int j = i + 1; j < m_cards.Length; ++j)
            {
                if (m_cards[i].type == m_cards[j].type && m_cards[i].id == m_cards[j].id)
                {
                    Debug.LogError( "Multi-card define : " + m_cards[i].type + "|" + m_cards[i].id);
                }
            }

        }
    }


    void Start()
    {
        for (int i = 0; i < m_cards.Length; ++i)
        {
            CreateCard(m_cards[i].type, m_cards[i].id, m_cards[i].enable);
        }

        Game.Singleton.OnNextTurnPreEvent += OnNextTurnPreEvent;
        Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
        Game.Singleton.OnNextTurnPostEvent += OnNextTurnPostEvent;

        // Same sum as each turn begin, but here the values are only shown, not applied to Game or
        // CarbonManager.
        float powerSave = 0.0f;
        float carbonSave = 0.0f;
        float pollutionReduce = 0.0f;
        CollectCardData(ref powerSave, ref carbonSave, ref pollutionReduce);
        m_cardUI.PowerSave = string.Format("{0:F1}%", powerSave * 100.0f);
        m_cardUI.CarbonSave = string.Format("{0:F1}%", carbonSave * 100.0f);
        m_cardUI.PollutionReduce = string.Format("{0:F1}", pollutionReduce );
    }

    /// <summary>
    /// Drops the new markers so that m_currentEnabledCards collects only cards enabled between this
    /// event and the next post event.
    /// </summary>
    void OnNextTurnPreEvent()
    {
        for (int i = 0; i < m_currentEnabledCards.Count; ++i)
        {
            m_currentEnabledCards[i].EnableNewIndicator(false);
        }

        m_currentEnabledCards.Clear();
    }

    void OnNextTurnPostEvent()
    {
        // ShowCardUI zeroes the card indicator each time, so UpdateIndicator must run after it;
        // the UI object is active only around ResetCards and ends hidden.
        ShowCardUI(true);
        m_cardUI.ResetCards();
        ShowCardUI(false);

        for(int i = 0; i < m_currentEnabledCards.Count; ++i)
        {
            m_currentEnabledCards[i].EnableNewIndicator(true);
        }

        UpdateIndicator();
    }

    void UpdateIndicator()
    {
        Game.Singleton.SetIndicator(GameMode.Card, m_currentEnabledCards.Count);
        
        // One slot for each CardType value 0 through 5, the range ParseCardType accepts; for
        // example, two Environment cards enabled this turn put 2 in that type's slot.
        int[] counts = new int[6];
        for(int i = 0; i < m_currentEnabledCards.Count; ++i)
        {
            counts[(int)m_currentEnabledCards[i].Data.Type]++;
        }

        for(int i = 0; i < counts.Length; ++i)
        {
            m_cardUI.SetIndicator((CardType)i, counts[i]);
        }
    }

    void OnNextTurnBeginEvent()
    {
        float powerSave = 0.0f;
        float carbonSave = 0.0f;
        float pollutionReduce = 0.0f;
        CollectCardData(ref powerSave, ref carbonSave, ref pollutionReduce);

        // The asserts keep the power and carbon totals within 0 to 1, so influences and factors
        // must be set so that all enabled cards together cannot pass 100%.
        AssertUtil.Assert(powerSave >= 0.0f && powerSave <= 1.0f);
        Game.Singleton.UpdatePowerCostFactor(-powerSave);

        AssertUtil.Assert(carbonSave >= 0.0f && carbonSave <= 1.0f);
        CarbonManager.Singleton.UpdateCarbonCostFactor(-carbonSave);

        Game.Singleton.UpdatePollution(-pollutionReduce );

        m_cardUI.PowerSave = string.Format("{0:F1}%", powerSave * 100.0f);
        m_cardUI.CarbonSave = string.Format("{0:F1}%", carbonSave * 100.0f);
        m_cardUI.PollutionReduce = string.Format("{0:F1}", pollutionReduce);
    }

    /// <summary>
    /// Adds into the caller's totals and does not reset them, so callers start each at zero.
    /// Example: PowerInfluence 10 on a card whose whole type is enabled, but not the whole
    /// collection, gets multiplier 2 and adds 10 × 2 × 0.0014286 ≈ 0.0286, shown as "2.9%".
    /// </summary>
    void CollectCardData(ref float powerSave, ref float carbonSave, ref float pollutionReduce)
    {
        for (int i = 0; i < m_cardGameObjects.Count; ++i)
        {
            Card card = m_cardGameObjects[i].GetComponent<Card>();
            if (card.Enabled)
            {
                CardData data = card.Data;
                float factor = GetAdditionFactor(data.Type);

                powerSave += data.PowerInfluence * factor * m_cardPowerSaveFactor;
                carbonSave += data.CarbonInfluence * factor * m_cardCarbonSaveFactor;
                pollutionReduce += data.PollutionInfluence * factor * m_cardPollutionReduceFactor;
            }
        }
    }

    /// <summary>
    /// Before Start has created the card objects, GetCard finds nothing and the loaded entry
    /// answers instead, which covers events that ask during their own Start; a pair absent from
    /// both fails the assert.
    /// </summary>
    public bool IsCardEnabled(CardType type, int id)
    {
        Card card = GetCard(type, id);
        if(card == null)
        {
            CardConfig config = GetCardConfig(type, id);
            AssertUtil.Assert(config != null);
            return config.enable;
        }
        return card.Enabled;
    }

    /// <summary>
    /// The card must already exist. Disabling also rewrites the save file, but it neither marks the
    /// card new nor raises OnCardEnable.
    /// </summary>
    public void EnableCard(CardType type, int id, bool enable = true)
    {
        Card card = GetCard(type, id);
        AssertUtil.Assert(card != null);
        card.Enabled = enable;

        // Only an enabled card not yet listed counts for the new-card indicators.
        if (enable && !m_currentEnabledCards.Contains(card))
        {
            m_currentEnabledCards.Add(card);
        }

        // Runs on every call and rewrites the whole file from the current card objects.
        Save();

        if (enable && OnCardEnable != null)
        {
            OnCardEnable(card);
        }
    }

    /// <summary>
    /// Fraction of created cards that are enabled, e.g. 3 of 12 gives 0.25; with no cards the float
    /// division 0/0 gives NaN.
    /// </summary>
    public float GetAllCompleteness()
    {
        float completeCount = 0.0f;
        for (int i = 0; i < m_cardGameObjects.Count; ++i)
        {
            Card card = m_cardGameObjects[i].GetComponent<Card>();
            if (card.Enabled)
            {
                completeCount++;
            }
        }

        return completeCount / m_cardGameObjects.Count;
    }

    /// <summary>
    /// Same fraction for one type; in GetAdditionFactor the type comes from an enabled card, so the
    /// type count is at least 1 there.
    /// </summary>
    public float GetTypeCompleteness(CardType type)
    {
        float typeCount = 0;
        float completeCount = 0;
        for (int i = 0; i < m_cardGameObjects.Count; ++i)
        {
            Card card = m_cardGameObjects[i].GetComponent<Card>();
            CardData data = card.Data;
            if (data.Type == type)
            {
                typeCount++;

                if(card.Enabled)
                {
                    completeCount++;
                }
            }
        }

        return completeCount / typeCount;
    }

    Card GetCard(CardType type, int id)
    {
        for (int i = 0; i < m_cardGameObjects.Count; ++i)
        {
            Card card = m_cardGameObjects[i].GetComponent<Card>();
            CardData data = card.Data;
            if (data.Type == type && data.Id == id)
            {
                return card;
            }
        }
        return null;
    }

    CardConfig GetCardConfig(CardType type, int id)
    {
        for(int i = 0; i < m_cards.Length; ++i)
        {
            if(m_cards[i].type == type && m_cards[i].id == id)
            {
                return m_cards[i];
            }
        }
        return null;
    }

    GameObject CreateCard(CardType type, int id, bool enable)
    {
        CardData data = CardDataManager.Singleton.GetCardData(type, id);
        GameObject cardObj = m_cardUI.CreateCard(data);
        m_cardGameObjects.Add(cardObj);

        cardObj.GetComponent<Card>().Enabled = enable;

        return cardObj;
    }

    public void ShowCardUI(bool show)
    {
        m_cardUI.gameObject.SetActive(show);
        Game.Singleton.SetIndicator(GameMode.Card, 0);
    }

    /// <summary>
    /// Resource paths omit the extension and are relative to a Resources folder; a missing asset
    /// fails the assert.
    /// </summary>
    void Load()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Config/card_config");
        AssertUtil.Assert(textAsset != null);

        // With whitespace and comments ignored, only element nodes stay under card_config, so
        // LoadCards can treat every child as a card.
        XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
        using (XmlReader xmlReader = XmlReader.Create(new StringReader(textAsset.text), settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);

            XmlNode configNode = XmlUtil.GetChild(doc, "card_config");
            m_cards = LoadCards(configNode).ToArray();
        }
    }

    void Load(string configPath)
    {
        XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
        using (XmlReader xmlReader = XmlReader.Create(configPath, settings))
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);

            XmlNode configNode = XmlUtil.GetChild(doc, "card_config");
            m_cards = LoadCards(configNode).ToArray();
        }
    }

    List<CardConfig> LoadCards(XmlNode configNode)
    {
        List<CardConfig> cards = new List<CardConfig>();
        XmlNodeList cardList = configNode.ChildNodes;
        for (int i = 0; i < cardList.Count; ++i)
        {
            cards.Add(LoadCard(cardList[i]));
        }
        return cards;
    }

    /// <summary>
    /// An unrecognised type string becomes CardType.Unknown, which CheckData then reports.
    /// </summary>
    CardConfig LoadCard(XmlNode cardNode)
    {
        return new CardConfig
        {
            type = CardTypeHelper.ParseCardType(XmlUtil.GetAttrString(cardNode, "type")),
            id = XmlUtil.GetAttrInt(cardNode, "id"),
            enable = XmlUtil.GetAttrBool(cardNode, "enable")
        };
    }

    /// <summary>
    /// Writes one card element for each created card object and replaces the whole file.
    /// </summary>
    void Save()
    {
        XmlDocument doc = new XmlDocument();

        XmlElement node = doc.CreateElement("card_config");
        doc.AppendChild(node);

        for (int i = 0; i < m_cardGameObjects.Count; ++i)
        {
            SaveCard(doc, node, m_cardGameObjects[i].GetComponent<Card>());
        }

        String configPath = Application.persistentDataPath + "/card_config.xml";

        using (var textWriter =
            new XmlTextWriter(configPath, new UTF8Encoding(false)))
        {
            textWriter.Formatting = Formatting.Indented;
            doc.Save(textWriter);
        }
    }

    /// <summary>
    /// The type name goes out through ToString and comes back through ParseCardType's
    /// case-insensitive name match.
    /// </summary>
    void SaveCard(XmlDocument doc, XmlElement parent, Card card)
    {
        CardData data = card.Data;

        XmlElement node = doc.CreateElement("card");
        node.SetAttribute("type", data.Type.ToString());
        node.SetAttribute("id", data.Id.ToString());
        node.SetAttribute("enable", card.Enabled ? "true" : "false");
        parent.AppendChild(node);
    }

    /// <summary>
    /// The whole collection is checked first, so full completion gives 3.0 by default even though
    /// every type is then complete too; a fully enabled type in an unfinished collection gives 2.0;
    /// otherwise 1.0.
    /// </summary>
    float GetAdditionFactor(CardType type)
    {
        if (GetAllCompleteness() >= 1.0f)
        {
            return m_wholeCompleteAddition;
        }
        else if(GetTypeCompleteness(type) >= 1.0f)
        {
            return m_partialCompleteAddition;
        }

        return 1.0f;
    }

}

static class CardTypeHelper
{
    /// <summary>
    /// Tries CardType values 0 through 5 by name, ignoring case, so "environment" matches
    /// Environment; any other string returns Unknown.
    /// </summary>
    public static CardType ParseCardType(String typeString)
    {

        for(int i = 0; i < 6; ++i)
        {
            CardType type = (CardType)i;
            if(String.Compare(typeString, type.ToString(), true) == 0)
            {
                return type;
            }
        }

        return CardType.Unknown;
    }
}
