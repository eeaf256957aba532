/*
 * Holds every card definition, read at Awake from the XML resource Config/card_data unless
 * m_loadFromConfig is off, in which case the inspector array is kept. Definitions are checked once
 * after loading; problems are logged as errors and loading still completes. Lookups by type and id
 * return a fresh CardData for each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
class CardDataManager:MonoBehaviour{
	public static CardDataManager Singleton{ get; private set;}

	[Serializable]
	class Data{
		public  CardType type;

		public int id;

		public string name;

		public string desc;
		public string tip;

		public float pollutionInfluence;

		public float powerInfluence;

		public float carbonInfluence;
	}

	[SerializeField]
	Data[] m_cardDatas;
    [SerializeField]
    bool m_loadFromConfig = true;
	void Awake(){
		AssertUtil.Assert(Singleton == null);
		Singleton = this;
        if(m_loadFromConfig) {
            Load();
        }
		CheckData();
	}
	void CheckData(){
		for(int i = 0;i < m_cardDatas.Length;i++){
			// Compares every pair once, so three cards sharing a type and id log three errors.
			if(m_cardDatas[i].type == CardType.Unknown){
				Debug.LogError("Unknown card type : " + m_cardDatas[i].name);
			}
			for(int j = i + 1;j < m_cardDatas.Length;j++){
				if(m_cardDatas[i].type == m_cardDatas[j].type &&
					m_cardDatas[i].id == m_cardDatas[j].id){
					Debug.LogError("Multi-define card id : " + m_cardDatas[i].type + ":" + m_cardDatas[i].id);
				}
			}
		}
	}
	void Load(){
		TextAsset asset = Resources.Load<TextAsset>("Config/card_data");
		AssertUtil.Assert(asset != null);
		XmlReaderSettings readerSetting = new XmlReaderSettings();
		// Whitespace and comments are dropped, so every child of card_data that LoadCards walks is
		// a card element.
		readerSetting.IgnoreWhitespace = true;
		readerSetting.IgnoreComments = true;
		using(XmlReader reader = XmlReader.Create(new StringReader(asset.text),readerSetting)){
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			XmlNode cardDataNode = XmlUtil.GetChild(document,"card_data");
			AssertUtil.Assert(cardDataNode != null);
			m_cardDatas = LoadCards(cardDataNode).ToArray();
		}
	}
	List<Data> LoadCards(XmlNode dataNode){
		List<Data> result = new List<Data>();
		XmlNodeList nodes = dataNode.ChildNodes;
		for(int i = 0;i < nodes.Count;i++){
			// One Data per child node, in document order.
			result.Add(LoadCard(nodes[i]));
		}
		return result;
	}
	Data LoadCard(XmlNode cardNode){
		Data result = new Data{
			type = CardTypeHelper.ParseCardType(XmlUtil.GetAttrString(cardNode,"type")),
			id = XmlUtil.GetAttrInt(cardNode,"id"),
			name = XmlUtil.GetAttrString(cardNode,"name"),
			desc = XmlUtil.GetAttrString(cardNode,"desc"),
			tip = XmlUtil.GetAttrString(cardNode,"tip"),
			pollutionInfluence = XmlUtil.GetAttrFloat(cardNode,"pollution"),
			powerInfluence = XmlUtil.GetAttrFloat(cardNode,"power"),
			carbonInfluence = XmlUtil.GetAttrFloat(cardNode,"carbon")
		};
		return result;
	}
	/// <summary>
	/// Linear search; returns null when no card has that type and id, so callers must check.
	/// </summary>
	public CardData GetCardData(CardType type,int id){
		for(int i = 0;i < m_cardDatas.Length;i++){
			if(m_cardDatas[i].type == type && m_cardDatas[i].id == id){
				return new CardData{
					Type = m_cardDatas[i].type,
					Id = m_cardDatas[i].id,
					Name = m_cardDatas[i].name,
					Description = m_cardDatas[i].desc,
                    Tip = m_cardDatas[i].tip,
					PollutionInfluence = m_cardDatas[i].pollutionInfluence,
					PowerInfluence = m_cardDatas[i].powerInfluence,
					CarbonInfluence = m_cardDatas[i].carbonInfluence
				};
			}
		}
		return null;
	}
}
