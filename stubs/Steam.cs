// Stand-in for the Steam layer (the Steam client's SteamManager and the achievements wrapper). No
// Steam client runs here: Initialized is false until a test's own call sets it, and each
// achievement asked for is recorded in unlocked for a caller to read.
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; set; }
}

public static class CheevoManager
{
    public static readonly List<eAchievements> unlocked = new List<eAchievements>();

    public static void UnlockAchievement(eAchievements achievement) => unlocked.Add(achievement);
}

/// <summary>
/// The achievement ids, by level build index; no file names a member.
/// </summary>
public enum eAchievements
{
}
