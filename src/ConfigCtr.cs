using System.Xml;

/// <summary>
/// 配置数据基类
/// </summary>
public abstract class ConfigCtr
{
    protected delegate void LoadDelegate(XmlElement element);

    /// <summary>
    /// 加载配置函数
    /// </summary>
    /// <param name="xmlNodeList"></param>
    protected void LoadCfg(XmlNodeList xmlNodeList)
    {
        // Every node must be an element, because the foreach cast throws on comment or text nodes.
        foreach (XmlElement element in xmlNodeList)
        {
            LoadFunc(element);
        }
    }

    /// <summary>
    /// 配置加载函数
    /// </summary>
    /// <param name="element"></param>
    protected abstract void LoadFunc(XmlElement element);
}
