/// <summary>
/// What the analytics event at pause and quit reports of this sitting.
/// </summary>
public static class AnalyticsData
{
    public static int levelsCompleteInThisSitting;
    public static float timeStartedPlaying;
}
