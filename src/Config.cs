/*
 * Config stores a row's key and each of its fields as strings. CfgData fills such rows either from
 * string rows whose first row holds the field names, or from XML elements whose attributes are the
 * fields. Rows are kept by key. GetCfgData returns default, which is null for a class type, when a
 * key is absent, whereas Config.GetData throws KeyNotFoundException for an unknown field.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 配置表的一行：Id 为键，各字段按字段名取值
/// </summary>
public class Config : ICfgData
{
    private Dictionary<string, string> m_datas = new Dictionary<string, string>();

    public string Id { get; private set; }

    public void InitCfgId(string f)
    {
        Id = f;
    }

    public void InitValue(string fname, string f)
    {
        // Assigning by index lets a repeated field name keep its last value instead of throwing.
        m_datas[fname] = f;
    }

    public string GetCfgId()
    {
        return Id;
    }

    public string GetData(string field)
    {
        return m_datas[field];
    }
}

/// <summary>
/// 一张配置表，按键存放每一行
/// </summary>
public class CfgData<T> where T : ICfgData, new()
{
    private Dictionary<string, T> m_datas = new Dictionary<string, T>();

    public Dictionary<string, T>.KeyCollection Keys { get { return m_datas.Keys; } }

    public Dictionary<string, T>.ValueCollection Values { get { return m_datas.Values; } }

    /// <summary>
    /// 第一行为字段名，之后每行一条记录，第一列为键，空行跳过；没有数据时为空表
    /// </summary>
    public CfgData(List<string[]> rows)
    {
        if (rows == null)
        {
            return;
        }
        string[] names = rows[0];
        for (int i = 1; i < rows.Count; i++)
        {
            string[] row = rows[i];
            // A row whose first cell is empty, such as a blank line read as a single empty cell,
            // yields no record.
            if (row[0] == "")
            {
                continue;
            }
            T data = new T();
            data.InitCfgId(row[0]);
            // The loop stops at the shorter of the header and the row. With four names and a
            // three-cell row, fields 0 to 2 are set and the fourth stays absent; cells beyond the
            // header are dropped. The key column is also stored under names[0].
            for (int j = 0; j < names.Length && j < row.Length; j++)
            {
                data.InitValue(names[j], row[j]);
            }
            // A later row with the same key replaces the earlier one.
            m_datas[row[0]] = data;
        }
    }

    /// <summary>
    /// 每个节点一条记录，属性为字段，Id 为键
    /// </summary>
    public CfgData(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            T data = new T();
            // Each element needs an Id attribute; Id is also stored as an ordinary field by the
            // loop below.
            data.InitCfgId(node.Attributes["Id"].Value);
            foreach (XmlAttribute attr in node.Attributes)
            {
                data.InitValue(attr.Name, attr.Value);
            }
            m_datas[data.GetCfgId()] = data;
        }
    }

    public T GetCfgData(string key)
    {
        T data;
        m_datas.TryGetValue(key, out data);
        return data;
    }

    public bool ContainsCfg(string key)
    {
        return m_datas.ContainsKey(key);
    }
}
