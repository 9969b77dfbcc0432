/*
 * Plays levels of the game by tapping grid nodes through Scenes.Tap, given as x,z pairs, and then
 * reads the state that results. The state checked is the current dog's path written as "x,z"
 * pairs, the tube pieces laid on nodes, the animation states and poses, the eaten hams and their
 * counter, the win screen, and the save record. Each case starts with Play, which runs the game's
 * own start and then loads the wanted level. Undo and node removal go through Scenes.Press, so
 * they run as button presses would.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Taps on a level's nodes: the dogs' paths, their tubes and pose, hams and the win screen.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Returns the name of the tube object on a node, or null when there is none. It uses Object's
    /// bool conversion, so a destroyed piece also counts as none.
    /// </summary>
    static string Piece(int x, int z) => Scenes.NodeAt(x, z).doggoPiece ? Scenes.NodeAt(x, z).doggoPiece.name : null;

    [Fact]
    public void TapsExtendTheCurrentDogByItsRules()
    {
        Play(2);
        StartNode start = (StartNode)Scenes.NodeAt(0, 0);
        // Before any tap, the start node's front plays its sitting idle and its back has Sitting
        // set.
        Assert.Equal("SIT_IDLE00", start.frontAnim.playedState);
        Assert.True(start.backAnim.GetBool("Sitting"));

        Taps(0, 0, 1, 0);
        Assert.Equal("0,0 1,0", Path(Dog));
        // (3,2) does not touch the path's end, so the tap changes nothing.
        Taps(3, 2);
        Assert.Equal("0,0 1,0", Path(Dog));
        // A diagonal tap is bridged through the side node that joins the tail.
        Taps(2, 1);
        // From head (1,0), tapping (2,1) first adds the side node (2,0), giving four nodes.
        Assert.Equal("0,0 1,0 2,0 2,1", Path(Dog));
        // Another dog's bowl, the start and a taken node are refused.
        Taps(3, 1, 0, 0, 1, 0);
        Assert.Equal("0,0 1,0 2,0 2,1", Path(Dog));
        // The start node stays tied to the current dog after the refused taps.
        Assert.Same(start.currentlyConnectedTo, Dog);

        // The start and the current head carry no piece. (1,0) gets a straight tube, and the turn
        // at (2,0) gets a left tube rotated 90 degrees about y.
        Assert.Null(Piece(0, 0));
        Assert.Equal("Straight Tube(Clone)", Piece(1, 0));
        Assert.Equal("Left Tube(Clone)", Piece(2, 0));
        Assert.Null(Piece(2, 1));
        Assert.Equal(90, Scenes.NodeAt(2, 0).doggoPiece.transform.eulerAngles.y, 3);
        // The front half moves to the head (2,1) at height 0.5, leaves the sitting pose, and shows
        // both two-space tubes.
        Assert.True(start.doggoFrontParent.transform.position == new Vector3(2, 0.5f, 1));
        Assert.Equal("IDLE00", start.frontAnim.playedState);
        Assert.Equal("IDLE02", start.backAnim.playedState);
        Assert.False(start.backAnim.GetBool("Sitting"));
        Assert.True(start.frontTwoSpaceTube.activeSelf && start.backTwoSpaceTube.activeSelf);
    }

    [Fact]
    public void ATapOnAnotherDogsNodeMakesItTheCurrentDog()
    {
        Play(2);
        Taps(0, 1, 1, 1);
        Connection second = Dog;
        Assert.Equal("0,1 1,1", Path(second));

        Taps(0, 0, 1, 0);
        Assert.Equal("0,0 1,0", Path(Dog));
        // The highlight follows the current dog's end node, so the switch at (1,1) below moves it
        // there.
        Assert.True(Scenes.NodeAt(1, 0).highlighted);
        Assert.False(Scenes.NodeAt(1, 1).highlighted);

        Taps(1, 1);
        // Tapping a node of another dog only switches the current dog, and its path stays as it
        // was.
        Assert.Same(second, Dog);
        Assert.Equal("0,1 1,1", Path(second));
        Assert.True(Scenes.NodeAt(1, 1).highlighted);
        Assert.False(Scenes.NodeAt(1, 0).highlighted);
    }

    [Fact]
    public void APortalTapAddsItAndItsOtherEnd()
    {
        Play(3);
        StartNode start = (StartNode)Scenes.NodeAt(0, 0);
        Taps(0, 0, 1, 0, 2, 0);
        // Tapping the portal (2,0) also adds its other end (1,2), where the dirt puff appears at
        // height 0.4.
        Assert.Equal("0,0 1,0 2,0 1,2", Path(Dog));
        Assert.True(Find<ParticleSystem>("DirtPuff").transform.position == new Vector3(1, 0.4f, 2));
        Assert.Equal("PORTAL_IDLE00", start.frontAnim.playedState);

        Taps(2, 2);
        // Once the path goes on from the far end, the two ends of the portal carry Down and Up
        // tubes.
        Assert.Equal("Down Tube(Clone)", Piece(2, 0));
        Assert.Equal("Up Tube(Clone)", Piece(1, 2));

        // Undo at the far end takes the pair back together.
        Scenes.Press(() => Game.RemoveLastNode());
        // The first undo removes (2,2), and this second one removes (1,2) together with (2,0).
        Scenes.Press(() => Game.RemoveLastNode());
        Assert.Equal("0,0 1,0", Path(Dog));
        Assert.Null(Scenes.NodeAt(2, 0).currentlyConnectedTo);
    }

    [Fact]
    public void ALockListIsEnteredInItsOrderAndLeftWhole()
    {
        Play(4);
        Taps(0, 0, 1, 0);
        // Tapping (1,0) enters the lock list and pulls in (1,1) and (1,2) with it, with the Splash
        // sound.
        Assert.Equal("0,0 1,0 1,1 1,2", Path(Dog));
        Assert.True(Find<AudioSource>("Splash").isPlaying);
        Assert.False(Find<AudioSource>("Pop").isPlaying);

        Scenes.Press(() => Game.RemoveLastNode());
        // A single undo removes all three list nodes, so only the start remains.
        Assert.Equal("0,0", Path(Dog));

        // Entered from its last node, the list can't be walked backwards.
        Taps(0, 1, 0, 2, 1, 2, 1, 1);
        // Coming in from (0,2), the list's last node (1,2) joins, but the step on to (1,1) is
        // refused.
        Assert.Equal("0,0 0,1 0,2 1,2", Path(Dog));
    }

    [Fact]
    public void UndoAndRemovingANodeCutThePathBehindIt()
    {
        Play(1);
        // An undo when the dog has only its start must not throw.
        Scenes.Press(() => Game.RemoveLastNode());
        Taps(0, 0, 1, 0, 2, 0, 2, 1);

        Scenes.Press(() => Game.RemoveLastNode());
        Assert.Equal("0,0 1,0 2,0", Path(Dog));
        Assert.Null(Scenes.NodeAt(2, 1).currentlyConnectedTo);
        // (2,0) became the head, so its tube was removed, while (1,0) keeps its straight tube.
        Assert.Null(Piece(2, 0));
        Assert.Equal("Straight Tube(Clone)", Piece(1, 0));

        Scenes.Press(() => Game.TryRemoveNode(Scenes.NodeAt(1, 0)));
        // Removing (1,0) cuts it and every node after it, and the RemoveDog puff appears over it
        // at height 0.5.
        Assert.Equal("0,0", Path(Dog));
        Assert.Null(Scenes.NodeAt(1, 0).currentlyConnectedTo);
        Assert.Null(Piece(1, 0));
        Assert.True(Find<ParticleSystem>("RemoveDog").transform.position == new Vector3(1, 0.5f, 0));
    }

    [Fact]
    public void HamsOnTheDogsPathAreEatenAndComeBackWhenUncovered()
    {
        Play(1);
        Text counter = Object.FindObjectOfType<BulbCounterUI>(false).GetComponent<Text>();
        Assert.Equal("0/3", counter.text);
        Bulb ham = Object.FindObjectsOfType<Bulb>().First(b => b.owner == Scenes.NodeAt(1, 0));

        Taps(0, 0, 1, 0);
        // Eating is shown by active becoming true and the art being hidden, with the counter going
        // to 1/3. Undo reverses all three.
        Assert.True(ham.active);
        Assert.False(ham.artContainer.activeSelf);
        Assert.True(Find<AudioSource>("EatHam").isPlaying);
        Assert.True(Find<ParticleSystem>("Eat").transform.position == new Vector3(1, 0, 0));
        Assert.Equal("1/3", counter.text);

        Scenes.Press(() => Game.RemoveLastNode());
        Assert.False(ham.active);
        Assert.True(ham.artContainer.activeSelf);
        Assert.Equal("0/3", counter.text);
    }

    [Fact]
    public void CompletingEveryDogShowsTheWinScreenWithHeartsForTheHamsEaten()
    {
        Play(2);
        Taps(0, 0, 1, 0, 2, 0, 3, 0);
        Assert.True(Dog.complete);
        // With only one of the two dogs complete, the win screen stays hidden.
        Assert.False(Game.wellDoneScreen.activeSelf);
        Taps(0, 1, 1, 1, 2, 1, 3, 1);
        Assert.True(Game.wellDoneScreen.activeSelf);
        Assert.True(GameManager.levelComplete);

        // Play starts the host again, so the second half runs on level 1 with the save written so
        // far.
        Play(1);
        Animator win = Game.winScreenAnimator;
        Taps(0, 0, 0, 1, 0, 2, 1, 2, 2, 2);
        // The five-node path eats one ham, so the animator gets 1Heart and not 2Heart.
        Assert.True(win.GetBool("1Heart") && !win.GetBool("2Heart"));
        Assert.True(Find<AudioSource>("Fanfare1").isPlaying);
        Assert.True(Find<AudioSource>("EatFoodLoop").isPlaying);

        Scenes.Press(() => Game.RemoveLastNode());
        // Undoing after a win hides the screen and clears levelComplete.
        Assert.False(Game.wellDoneScreen.activeSelf);
        Assert.False(GameManager.levelComplete);

        Scenes.Press(() => Game.TryRemoveNode(Scenes.NodeAt(0, 1)));
        // After the cut at (0,1) leaves (0,0), the path through (1,0),(1,1),(2,1),(2,2) eats two
        // hams.
        Taps(1, 0, 1, 1, 2, 1, 2, 2);
        Assert.True(win.GetBool("2Heart") && !win.GetBool("3Heart"));
        Assert.True(Find<AudioSource>("Fanfare2").isPlaying);

        Scenes.Press(() => Game.TryRemoveNode(Scenes.NodeAt(1, 1)));
        // After the cut at (1,1) leaves (0,0),(1,0), the path through column 2 eats all three
        // hams, with the third fanfare and fireworks.
        Taps(2, 0, 2, 1, 2, 2);
        Assert.True(win.GetBool("3Heart") && Game.wellDoneScreen.activeSelf);
        Assert.True(Find<AudioSource>("Fanfare3").isPlaying && Find<AudioSource>("Fireworks").isPlaying);
        // Steam is not initialised here, so no achievement is recorded.
        Assert.Empty(CheevoManager.unlocked);

        GameManager.LoadData();
        LevelSaveData record = Game.saveData.dictionary[1];
        // The level 1 record holds the best result, 3 of 3 hams, a length of 5 and completed. The
        // level 2 record, won earlier in this case, is also in the loaded save.
        Assert.Equal((3, 3, 5, true), (record.hamsCollected, record.totalHams, record.totalLength, record.completed));
        Assert.True(Game.saveData.dictionary.ContainsKey(2));
        Assert.Equal(1, Game.saveData.lastLevelPlaying);
    }

    [Fact]
    public void AFifthLevelCompletedWithEveryHamUnlocksItsAchievementOnSteam()
    {
        Play(5);
        Taps(0, 0, 1, 0, 2, 0, 2, 1, 2, 2);
        Assert.True(Game.winScreenAnimator.GetBool("3Heart"));
        // A full win while Steam is off records nothing.
        Assert.Empty(CheevoManager.unlocked);

        Scenes.Press(() => Game.RemoveLastNode());
        SteamManager.Initialized = true;
        Taps(2, 2);
        // After Steam is set on, winning again by re-tapping the last node unlocks the achievement
        // with value 5, matching the build index.
        Assert.Equal(new[] { (eAchievements)5 }, CheevoManager.unlocked);
    }
}
