/*
 * Builds every scene of the game in code and drives taps into it. Register lists the scene
 * builders in build order, so a builder's place in Host.scenes is its build index. MainMenu and
 * Level both start from Manager's game manager and event system. Level then adds the win screen,
 * effects, sounds and UI, and Grid turns a map into nodes, pairing bowls with dogs and portals
 * with each other once all have been made. NodeAt, and so Tap, find nodes through
 * GameManager.instance.nodes, which each Node joins in its Start, so they work only after the
 * loaded level has run a frame.
 */
using System.Collections.Generic;
using SolriVia;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The build settings, and the objects of each scene made as its scene file would make them. The
/// art is blank placeholders: objects with a Renderer.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each level's grid, a string a row (z) and a character a column (x): A and B are dogs' start
    /// nodes and a and b their bowls, '.' a free node, h a node with a ham, w a node of the lock
    /// list (water) in list order, 1 a portal paired with the other 1, and ' ' no node.
    /// </summary>
    public static readonly string[] level1 = { "Ahh", "..h", "..a" };
    /// <summary>
    /// Two dogs: bowl a at (3,0) belongs to A and bowl b at (3,1) to B, since Grid pairs a bowl
    /// with the upper case of its letter.
    /// </summary>
    public static readonly string[] level2 = { "Ah.a", "Bh.b", "...." };
    /// <summary>
    /// The two 1s, at (2,0) and (1,2), become a linked pair of portals.
    /// </summary>
    public static readonly string[] level3 = { "Ah1.", "....", ".1ha" };
    /// <summary>
    /// The water nodes are met row by row, so the lock list holds (1,0), then (1,1), then (1,2).
    /// </summary>
    public static readonly string[] level4 = { "Aw..", ".w.h", "hwha" };
    /// <summary>
    /// One row: the dog at (0,0) and its bowl at (3,0).
    /// </summary>
    public static readonly string[] testLevel = { "A..a" };

    /// <summary>
    /// Build index is the order of adding: Main Menu 0, Levels 1 to 4, then Level 5, which reuses
    /// level 1's map, and Test Level 6.
    /// </summary>
    public static void Register()
    {
        Host.scenes.Add(("Main Menu", MainMenu));
        Host.scenes.Add(("Level 1", () => Level(level1)));
        Host.scenes.Add(("Level 2", () => Level(level2)));
        Host.scenes.Add(("Level 3", () => Level(level3)));
        Host.scenes.Add(("Level 4", () => Level(level4)));
        Host.scenes.Add(("Level 5", () => Level(level1)));
        Host.scenes.Add(("Test Level", TestLevel));
    }

    /// <summary>
    /// The node at this place of the loaded level.
    /// </summary>
    public static Node NodeAt(int x, int z) => GameManager.instance.nodes.Find(n => n.transform.position == new Vector3(x, 0, z));

    /// <summary>
    /// Taps the node, then lets the frame after it rebuild the dog.
    /// </summary>
    public static void Tap(int x, int z)
    {
        // Grid sets whole-number positions, so the exact Vector3 match finds the node. A place
        // with no node makes NodeAt return null, and this line then throws NullReferenceException.
        GameObject node = NodeAt(x, z).gameObject;
        // SendMessage reaches Node's private OnMouseDown, which asks the game manager to add the
        // node and starts a coroutine that rebuilds the tubes.
        Host.Input(() => node.SendMessage("OnMouseDown"));
        // That coroutine yields once before it calls CalculateTubeState, so the frames must run
        // past the yield before the dog's path is read.
        Host.Frames(2);
    }

    /// <summary>
    /// Clicks a button, here the call it makes, then runs two frames.
    /// </summary>
    public static void Press(System.Action click)
    {
        // Runs the click just as a tap is run, so a button's changes, such as an undo's removal,
        // settle over the same two frames.
        Host.Input(click);
        Host.Frames(2);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        // Puts the child at its parent's place, so placeholder art made by Art sits on its node.
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    /// <summary>
    /// Placeholder art: a child carrying a Renderer, so code that reads or changes the renderer
    /// finds one.
    /// </summary>
    static GameObject Art(GameObject parent, string name)
    {
        GameObject art = Child(parent, name);
        art.AddComponent<Renderer>();
        return art;
    }

    static GameManager Manager()
    {
        // The main menu and each level both start here, so every scene gets its own game manager,
        // clouds animator and event system.
        GameManager gameManager = new GameObject("Game Manager").AddComponent<GameManager>();
        gameManager.cloudsAnimator = new GameObject("Clouds").AddComponent<Animator>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return gameManager;
    }

    public static void MainMenu()
    {
        Manager();
        GameObject canvas = new GameObject("Canvas");
        GameObject play = Child(canvas, "Play Button");
        play.AddComponent<Button>();
        // Play loads build index 1, Level 1.
        play.AddComponent<LoadLevel>().sceneIndex = 1;
        play.AddComponent<HighlightThis>();

        GameObject levelSelect = Child(canvas, "Level Select");
        GUILevelSwapper swapper = levelSelect.AddComponent<GUILevelSwapper>();
        swapper.incrementUpButton = Child(levelSelect, "Up Arrow");
        swapper.incrementDownButton = Child(levelSelect, "Down Arrow");
        // Five buttons for build indices 1 to 5; Test Level, index 6, gets none.
        for (int i = 1; i <= 5; i++)
        {
            GameObject buttonObject = Child(levelSelect, "Level Button " + i);
            buttonObject.AddComponent<Button>();
            Child(buttonObject, "Number").AddComponent<Text>();
            LevelSelectButton button = buttonObject.AddComponent<LevelSelectButton>();
            button.levelIndex = i;
            button.left = Child(buttonObject, "Left Heart").AddComponent<Image>();
            button.mid = Child(buttonObject, "Middle Heart").AddComponent<Image>();
            button.right = Child(buttonObject, "Right Heart").AddComponent<Image>();
            button.lockIcon = Child(buttonObject, "Lock").AddComponent<Image>();
            // The example counts a heart as lit when its image colour equals heartLitColour.
            button.heartLitColour = new Color(0.9f, 0.1f, 0.2f);
            button.heartNotLitColour = new Color(0.5f, 0.5f, 0.5f);
        }
        // The level select starts hidden. MainMenuChangeToLevelSelect finds it even while it is
        // inactive, by calling FindObjectOfType with true, and shows it.
        levelSelect.SetActive(false);
    }

    /// <summary>
    /// A level: its game manager with the win screen, effects, sounds and UI, and its grid of
    /// nodes. Returns the nodes by [x, z].
    /// </summary>
    public static Node[,] Level(string[] map)
    {
        GameManager gameManager = Manager();
        gameManager.wellDoneScreen = new GameObject("Well Done Screen");
        // The win animator sits on the well done screen. The example reads its 1Heart, 2Heart and
        // 3Heart bools after a level, and the screen starts hidden.
        gameManager.winScreenAnimator = gameManager.wellDoneScreen.AddComponent<Animator>();
        gameManager.wellDoneScreen.SetActive(false);

        GameObject sparklers = new GameObject("Sparklers");
        sparklers.AddComponent<SparklerManager>();
        // Each effect is a child named after it, with a particle system beside its agent.
        foreach (string effect in new[] { "Eat", "DirtPuff", "Splash", "RemoveDog" })
        {
            GameObject agent = Child(sparklers, effect);
            agent.AddComponent<ParticleSystem>();
            agent.AddComponent<SparklerAgent>().maxEmission = 10;
        }
        GameObject sounds = new GameObject("Sounds");
        sounds.AddComponent<GlobalSounds>();
        // GlobalSounds keys its table by child name, so these names are what PlayGlobal accepts. A
        // repeated name would be logged as an error and skipped.
        foreach (string sound in new[] { "EatHam", "EatFoodLoop", "Splash", "Pop", "Fanfare1", "Fanfare2", "Fanfare3", "Fireworks", "Cheering" })
        {
            Child(sounds, sound).AddComponent<AudioSource>();
        }

        GameObject canvas = new GameObject("Canvas");
        // The example prints this Text as the ham count.
        Child(canvas, "Ham Counter").AddComponent<Text>().gameObject.AddComponent<BulbCounterUI>();
        Child(canvas, "Level Number").AddComponent<Text>().gameObject.AddComponent<GUILevelNumberTextElement>();
        GameObject menuButton = Child(canvas, "Main Menu Button");
        menuButton.AddComponent<GUIGoToMainMenu>();
        menuButton.AddComponent<HighlightThis>();
        // Each of these objects holds only the component that decides whether it shows.
        Child(canvas, "Watch Ad Button").AddComponent<GUIHideIfNoAd>();
        Child(canvas, "Remove Ads Button").AddComponent<HideThisIfAdsRemoved>();
        Child(canvas, "Steam Sign In Notice").AddComponent<HideIfSteamInitialized>();
        Child(canvas, "Touch Controls").AddComponent<HideThisIfPC>();
        Child(canvas, "Browser Notice").AddComponent<OnlyShowOnWebGL>();

        return Grid(map);
    }

    static Node[,] Grid(string[] map)
    {
        // Five tube prefabs, parked 100 units below the grid and shared by every dog of this
        // level.
        GameObject[] tubes = new GameObject[5];
        string[] tubeNames = { "Straight Tube", "Left Tube", "Right Tube", "Up Tube", "Down Tube" };
        for (int i = 0; i < tubes.Length; i++)
        {
            tubes[i] = new GameObject(tubeNames[i]);
            tubes[i].AddComponent<Renderer>();
            tubes[i].transform.position = Vector3.down * 100;
        }

        // The array is indexed as grid[x, z] and sized by the first row's width and the number of
        // rows, so a row longer than the first throws IndexOutOfRangeException.
        Node[,] grid = new Node[map[0].Length, map.Length];
        Dictionary<char, StartNode> dogs = new Dictionary<char, StartNode>();
        // Bowls wait here until the scan ends, because a bowl may come before its dog: in a map
        // row "a..A" the bowl is met first.
        List<(EndNode bowl, char dog)> bowls = new List<(EndNode, char)>();
        // The first portal of each digit waits here for its partner.
        Dictionary<char, Portal> portals = new Dictionary<char, Portal>();
        List<Node> water = new List<Node>();
        // With z outer and x inner, nodes, and so water, are met row by row.
        for (int z = 0; z < map.Length; z++)
        {
            for (int x = 0; x < map[z].Length; x++)
            {
                char c = map[z][x];
                // A space leaves grid[x, z] null.
                if (c == ' ')
                {
                    continue;
                }
                GameObject nodeObject = new GameObject("Node " + x + "," + z);
                nodeObject.transform.position = new Vector3(x, 0, z);
                // The collider is a unit cube around the node.
                nodeObject.AddComponent<BoxCollider>();
                // Upper case makes a dog. A repeated letter overwrites the earlier dog in dogs, so
                // the bowls go to the last one.
                if (char.IsUpper(c))
                {
                    StartNode dog = nodeObject.AddComponent<StartNode>();
                    dog.ends = new List<EndNode>();
                    dog.secondColour = new Color(1, 0.9f, 0.8f);
                    dog.doggoFrontParent = Child(nodeObject, "Front");
                    dog.doggoBackParent = Child(nodeObject, "Back");
                    dog.doggoActualFront = Art(dog.doggoFrontParent, "Front Body");
                    dog.doggoActualBack = Art(dog.doggoBackParent, "Back Body");
                    dog.frontAnim = dog.doggoActualFront.AddComponent<Animator>();
                    dog.backAnim = dog.doggoActualBack.AddComponent<Animator>();
                    dog.frontTwoSpaceTube = Art(nodeObject, "Front Tube");
                    dog.backTwoSpaceTube = Art(nodeObject, "Back Tube");
                    dog.straightTubePrefab = tubes[0];
                    dog.leftTubePrefab = tubes[1];
                    dog.rightTubePrefab = tubes[2];
                    dog.upTubePrefab = tubes[3];
                    dog.downTubePrefab = tubes[4];
                    dogs[c] = dog;
                    grid[x, z] = dog;
                }
                else if (char.IsDigit(c))
                {
                    Portal portal = nodeObject.AddComponent<Portal>();
                    // The second portal of a digit links both ways with the first; a digit seen
                    // only once leaves otherEnd null.
                    if (portals.TryGetValue(c, out Portal other))
                    {
                        portal.otherEnd = other;
                        other.otherEnd = portal;
                    }
                    portals[c] = portal;
                    grid[x, z] = portal;
                }
                else if (c != '.' && c != 'h' && c != 'w')
                {
                    EndNode bowl = nodeObject.AddComponent<EndNode>();
                    bowl.bowlRend = Art(nodeObject, "Bowl").GetComponent<Renderer>();
                    bowl.eatingEmitters = Child(nodeObject, "Eating Emitters");
                    bowl.eatingEmitters.SetActive(false);
                    bowls.Add((bowl, char.ToUpper(c)));
                    grid[x, z] = bowl;
                }
                else
                {
                    // '.', 'h' and 'w' all make plain nodes; the ham and the water are added
                    // below.
                    grid[x, z] = nodeObject.AddComponent<Node>();
                }

                if (c == 'h')
                {
                    GameObject ham = new GameObject("Ham");
                    // The ham is a separate object half a unit above the node, not a child of it.
                    ham.transform.position = new Vector3(x, 0.5f, z);
                    ham.AddComponent<Bulb>().artContainer = Art(ham, "Ham Art");
                }
                if (c == 'w')
                {
                    water.Add(grid[x, z]);
                }
            }
        }

        foreach (var (bowl, dog) in bowls)
        {
            // A bowl whose letter has no dog throws KeyNotFoundException here.
            dogs[dog].ends.Add(bowl);
        }
        if (water.Count > 0)
        {
            // The lock list is made only when the map has water.
            LockList lockList = new GameObject("Water").AddComponent<LockList>();
            lockList.nodes = water;
            water.ForEach(n => n.lockList = lockList);
        }
        return grid;
    }

    /// <summary>
    /// The last scene in the build, which the level select leaves out: a level whose dog starts
    /// two nodes along.
    /// </summary>
    public static void TestLevel()
    {
        Node[,] grid = Level(testLevel);
        AddNodesAtStart addNodes = new GameObject("Add Nodes At Start").AddComponent<AddNodesAtStart>();
        addNodes.start = (StartNode)grid[0, 0];
        // The nodes are given in path order, from the dog at (0,0) toward the bowl at (3,0).
        addNodes.nodes = new List<Node> { grid[1, 0], grid[2, 0] };
    }
}
