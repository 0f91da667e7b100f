/*
 * Holds localized strings keyed by id. It picks the display language from the system language at
 * construction, mapping the Chinese variants to cn and every other language to en. InitText must
 * fill the table before GetText is called, because texts stays null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextManager : Manager<TextManager>
{
    LanguageType m_languageType;

    protected Dictionary<string, TextData> texts;
    public LanguageType LanguageType { get { return m_languageType; } }

    public TextManager()
    {
        ReadLanguage();
    }

    public void ReadLanguage()
    {
        string systemLanguage = Application.systemLanguage.ToString();
        if (systemLanguage.CompareTo("ChineseSimplified") == 0 || systemLanguage.CompareTo("ChineseTraditional") == 0 || systemLanguage.CompareTo("Chinese") == 0)
        {
            m_languageType = LanguageType.cn;
        }
        else
        {
            m_languageType = LanguageType.en;
        }
    }

    //修改语言
    public static void SetLanguageType(LanguageType newType)
    {
        Singleton<TextManager>.Instance.m_languageType = newType;
    }

    //获取文本
    public static string GetText(string id)
    {
        return Singleton<TextManager>.Instance.GetTextInner(id);
    }

    private string GetTextInner(string id)
    {
        if (texts.ContainsKey(id))
        {
            // The enum's integer value picks the slot, matching InitText, which stores the Cn text
            // at 0 and the En text at 1.
            return texts[id].lang[(int)m_languageType];
        }
        // A missing id returns a visible placeholder ending with that id instead of throwing.
        return "缺少文本:" + id;
    }

    //初始化游戏语言文本
    public void InitText(object data)
    {
        texts = new Dictionary<string, TextData>();
        var table = (CfgData<Config>)data;
        foreach (string id in table.Keys)
        {
            Config config = table.GetCfgData(id);
            TextData td = new TextData
            {
                id = config.Id,
            };
            td.lang[0] = config.GetData("Cn");
            td.lang[1] = config.GetData("En");
            texts[id] = td;
        }
    }
}
