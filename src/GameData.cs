/// <summary>
/// Root of the data GameDataManager saves; playerdata starts as a new instance.
/// </summary>
public class GameData
{
    public string key;
    public PlayerData playerdata = new PlayerData();
}
