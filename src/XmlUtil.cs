using System.Globalization;
using System.Xml;

/// <summary>
/// Reading helpers for the game's XML files, called both as static methods and as extension
/// methods. A missing attribute reads as null, 0 or false; callers test optional ones with HasAttr.
/// </summary>
static class XmlUtil
{
    /// <summary>
    /// The first child element with the given name, or null.
    /// </summary>
    public static XmlNode GetChild(this XmlNode parent, string name)
    {
        foreach (XmlNode child in parent.ChildNodes)
        {
            if (child.NodeType == XmlNodeType.Element && child.Name == name)
            {
                return child;
            }
        }
        return null;
    }

    public static bool HasAttr(this XmlNode node, string name)
    {
        return node.Attributes != null && node.Attributes[name] != null;
    }

    public static string GetAttrString(this XmlNode node, string name)
    {
        return HasAttr(node, name) ? node.Attributes[name].Value : null;
    }

    public static int GetAttrInt(this XmlNode node, string name)
    {
        return HasAttr(node, name) ? int.Parse(GetAttrString(node, name)) : 0;
    }

    /// <summary>
    /// Parsed with the invariant culture, as the data files and the record writer use it.
    /// </summary>
    public static float GetAttrFloat(this XmlNode node, string name)
    {
        return HasAttr(node, name) ? float.Parse(GetAttrString(node, name), CultureInfo.InvariantCulture) : 0f;
    }

    public static bool GetAttrBool(this XmlNode node, string name)
    {
        return HasAttr(node, name) && bool.Parse(GetAttrString(node, name));
    }
}
