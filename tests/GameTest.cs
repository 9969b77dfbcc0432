using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game from the example's build settings, and plays it as the example does.
/// </summary>
public abstract class GameTest : HostTest
{
    protected GameTest()
    {
        AnalyticsData.levelsCompleteInThisSitting = 0;
        Scenes.Register();
    }

    protected static GameManager Game => GameManager.instance;
    protected static Connection Dog => GameManager.instance.currentConnection;
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Starts the game, which makes the save and goes to level 1, then loads this scene.
    /// </summary>
    protected static void Play(int buildIndex)
    {
        Host.Start(0);
        Host.Frames(2);
        if (buildIndex != Scene)
        {
            SceneManager.LoadScene(buildIndex);
            Host.Frames(2);
        }
    }

    protected static void Taps(params int[] places)
    {
        for (int i = 0; i < places.Length; i += 2)
        {
            Scenes.Tap(places[i], places[i + 1]);
        }
    }

    protected static string Path(Connection dog) => GameExample.Path(dog);


    protected static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);
}
