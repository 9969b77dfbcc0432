/*
 * Acts as the scene-wide singleton that tracks the player's connections, routes node additions and
 * removals to the active connection, and decides when a level is finished. TryAddNode and
 * TryRemoveNode may switch currentConnection. CheckIfAllComplete then inspects every registered
 * connection, and when all are complete it writes the save, unlocks the next level and shows a
 * one- to three-heart win screen based on lit bulbs. Progress lives in a SaveData object
 * serialized with BinaryFormatter to data.ppsave under the persistent data path, and the
 * level-completion writes reload it from disk first. Scene changes pass through a cloud-closing
 * coroutine that waits half a second before loading.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using SolriVia;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    public enum TransitionLevel { Same, Next, MainMenu, LevelSelect }

    /// <summary>
    /// Set in Awake to the latest GameManager. The static LoadData and CreateSave reach saveData
    /// only through it, so they need Awake to have run first.
    /// </summary>
    public static GameManager instance;
    public GameObject wellDoneScreen;
    public bool showAd = true;

    // grid
    public Node[,] grid;

    public List<Node> nodes;

    public List<Connection> connections;

    public int gridSize = 5;
    public float highlightSize = 0.06f;
    public int numberOfLinks = 2;
    public Node lastNodeAdded;
    public Animator winScreenAnimator;
    public Animator cloudsAnimator;
    private float timeLevelStarted;
    private int dogColourIncreament = 0;
    public SaveData saveData;
    public Scene currentLevel;
    Connection _currentConnection;
    /// <summary>
    /// Setting this removes the dog highlight from the previous connection before highlighting the
    /// new one. Assigning null only removes the old highlight.
    /// </summary>
    public Connection currentConnection
    {
        set
        {
            if (_currentConnection != null)
            {
                _currentConnection.DeHighlightDog();
            }
            _currentConnection = value;

            //value could be null if node wanted to remove anothers link
            if (value != null)
                value.HighlightDog();
        }

        get { return _currentConnection; }
    }

    public List<Bulb> bulbs;

    public string levelComments;

    /// <summary>
    /// Static, so it is not tied to one manager instance; Start resets it for each new manager, and
    /// CheckIfAllComplete sets or clears it.
    /// </summary>
    public static bool levelComplete = false;

    private void Awake()
    {
        instance = this;

        // With ads not removed, build indices up to 9 turn ads off, and from 10 on only even
        // indices keep the existing flag. For example, index 11 gives (11+1)%2 == 0 and turns ads
        // off, while index 12 keeps them.
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            if (SceneManager.GetActiveScene().buildIndex <= 9)
            {
                showAd = false;
            }
            else
            {
                //Only every other level shows ads
                if ((SceneManager.GetActiveScene().buildIndex + 1) % 2 == 0)
                {
                    showAd = false;
                }
            }
        }
        else
        {
            showAd = false;
        }


        //Load save creation
        bool dataExists = LoadData();

        // LoadData has already written a replacement save by this point. The scene load is only
        // queued, so the rest of Awake still runs against the replacement saveData.
        if (!dataExists)
        {
            //Bad save was made so lets try again
            SceneManager.LoadScene(1);
        }

        timeLevelStarted = Time.time;

        // Scenes with "Menu" in their name are never recorded as the last level played; SaveData
        // repeats this check.
        if (!SceneManager.GetActiveScene().name.Contains("Menu"))
            saveData.lastLevelPlaying = SceneManager.GetActiveScene().buildIndex;

        // Recreated empty here, so the counts used by CheckIfAllComplete and SaveData cover only
        // objects added to these lists after this point.
        bulbs = new List<Bulb>();
        nodes = new List<Node>();
        connections = new List<Connection>();
    }

    void Start()
    {
        levelComplete = false;
        // Removed again in OnDestroy, so a destroyed manager is not called on later scene loads.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each call advances dogColourIncreament. Calls one to seven give cases 0 to 6, and case 6
    /// repeats case 0; every later call falls to the default, which is the same colour as case 0.
    /// The counter belongs to this instance, so the next scene's manager starts from case 0 again.
    /// </summary>
    public Color GetDogColour()
    {
        Color dogColour = new Color(236f / 255f, 98f / 255f, 24f / 255f);

        switch (dogColourIncreament)
        {
            case 0:
                dogColour = new Color(236f / 255f, 98f / 255f, 24f / 255f);
                break;
            case 1:
                dogColour = new Color(163f / 255f, 74f / 255f, 146f / 255f);
                break;
            case 2:
                dogColour = new Color(66f / 255f, 122f / 255f, 4f / 255f);
                break;
            case 3:
                dogColour = new Color(118f / 255f, 20f / 255f, 21f / 255f);
                break;
            case 4:
                dogColour = new Color(20f / 255f, 118f / 255f, 94f / 255f);
                break;
            case 5:
                dogColour = new Color(57f / 255f, 39f / 255f, 159f / 255f);
                break;
            case 6:
                dogColour = new Color(236f / 255f, 98f / 255f, 24f / 255f);
                break;
            default:
                break;
        }
        dogColourIncreament++;
        return dogColour;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this both on pausing and on resuming, and pauseStatus is ignored, so each
        // switch sends a session event.
        EndPlaySessionAnalytics();
    }

    void OnApplicationQuit()
    {
        EndPlaySessionAnalytics();
    }

    private void EndPlaySessionAnalytics()
    {

        string platform = "unknown";
        if (SteamManager.Initialized)
        {
            platform = "PC-SteamInit";
        }
        else
        {
            platform = "PC-NoSteamInit";
        }

        // Pause and quit send the same event name. The duration is measured from
        // AnalyticsData.timeStartedPlaying, not from this level's start.
        string eventName = "On App Pause";
        var val = new Dictionary<string, object>();
        val.Add("Levels played in this sitting", AnalyticsData.levelsCompleteInThisSitting);
        val.Add("Scene Quit On", SceneManager.GetActiveScene().name);
        val.Add("Number of times loaded", saveData.numberOfTimesLoaded);
        val.Add("Session Duration", (Time.time - AnalyticsData.timeStartedPlaying));
        val.Add("Platform", platform);
        val.Add("Last Level Playing", saveData.lastLevelPlaying);

        Analytics.CustomEvent(eventName, val);
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        //get the current level
        if (!scene.name.Contains("Manager"))
        {
            // Scenes whose name contains "Manager" are skipped, so currentLevel keeps the last
            // other scene loaded.
            currentLevel = scene;
        }
    }

    public void TransitionToLevelSelect()
    {
        StartLevelTrans(TransitionLevel.LevelSelect);
    }

    public void TransitionToMainMenu()
    {
        StartLevelTrans(TransitionLevel.MainMenu);
    }

    public void TransitionToNextLevel()
    {
        StartLevelTrans(TransitionLevel.Next);
    }

    public void TransitionToSameLevel()
    {
        showAd = false;
        StartLevelTrans(TransitionLevel.Same);
    }

    public void StartLevelTrans(TransitionLevel level)
    {
        // Stays 0 for MainMenu, LevelSelect and a Next with no later scene, so those transitions
        // load build index 0.
        int levelToMoveTo = 0;
        switch (level)
        {
            case TransitionLevel.Same:
                levelToMoveTo = SceneManager.GetActiveScene().buildIndex;
                break;
            case TransitionLevel.Next:
                // When the next index is a multiple of 5, the game loads scene 0 with a marker
                // object instead. For example, from index 4 the next would be 5, so it goes to
                // scene 0, while from index 6 it loads 7.
                if (SceneManager.sceneCountInBuildSettings > SceneManager.GetActiveScene().buildIndex + 1)
                {
                    if ((SceneManager.GetActiveScene().buildIndex + 1) % 5 != 0)
                        levelToMoveTo = SceneManager.GetActiveScene().buildIndex + 1;
                    else
                        CreateObjectToReturnYouToLevelSelectScreen();
                }

                break;
            case TransitionLevel.MainMenu:
                break;
            case TransitionLevel.LevelSelect:
                CreateObjectToReturnYouToLevelSelectScreen();
                break;
            default:
                break;
        }

        StartCoroutine(LevelTransition(levelToMoveTo));
    }

    private void CreateObjectToReturnYouToLevelSelectScreen()
    {
        // DontDestroyOnLoad keeps the MainMenuChangeToLevelSelect component alive through the
        // load, so it exists in scene 0 when the transition arrives.
        GameObject toReturnYouToLevelSelect = new GameObject();
        toReturnYouToLevelSelect.AddComponent<MainMenuChangeToLevelSelect>();
        DontDestroyOnLoad(toReturnYouToLevelSelect);
    }

    public void SetShowAd(bool _showAd)
    {
        showAd = _showAd;
    }

    /// <summary>
    /// Used by every transition. It closes the clouds, waits 0.5 seconds of scaled time, counts one
    /// more level for this sitting (restarts and menu trips included), then loads by build index.
    /// </summary>
    public IEnumerator LevelTransition(int levelIndex)
    {
        //Close clouds
        cloudsAnimator.SetBool("Open", false);
        yield return new WaitForSeconds(0.5f);

        AnalyticsData.levelsCompleteInThisSitting++;
        SceneManager.LoadScene(levelIndex);
    }

    public void ReloadLevel()
    {
        // Unlike TransitionToSameLevel, this reloads by scene name through Invoke and leaves the
        // sitting's level count unchanged.
        cloudsAnimator.SetBool("Open", false);
        //Close clouds        
        Invoke("LoadSameScene", 0.5f);
    }

    void LoadSameScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void ChangeLevel()
    {
        Debug.Log("test");
        // Wraps to scene 0 after the last scene in the build settings.
        if (SceneManager.sceneCountInBuildSettings > SceneManager.GetActiveScene().buildIndex + 1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Returns true when the active connection was switched to the node's own connection, or when a
    /// portal was handled with a connection active. isController keeps a connected node from taking
    /// over the active connection.
    /// </summary>
    public bool TryAddNode(Node _node, bool isController = false)
    {
        bool newDog = false;

        //Set current connection
        if (currentConnection == null && _node.currentlyConnectedTo != null)
        {
            currentConnection = _node.currentlyConnectedTo;
        }

        //Try add a node
        if (currentConnection != null)
        {
            // A failed add on a node that already belongs to a connection makes that connection
            // active, so later additions extend it instead.
            if (!currentConnection.TryAddNode(_node, true))
            {
                //If this node is connected and not a controller then it tried to take this check
                if (_node.currentlyConnectedTo != null && !isController)
                {
                    //We need to swap curent our currentConnection to this nodes connection
                    currentConnection = _node.currentlyConnectedTo;
                    newDog = true;
                }
            }
        }

        //Special cause with portals
        if (currentConnection != null)
        {
            // The portal's otherEnd is added to the active connection, which may be the one just
            // switched to above.
            if (_node is Portal)
            {
                currentConnection.TryAddNode((_node as Portal).otherEnd);
                newDog = true;
            }
        }

        return newDog;
    }

    public void TryRemoveNode(Node _node)
    {
        // Assigning through the property moves the highlight to the node's connection. A node
        // without a connection leaves this null, and nothing is removed.
        currentConnection = _node.currentlyConnectedTo;

        //Try remove a node
        if (currentConnection != null)
        {
            // On failure the node's connection is read again and one more removal is tried; the
            // retry's result is not checked.
            if (!currentConnection.TryRemoveNode(_node))
            {
                //If we failed to remove the node due to it beeing in another link
                currentConnection = _node.currentlyConnectedTo;
                currentConnection.TryRemoveNode(_node);
            }
        }
    }

    public void RemoveLastNode()
    {
        if (lastNodeAdded != null)
        {
            // The guard tests lastNodeAdded, but the node removed is the last entry of the active
            // connection, so currentConnection must be set and hold at least one node.
            Node toRemove = currentConnection.nodes[currentConnection.nodes.Count - 1];

            TryRemoveNode(toRemove);
            CheckIfAllComplete();

            StartCoroutine(toRemove.CalcTubeStateNextFrame());
        }
    }

    // Checks if all the dogs are complete in their own right and need to be last in the node for that format
    public void CheckIfAllComplete()
    {
        // An empty connections list leaves this false, so a level with no registered connections
        // counts as complete.
        bool foundNotCompleted = false;
        foreach (var connection in connections)
        {
            if (!connection.complete)
            {
                foundNotCompleted = true;
            }
        }

        if (!foundNotCompleted)
        {
            // Runs on every call while all connections are complete, rewriting the save and the
            // next-level entry each time.
            SaveData();
            AddNextLevelToSave();

            levelComplete = true;

            //Show bulb animations and win screen
            if (wellDoneScreen != null)
            {
                //Calculate percentage of wonder

                int hamCount = 0;
                foreach (Bulb b in instance.bulbs)
                {
                    if(b.active)
                    {
                        hamCount++;
                    }
                }
                wellDoneScreen.SetActive(true);
                // The count is cast before dividing. For example, 3 of 4 lit gives 0.75, above
                // 0.65, for two hearts, and 1 of 2 gives 0.5 for one heart. With no bulbs the
                // result is NaN, both comparisons fail and one heart is shown.
                float percentOfBulbsActive = (float)hamCount / bulbs.Count;

                if(percentOfBulbsActive == 1)
                {
                    //Send over steam achievements
                    if (SceneManager.GetActiveScene().buildIndex % 5 == 0 && SteamManager.Initialized)
                    {
                        CheevoManager.UnlockAchievement((eAchievements)SceneManager.GetActiveScene().buildIndex);
                        Debug.Log("sent " + (eAchievements)SceneManager.GetActiveScene().buildIndex);
                    }

                    winScreenAnimator.SetBool("3Heart", true);
                    GlobalSounds.PlayGlobal("Fanfare3");
                    GlobalSounds.PlayGlobal("Fireworks");
                    GlobalSounds.PlayGlobal("Cheering");
                    GlobalSounds.PlayGlobal("Fanfare1");

                }
                else if(percentOfBulbsActive > 0.65f)
                {
                    winScreenAnimator.SetBool("2Heart", true);
                    GlobalSounds.PlayGlobal("Fanfare2");
                    GlobalSounds.PlayGlobal("Cheering");
                }
                else
                {
                    winScreenAnimator.SetBool("1Heart", true);
                    GlobalSounds.PlayGlobal("Fanfare1");
                }
            }
            else
            {
                Debug.LogWarning("The winScreen var is not pointed at the win screen object");
            }
        }
        else if(wellDoneScreen == null || wellDoneScreen.activeInHierarchy)
        {
            levelComplete = false;
            if (wellDoneScreen != null)
            {
                wellDoneScreen.SetActive(false);
            }
            else
            {
                Debug.LogWarning("The winScreen var is not pointed at the win screen object");
            }
        }
    }

    /// <summary>
    /// Records the current level as completed with every bulb and a length of 1, then writes the
    /// save. It then loads index+1, or index+2 when index+1 is a multiple of 5 (from 4 it loads 6),
    /// or 0 when there is no later scene.
    /// </summary>
    private void DebugCompleteLevel()
    {
        LoadData();
        LevelSaveData levelData;

        if (saveData.dictionary.ContainsKey(SceneManager.GetActiveScene().buildIndex))
        {
            //Load score from save
            levelData = saveData.dictionary[SceneManager.GetActiveScene().buildIndex];
        }
        else
        {
            //Create New save
            levelData = new LevelSaveData(SceneManager.GetActiveScene().buildIndex);
            saveData.dictionary.Add(SceneManager.GetActiveScene().buildIndex, levelData);
        }

        //Set up final save data
        levelData.hamsCollected = bulbs.Count;
        levelData.totalHams = bulbs.Count;
        levelData.totalLength = 1;
        levelData.completed = true;



        //Save file
        using (Stream stream = File.Open(Application.persistentDataPath + "/data.ppsave", FileMode.Create))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, saveData);
        }


        int levelIndex = 0;

        if (SceneManager.sceneCountInBuildSettings > SceneManager.GetActiveScene().buildIndex + 1)
        {
            if ((SceneManager.GetActiveScene().buildIndex + 1) % 5 != 0)
                levelIndex = SceneManager.GetActiveScene().buildIndex + 1;
            else
                levelIndex = SceneManager.GetActiveScene().buildIndex + 2;
        }

        SceneManager.LoadScene(levelIndex);

    }

    public void UpdateComment(string _comment)
    {
        levelComments = _comment;
    }

    /// <summary>
    /// Reads the save into instance.saveData and returns true. On any failure it copies an existing
    /// file to .bak, overwriting any older backup, writes a save through CreateSave and returns
    /// false; an exception from CreateSave reaches the caller.
    /// </summary>
    public static bool LoadData()
    {
        try
        {
            using (Stream stream = File.Open(Application.persistentDataPath + "/data.ppsave", FileMode.Open))
            {
                BinaryFormatter bf = new BinaryFormatter();
                instance.saveData = (SaveData)bf.Deserialize(stream);
                return true;
            }
        }
        catch (System.Exception e)
        {
            string path = Application.persistentDataPath + "/data.ppsave";
            if (File.Exists(path))
            {
                //Save can't be read - keep a copy of it, so the player's progress isn't lost when the new save replaces it
                Debug.LogError("Save could not be read, copied to " + path + ".bak: " + e.Message);
                File.Copy(path, path + ".bak", true);
            }

            if (CreateSave())
            {
                //Save not found or unreadable - creating save and reloading level
                return false;
            }
            else
            {

                //Save and load failed - changing level              
                return false;
            }
        }
    }

    public void GotoLevel(int index)
    {
        StartCoroutine(LevelTransition(index));
    }

    /// <summary>
    /// Creates an empty SaveData only when none is loaded, so progress already in memory is written
    /// back rather than reset. It returns true whenever it finishes, since a failed write throws
    /// instead.
    /// </summary>
    public static bool CreateSave()
    {
        //Save data gets fullfiled in a carrying on function
        //If instance saveData is not null and this is called then it means an accidental save has been removed, so we keep the same data so we dont have to play from the start
        if (instance.saveData == null)
        {
            instance.saveData = new SaveData();
        }

        using (Stream stream = File.OpenWrite(Application.persistentDataPath + "/data.ppsave"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, instance.saveData);
        }

        Debug.Log("save created at " + Application.persistentDataPath);
        return true;
    }

    /// <summary>
    /// Reloads from disk, merges this run's result into the current level's record keeping the best
    /// values, then rewrites the whole file.
    /// </summary>
    bool SaveData()
    {
        LoadData();
        //Only add a new play if its the first run through
        if (AnalyticsData.levelsCompleteInThisSitting <= 1)
        {
            saveData.numberOfTimesLoaded++;
        }

        LevelSaveData levelData;

        if (saveData.dictionary.ContainsKey(SceneManager.GetActiveScene().buildIndex))
        {
            //Load score from save
            levelData = saveData.dictionary[SceneManager.GetActiveScene().buildIndex];
        }
        else
        {
            //Create New save
            levelData = new LevelSaveData(SceneManager.GetActiveScene().buildIndex);
            saveData.dictionary.Add(SceneManager.GetActiveScene().buildIndex, levelData);
        }

        //See if the bulbs collected are greater than already recorded scores for this level, if so record new ones
        int bulbsCollected = 0;

        foreach (var bulb in instance.bulbs)
        {
            if (bulb.active)
            {
                bulbsCollected++;
            }
        }

        // Keeps the best bulb count. For example, a stored 2 with 3 lit now becomes 3, while 1 lit
        // leaves 2.
        if (levelData.hamsCollected < bulbsCollected)
        {
            levelData.hamsCollected = bulbsCollected;
        }

        //See if the total length used of complete dogs is less than already recorded scores for this level, if so record new ones
        levelData.totalHams = bulbs.Count;

        // Length is the node count summed over every connection. For example, a stored 12 with 10
        // now records 10, while 14 keeps 12.
        int connectionLengthCompleted = 0;
        foreach (var connection in connections)
        {
            connectionLengthCompleted += connection.nodes.Count;
        }

        //A new record has no length yet (0), so the first completion always records one
        if (levelData.totalLength == 0 || levelData.totalLength > connectionLengthCompleted)
        {
            levelData.totalLength = connectionLengthCompleted;
        }
        levelData.completed = true;

        //save last played
        if (!SceneManager.GetActiveScene().name.Contains("Menu"))
            saveData.lastLevelPlaying = SceneManager.GetActiveScene().buildIndex;

        //Save file
        using (Stream stream = File.Open(Application.persistentDataPath + "/data.ppsave", FileMode.Create))
        {
            // FileMode.Create truncates the file, so the whole just-reloaded SaveData is written
            // out.
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, saveData);
        }

        return true;
    }

    public void ClearDataAndReload()
    {
        instance.saveData = new SaveData();
        using (Stream stream = File.OpenWrite(Application.persistentDataPath + "/data.ppsave"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, instance.saveData);
        }

        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Gives the next build index an empty record so it counts as unlocked, and writes the file
    /// only when that record is new. Reloading first picks up what SaveData has just written.
    /// </summary>
    void AddNextLevelToSave()
    {
        LoadData();

        if (!saveData.dictionary.ContainsKey(SceneManager.GetActiveScene().buildIndex + 1))
        {
            LevelSaveData levelData = new LevelSaveData(SceneManager.GetActiveScene().buildIndex + 1);
            saveData.dictionary.Add(SceneManager.GetActiveScene().buildIndex + 1, levelData);

            using (Stream stream = File.Open(Application.persistentDataPath + "/data.ppsave", FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(stream, saveData);
            }
        }
    }
}
