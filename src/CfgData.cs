/*
 * Parses "key,value" pair strings and loads XML configuration from text assets, returning the
 * children of the root element or wrapping them in CfgData<Config>. LoadXml and LoadConfig differ
 * only in whether the asset is looked up in Resources by path or passed in.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public struct Int2FloatPair
{
    public int key;
    public float value;
    public Int2FloatPair(string data)
    {
        // Expects "key,value", e.g. "3,1.5" gives key 3 and value 1.5; text after a second comma
        // is ignored, and float.Parse uses the current culture.
        string[] split = data.Split(',');
        key = int.Parse(split[0]);
        value = float.Parse(split[1]);
    }
}

public struct Int2StringPair
{
    public int key;
    public string value;
    public Int2StringPair(string data)
    {
        string[] split = data.Split(',');
        key = int.Parse(split[0]);
        value = split[1];
    }
}

/// <summary>
/// 配置加载类
/// </summary>
public static class ConfigLoader
{
    public static CfgData<Config> LoadConfigData(string path)
    {
        XmlNodeList ls = LoadXml(path);

        if (ls == null) return null;

        return new CfgData<Config>(ls);
    }

    /// <summary>
    /// path不包含后缀名，相对于ROOT的路径
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static XmlNodeList LoadXml(string path)
    {
        Debug.Log("读取配置路径" + path);
        XmlDocument Doc = new XmlDocument();
        // With no resolver set, external DTDs and entities are not fetched.
        Doc.XmlResolver = null;
        TextAsset text = (TextAsset)Resources.Load(path);
        if (text == null) return null;
        Doc.LoadXml(text.text);
        // If the top element is not named root, node is null and the next line throws.
        XmlNode node = Doc.SelectSingleNode("root");
        return node.ChildNodes;
    }

    public static CfgData<Config> LoadConfig(UnityEngine.Object obj)
    {
        TextAsset text = (TextAsset)obj;
        if (text == null) return null;
        XmlDocument Doc = new XmlDocument();
        Doc.XmlResolver = null;
        Doc.LoadXml(text.text);
        XmlNode node = Doc.SelectSingleNode("root");
        return new CfgData<Config>(node.ChildNodes);
    }
}

public class TextData
{
    public string id;
    public string[] lang;

    public TextData()
    {
        lang = new string[2];
    }
}
