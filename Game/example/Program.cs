using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part for the game: starts it with no save, plays levels 1 to 4 by tapping as a
/// player would, and prints what the game's code made of it, then the level select it returns to.
/// </summary>
public class GameExample
{
    const int Undo = -1;

    /// <summary>
    /// The taps that play each level, as x, z pairs: the dog first, then the nodes to its bowl.
    /// Undo stands for the undo button.
    /// </summary>
    static readonly int[][] solutions =
    {
        new[] { 0, 0, 1, 0, 1, 2, 2, 1, 1, 1, Undo, 2, 2 },
        new[] { 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 1, 1, 2, 1, 3, 1 },
        new[] { 0, 0, 1, 0, 2, 0, 2, 2, 3, 2 },
        new[] { 0, 0, 1, 0, 2, 2, 2, 1, 3, 1, 3, 2 },
    };

    /// <summary>
    /// A level select button's hearts, left to right: H lit, - not.
    /// </summary>
    public static string Hearts(LevelSelectButton button) => new string(new[] { button.left, button.mid, button.right }.Select(h => h.color.Equals(button.heartLitColour) ? 'H' : '-').ToArray());

    public static string Path(Connection dog) => string.Join(" ", dog.nodes.Select(n => n.transform.position.x + "," + n.transform.position.z));

    public static void Main()
    {
        Host.Reset();
        Scenes.Register();
        Host.Start(0);
        Host.Frames(2);
        Console.WriteLine("Save made in " + Application.persistentDataPath + "; started in " + SceneManager.GetActiveScene().name);

        foreach (int[] taps in solutions)
        {
            Console.WriteLine("== " + SceneManager.GetActiveScene().name);
            for (int i = 0; i < taps.Length; i += 2)
            {
                if (taps[i] == Undo)
                {
                    Scenes.Press(() => GameManager.instance.RemoveLastNode());
                    Console.WriteLine("Undo: " + Path(GameManager.instance.currentConnection));
                    i--;
                    continue;
                }
                int before = GameManager.instance.currentConnection == null ? 0 : GameManager.instance.currentConnection.nodes.Count;
                Scenes.Tap(taps[i], taps[i + 1]);
                Connection dog = GameManager.instance.currentConnection;
                Console.WriteLine("Tap " + taps[i] + "," + taps[i + 1] + ": " + Path(dog) + (dog.nodes.Count == before ? " (refused)" : "") + (dog.complete ? " (complete)" : ""));
            }
            Host.Frames(1);
            Animator win = GameManager.instance.winScreenAnimator;
            int hearts = win.GetBool("3Heart") ? 3 : win.GetBool("2Heart") ? 2 : win.GetBool("1Heart") ? 1 : 0;
            Console.WriteLine("Ham counter " + Object.FindObjectOfType<BulbCounterUI>(false).GetComponent<Text>().text + "; win screen " + (GameManager.instance.wellDoneScreen.activeSelf ? "shown" : "hidden") + " with " + hearts + " hearts");
            GameManager.LoadData();
            LevelSaveData record = GameManager.instance.saveData.dictionary[SceneManager.GetActiveScene().buildIndex];
            Console.WriteLine("Saved record: " + record.hamsCollected + " of " + record.totalHams + " hams, length " + record.totalLength + ", completed " + record.completed);

            Host.Input(() => GameManager.instance.TransitionToNextLevel());
            Host.Frames(30);
        }

        Host.Frames(1);
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + ", level select");
        foreach (LevelSelectButton button in Object.FindObjectsOfType<LevelSelectButton>())
        {
            Console.WriteLine("Level " + button.levelNumber.text + " hearts " + Hearts(button) + (button.lockIcon.enabled ? " locked" : " open"));
        }
    }
}
