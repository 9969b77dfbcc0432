using System.Collections.Generic;

/// <summary>
/// The save file's contents: each level's record by build index.
/// </summary>
[System.Serializable]
public class SaveData
{
    public Dictionary<int, LevelSaveData> dictionary = new Dictionary<int, LevelSaveData>();
    public int lastLevelPlaying;
    public int numberOfTimesLoaded;
}
