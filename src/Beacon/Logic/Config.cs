/*
 * Loads tab-separated text tables into lists of string rows through a lazily created singleton.
 * Readfile loads an asset from Resources under a Config folder and skips the first two lines.
 * ReadfileByData takes an already loaded asset, strips double quotes and skips only the first
 * line. ReadConfig walks the rows from Readfile and hands each two-column row to a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Beacon.Logic
{
    public sealed class Config
    {
        private static Config instance;
        public static Config Instance
        {
            // Created on first access, with no lock around the null check.
            get { if (instance == null) { instance = new Config(); } return instance; }
        }

        /// <summary>
        /// path不包含后缀名，相对于ROOT的路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<string[]> Readfile(string path)
        {
            path = "Config/" + path;
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            if (textAsset == null)
            {
                Debug.Log("配置表读取 失败：" + path);
                return null;
            }
            if (textAsset.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }
            List<string[]> _dataConfigList = new List<string[]>();
            // Dropping carriage returns makes Windows line endings split the same as Unix ones; a
            // trailing newline leaves an empty last entry, which becomes a one-cell row.
            string[] contents = textAsset.text.Replace("\r", "").Split('\n');
            // Two or fewer lines means nothing follows the skipped lines, e.g. "a\nb" returns
            // null.
            if (contents.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：" + path);
                return null;
            }
            for (int i = 2; i < contents.Length; i++)
            {
                _dataConfigList.Add(contents[i].Split('\t'));
            }
            return _dataConfigList;
        }


        public List<string[]> ReadfileByData(UnityEngine.Object data)
        {
            TextAsset textAsset = data as TextAsset;
            if (textAsset == null)
            {
                Debug.Log("配置表读取 失败：");
                return null;
            }
            if (textAsset.text.Length == 0)
            {
                Debug.Log("配置表读取 内容为空：");
                return null;
            }
            List<string[]> _dataConfigList = new List<string[]>();
            string[] contents = textAsset.text.Replace("\"", "").Replace("\r", "").Split('\n');
            if (contents.Length <= 2)
            {
                Debug.Log("配置表读取 内容为空：");
                return null;
            }
            // Starting at index 1 skips only one leading line, unlike Readfile.
            for (int i = 1; i < contents.Length; i++)
            {
                _dataConfigList.Add(contents[i].Split('\t'));
            }
            return _dataConfigList;
        }

        public void Read()
        {
        }

        public void ReadConfig(string str, Func<string[], bool> func)
        {
            var config = Readfile(str);
            if (config == null) return;
            for (int i = 0; i < config.Count; i++)
            {
                var configData = config[i];
                // Rows of any other width, including blank lines, are skipped, and the callback's
                // bool result is ignored.
                if (configData.Length == 2)
                    func(configData);
            }
        }
    }
}
