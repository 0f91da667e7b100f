/*
 * Builds messaging, player data and text when constructed, and loads config tables by type name on
 * first request, caching each parsed table in configs. GetConfig and GetConfigGroups go through
 * that loader.
 */
using System.Collections.Generic;
using UnityEngine;
using Beacon.Logic;
using LitJson;
using System;
using System.Collections;

public class GameCenter : Singleton<GameCenter> {

    public Dictionary<string, CfgData<Config>> configs;

    public GameCenter() {
        Debug.Log("开始初始化");
        _ = Singleton<MsgManager>.Instance;
        configs = new Dictionary<string, CfgData<Config>>();

        _ = Singleton<PlayerData>.Instance;

        // The text table is loaded here, so it is cached before any other request.
        Singleton<TextManager>.Instance.InitText(GetConfigTable("text"));


        Debug.Log("初始化结束");
    }

    public CfgData<Config> GetConfigTable(string configType) {
        if(configType == null || configType == "") {
            Debug.Log("寻求空配置表");
        }
        // First request loads the asset, parses and caches it, then unloads the bundle; later
        // calls read the cache.
        if(!configs.ContainsKey(configType)) {
            UnityEngine.Object obj = ResourceManager.LoadPrefabSync("Config/" + configType);
            if(obj == null) {
                Debug.Log("不存在配置表" + configType);
            }
            configs.Add(configType, new CfgData<Config>(Beacon.Logic.Config.Instance.ReadfileByData(obj)));
            ResourceManager.UnloadAssetBundle("Config/" + configType, true);
        }
        return configs[configType];
    }

    public ICollection GetConfigGroups(string name, bool isValue = false) {
        CfgData<Config> data = GetConfigTable(name);
        if (isValue) {
            return data.Values;
        } else {
            return data.Keys;
        }
    }

    public Config GetConfig(string configType, string key) {
        return GetConfigTable(configType).GetCfgData(key);
    }

    public bool HasConfig(string configType, string key) {
        if (configType == null || configType == "") {
            Debug.Log("空配置表");
        }
        if (key == null || key == "") {
            Debug.Log("空配置字段");
        }
        // Reads configs without loading, so the table must already have been requested or the
        // indexer throws KeyNotFoundException.
        return configs[configType].ContainsCfg(key);
    }
}
