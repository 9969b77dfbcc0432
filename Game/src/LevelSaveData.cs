/*
 * Serializable record of one level's ham counts, length, number and extra strings. The
 * one-argument constructor sets only the level number, leaving the counts at zero and otherData
 * null; neither constructor sets completed.
 */
using UnityEngine;

[System.Serializable]
public class LevelSaveData
{
    public int totalHams;
    public int hamsCollected;
    public int totalLength;
    public int levelnumber;

    public string[] otherData;

    public bool completed;

    public LevelSaveData(int _totalHams, int _hamsCollected, int _totalLength, int _levelNumber, string[] _otherData)
    {
        totalHams = _totalHams;
        hamsCollected = _hamsCollected;
        totalLength = _totalLength;
        levelnumber = _levelNumber;
        otherData = _otherData;
    }

    public LevelSaveData(int _levelNumber)
    {
        levelnumber = _levelNumber;
    }
}
