using System.Xml;

/// <summary>
/// 配置数据基类
/// </summary>
public abstract class ConfigCtr
{
    protected delegate void LoadDelegate(XmlElement xl1);

    /// <summary>
    /// 加载配置函数
    /// </summary>
    /// <param name="xmlNodeList"></param>
    protected void LoadCfg(XmlNodeList xmlNodeList)
    {
        // Every node must be an element, because the foreach cast throws on comment or text nodes.
        foreach (XmlElement xl1 in xmlNodeList)
        {
            LoadFunc(xl1);
        }
    }

    /// <summary>
    /// 配置加载函数
    /// </summary>
    /// <param name="xl1"></param>
    protected abstract void LoadFunc(XmlElement xl1);
}
