/*
 * Load must run before gameData is read. It deserializes GameData from the XML file, or starts a
 * fresh GameData when there is no file. Save overwrites the whole file with the current gameData.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 存档管理：GameData 以 XML 存在 Application.persistentDataPath 下
/// </summary>
public class GameDataManager : Manager<GameDataManager>
{
    private const string FILE_NAME = "GameData.xml";

    public GameData gameData;

    private string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

    public void Load()
    {
        // 没有存档时是一份新的数据
        if (!File.Exists(FilePath))
        {
            gameData = new GameData();
            return;
        }
        using (FileStream stream = File.OpenRead(FilePath))
        {
            // If the file cannot be parsed, Deserialize throws and gameData keeps whatever it held
            // before.
            gameData = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(stream);
        }
    }

    public void Save()
    {
        using (FileStream stream = File.Create(FilePath))
        {
            new XmlSerializer(typeof(GameData)).Serialize(stream, gameData);
        }
    }
}
