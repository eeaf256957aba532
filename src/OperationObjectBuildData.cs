/*
 * Holds the upgrade and demolition rules for operation objects. It records which build types each
 * base type or build type can turn into, optional cost overrides for each such step, and what a
 * build type becomes when destroyed. Awake registers the component as the singleton. It then
 * optionally replaces the inspector-serialized arrays with data parsed from the game_data XML
 * resource, and logs any duplicate keys. Load runs before CheckData, so duplicates coming from the
 * XML are reported too. Lookups scan the arrays linearly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

internal class OperationObjectBuildData : MonoBehaviour
{
	/// <summary>
	/// Steps reachable from an unbuilt base type, one entry per base type; filled in the inspector
	/// or rebuilt by LoadBuildData.
	/// </summary>
	[SerializeField]
	private BaseTypeBuildData[] m_baseTypeBuildDatas;

	/// <summary>
	/// Same shape keyed by build type, giving the upgrades available from an already-built object.
	/// </summary>
	[SerializeField]
	private BuildTypeBuildData[] m_buildTypeBuildDatas;

	/// <summary>
	/// Pairs a build type with the build type it turns into when destroyed.
	/// </summary>
	[SerializeField]
	private BuildTypeDestroyData[] m_destroyBuildDatas;

	/// <summary>
	/// When true, Awake discards whatever the inspector set in all three arrays and uses the XML
	/// config instead.
	/// </summary>
	[SerializeField]
	private bool m_loadFromConfig = true;

	public static OperationObjectBuildData Singleton { get; private set; }

	private void Awake()
	{
		// Asserts this is the first instance before registering it.
		AssertUtil.Assert(Singleton == null);
		Singleton = this;
		if (this.m_loadFromConfig)
		{
			this.Load();
		}
		// Runs after Load so it validates whichever data is actually in use.
		this.CheckData();
	}

	private void CheckData()
	{
		// Compares every pair once, so a key present three times logs three errors (pairs 0-1,
		// 0-2, 1-2). An empty array gives Length - 1 = -1, so the loop is skipped.
		for (int i = 0; i < this.m_baseTypeBuildDatas.Length - 1; i++)
		{
			int j = i + 1;
			while (j < this.m_baseTypeBuildDatas.Length)
			{
				if (this.m_baseTypeBuildDatas[i].baseType == this.m_baseTypeBuildDatas[j].baseType)
				{
					UnityEngine.Debug.LogError("Multi build data define found : " + this.m_baseTypeBuildDatas[i].baseType);
				}
				j++;
			}
		}
		for (int k = 0; k < this.m_buildTypeBuildDatas.Length - 1; k++)
		{
			int l = k + 1;
			while (l < this.m_buildTypeBuildDatas.Length)
			{
				if (this.m_buildTypeBuildDatas[k].buildType == this.m_buildTypeBuildDatas[l].buildType)
				{
					UnityEngine.Debug.LogError("Multi build data define found : " + this.m_buildTypeBuildDatas[k].buildType);
				}
				l++;
			}
		}
		// Destroy entries are keyed only by their source build type, so two entries for one source
		// are reported here.
		for (int m = 0; m < this.m_destroyBuildDatas.Length - 1; m++)
		{
			int n = m + 1;
			while (n < this.m_destroyBuildDatas.Length)
			{
				if (this.m_destroyBuildDatas[m].buildType == this.m_destroyBuildDatas[n].buildType)
				{
					UnityEngine.Debug.LogError("Multi destroy data define found : " + this.m_destroyBuildDatas[m].buildType);
				}
				n++;
			}
		}
	}

	/// <summary>
	/// Returns the targets of the first entry for baseType in configured order. It returns null
	/// when no entry exists, but an empty array when the entry lists no targets.
	/// </summary>
	public OperationObjectBuildType[] GetNextBuildTypes(OperationObjectBaseType baseType)
	{
		int i = 0;
		while (i < this.m_baseTypeBuildDatas.Length)
		{
			if (this.m_baseTypeBuildDatas[i].baseType == baseType)
			{
				List<OperationObjectBuildType> list = new List<OperationObjectBuildType>();
				for (int j = 0; j < this.m_baseTypeBuildDatas[i].buildInfos.Length; j++)
				{
					list.Add(this.m_baseTypeBuildDatas[i].buildInfos[j].buildType);
				}
				return list.ToArray();
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Same lookup as the base-type overload, keyed by an existing build type; null again means no
	/// entry at all.
	/// </summary>
	public OperationObjectBuildType[] GetNextBuildTypes(OperationObjectBuildType buildType)
	{
		int i = 0;
		while (i < this.m_buildTypeBuildDatas.Length)
		{
			if (this.m_buildTypeBuildDatas[i].buildType == buildType)
			{
				List<OperationObjectBuildType> list = new List<OperationObjectBuildType>();
				for (int j = 0; j < this.m_buildTypeBuildDatas[i].buildInfos.Length; j++)
				{
					list.Add(this.m_buildTypeBuildDatas[i].buildInfos[j].buildType);
				}
				return list.ToArray();
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Starts from a freshly constructed result, so an unmatched pair returns that type's defaults.
	/// The outer loop does not stop at a match, so a later duplicate entry that also lists
	/// nextBuildType overwrites an earlier one. A field copied from the config is -1 when the XML
	/// omitted that attribute.
	/// </summary>
	public OperationObjectBuildOverrideCostData GetBuildOverrideCostData(OperationObjectBaseType baseType, OperationObjectBuildType nextBuildType)
	{
		OperationObjectBuildOverrideCostData result = new OperationObjectBuildOverrideCostData();
		for (int i = 0; i < this.m_baseTypeBuildDatas.Length; i++)
		{
			if (this.m_baseTypeBuildDatas[i].baseType == baseType)
			{
				for (int j = 0; j < this.m_baseTypeBuildDatas[i].buildInfos.Length; j++)
				{
					if (this.m_baseTypeBuildDatas[i].buildInfos[j].buildType == nextBuildType)
					{
						result.OverrideBuildMoneyCost = this.m_baseTypeBuildDatas[i].buildInfos[j].overrideBuildMoneyCost;
						result.OverrideBuildRoundCost = this.m_baseTypeBuildDatas[i].buildInfos[j].overrideBuildRoundCost;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Mirrors the base-type overload; the inner break only ends the scan of one entry's build
	/// infos.
	/// </summary>
	public OperationObjectBuildOverrideCostData GetBuildOverrideCostData(OperationObjectBuildType buildType, OperationObjectBuildType nextBuildType)
	{
		OperationObjectBuildOverrideCostData result = new OperationObjectBuildOverrideCostData();
		for (int i = 0; i < this.m_buildTypeBuildDatas.Length; i++)
		{
			if (this.m_buildTypeBuildDatas[i].buildType == buildType)
			{
				for (int j = 0; j < this.m_buildTypeBuildDatas[i].buildInfos.Length; j++)
				{
					if (this.m_buildTypeBuildDatas[i].buildInfos[j].buildType == nextBuildType)
					{
						result.OverrideBuildMoneyCost = this.m_buildTypeBuildDatas[i].buildInfos[j].overrideBuildMoneyCost;
						result.OverrideBuildRoundCost = this.m_buildTypeBuildDatas[i].buildInfos[j].overrideBuildRoundCost;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns None both when no entry exists and when the entry's target failed to parse in
	/// LoadDestroyType.
	/// </summary>
	public OperationObjectBuildType GetDestroyedBuildType(OperationObjectBuildType buildType)
	{
		int i = 0;
		while (i < this.m_destroyBuildDatas.Length)
		{
			if (this.m_destroyBuildDatas[i].buildType == buildType)
			{
				return this.m_destroyBuildDatas[i].destroyedType;
			}
			i++;
		}
		return OperationObjectBuildType.None;
	}

	private void Load()
	{
		// Reads the text asset from the Resources folder at Config/game_data; a missing asset
		// trips the assert.
		TextAsset textAsset = Resources.Load<TextAsset>("Config/game_data");
		AssertUtil.Assert(textAsset != null);
		XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
		// Keeps whitespace and comment nodes out of the ChildNodes loops below, which read a name
		// attribute from every child.
		xmlReaderSettings.IgnoreWhitespace = true;
		xmlReaderSettings.IgnoreComments = true;
		using (XmlReader xmlReader = XmlReader.Create(new StringReader(textAsset.text), xmlReaderSettings))
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(xmlReader);
			XmlNode child = XmlUtil.GetChild(xmlDocument, "game_data");
			AssertUtil.Assert(child != null);
			// Both sections sit directly under the game_data root element.
			this.LoadBuildData(XmlUtil.GetChild(child, "build_data"));
			this.LoadDestroyData(XmlUtil.GetChild(child, "destroy_data"));
		}
	}

	private void LoadBuildData(XmlNode buildData)
	{
		List<BaseTypeBuildData> list = new List<BaseTypeBuildData>();
		List<BuildTypeBuildData> list2 = new List<BuildTypeBuildData>();
		XmlNodeList childNodes = buildData.ChildNodes;
		for (int i = 0; i < childNodes.Count; i++)
		{
			// One name attribute is parsed both as a base type and as a build type, and which
			// parse succeeds decides the array the entry goes into.
			string attrString = XmlUtil.GetAttrString(childNodes[i], "name");
			OperationObjectBaseType operationObjectBaseType = OperationObjectTypeHelper.ParseBaseType(attrString);
			OperationObjectBuildType operationObjectBuildType = OperationObjectTypeHelper.ParseBuildType(attrString);
			// Names matching neither type are logged and skipped rather than aborting the load.
			if (operationObjectBaseType == OperationObjectBaseType.None && operationObjectBuildType == OperationObjectBuildType.None)
			{
				UnityEngine.Debug.LogWarning("Unknown build data type name : " + attrString);
			}
			else
			{
				// A name that parses as both kinds would be ambiguous, so that case is asserted
				// against.
				AssertUtil.Assert(operationObjectBaseType == OperationObjectBaseType.None || operationObjectBuildType == OperationObjectBuildType.None);
				if (operationObjectBaseType != OperationObjectBaseType.None)
				{
					BaseTypeBuildData baseTypeBuildData = new BaseTypeBuildData();
					baseTypeBuildData.baseType = operationObjectBaseType;
					baseTypeBuildData.buildInfos = this.LoadBuildInfos(childNodes[i]).ToArray();
					list.Add(baseTypeBuildData);
				}
				else
				{
					BuildTypeBuildData buildTypeBuildData = new BuildTypeBuildData();
					buildTypeBuildData.buildType = operationObjectBuildType;
					buildTypeBuildData.buildInfos = this.LoadBuildInfos(childNodes[i]).ToArray();
					list2.Add(buildTypeBuildData);
				}
			}
		}
		// Replaces the arrays wholesale, so inspector data never mixes with config data.
		this.m_baseTypeBuildDatas = list.ToArray();
		this.m_buildTypeBuildDatas = list2.ToArray();
	}

	/// <summary>
	/// Each child node is one reachable target, with optional cost overrides.
	/// </summary>
	private List<BuildInfo> LoadBuildInfos(XmlNode fromTypeNode)
	{
		List<BuildInfo> list = new List<BuildInfo>();
		XmlNodeList childNodes = fromTypeNode.ChildNodes;
		for (int i = 0; i < childNodes.Count; i++)
		{
			string attrString = XmlUtil.GetAttrString(childNodes[i], "name");
			OperationObjectBuildType operationObjectBuildType = OperationObjectTypeHelper.ParseBuildType(attrString);
			// Unparseable targets are logged and dropped, which shortens the returned list.
			if (operationObjectBuildType == OperationObjectBuildType.None)
			{
				UnityEngine.Debug.LogWarning("Incorrect build data to type set : " + attrString);
			}
			else
			{
				BuildInfo buildInfo = new BuildInfo();
				buildInfo.buildType = operationObjectBuildType;
				// Absent attributes leave the BuildInfo defaults of -1.
				if (XmlUtil.HasAttr(childNodes[i], "override_build_money_cost"))
				{
					buildInfo.overrideBuildMoneyCost = XmlUtil.GetAttrFloat(childNodes[i], "override_build_money_cost");
				}
				if (XmlUtil.HasAttr(childNodes[i], "override_build_round_cost"))
				{
					buildInfo.overrideBuildRoundCost = XmlUtil.GetAttrInt(childNodes[i], "override_build_round_cost");
				}
				list.Add(buildInfo);
			}
		}
		return list;
	}

	private void LoadDestroyData(XmlNode destroyNode)
	{
		List<BuildTypeDestroyData> list = new List<BuildTypeDestroyData>();
		XmlNodeList childNodes = destroyNode.ChildNodes;
		for (int i = 0; i < childNodes.Count; i++)
		{
			string attrString = XmlUtil.GetAttrString(childNodes[i], "name");
			OperationObjectBuildType operationObjectBuildType = OperationObjectTypeHelper.ParseBuildType(attrString);
			if (operationObjectBuildType == OperationObjectBuildType.None)
			{
				UnityEngine.Debug.LogWarning("Incorrect destroy data from type set : " + attrString);
			}
			else
			{
				// Built even when LoadDestroyType fails, so the entry exists with destroyedType
				// None.
				BuildTypeDestroyData buildTypeDestroyData = new BuildTypeDestroyData();
				buildTypeDestroyData.buildType = operationObjectBuildType;
				buildTypeDestroyData.destroyedType = this.LoadDestroyType(childNodes[i]);
				list.Add(buildTypeDestroyData);
			}
		}
		this.m_destroyBuildDatas = list.ToArray();
	}

	private OperationObjectBuildType LoadDestroyType(XmlNode fromTypeNode)
	{
		XmlNodeList childNodes = fromTypeNode.ChildNodes;
		// Exactly one child is required; zero or several children log a warning and yield None.
		if (childNodes.Count != 1)
		{
			UnityEngine.Debug.LogWarning("Do not support multi-destroy types");
			return OperationObjectBuildType.None;
		}
		string attrString = XmlUtil.GetAttrString(childNodes[0], "name");
		OperationObjectBuildType result = OperationObjectTypeHelper.ParseBuildType(attrString);
		// A failed parse is logged but None is still returned and stored.
		if (result == OperationObjectBuildType.None)
		{
			UnityEngine.Debug.LogWarning("Incorrect destroy data to type : " + attrString);
		}
		return result;
	}

	[Serializable]
	private class BuildInfo
	{
		public OperationObjectBuildType buildType;

		public float overrideBuildMoneyCost = -1f;

		public int overrideBuildRoundCost = -1;
	}

	[Serializable]
	private class BaseTypeBuildData
	{
		public OperationObjectBaseType baseType;

		public BuildInfo[] buildInfos;
	}

	[Serializable]
	private class BuildTypeBuildData
	{
		public OperationObjectBuildType buildType;

		public BuildInfo[] buildInfos;
	}

	[Serializable]
	private class BuildTypeDestroyData
	{
		public OperationObjectBuildType buildType;

		public OperationObjectBuildType destroyedType;
	}
}
