using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//This class controls the selection of levels ( on the level select screen)
public class LevelSelectButton : MonoBehaviour
{
    public Text levelNumber; // Text component on the button, needs to be updated when the level changes
    public int levelIndex; //The level that is loaded by the button

    private LevelSaveData levelData;

    //Below are the individual filling up checks for the hearts on the level button visualisations

    public Image left;
    public Image mid;
    public Image right;

    public Image lockIcon;

    public Color heartLitColour;
    public Color heartNotLitColour;

    void Start()
    {
        // Replaces any inspector value with the first child Text.
        levelNumber = GetComponentInChildren<Text>();
        Init();
    }


    /// <summary>
    /// Levels below 5 are open. A multiple of 5 needs save data for the four levels before it, each
    /// with every ham. Example: level 10 needs 6–9 full.
    /// </summary>
    private bool CheckIfShouldBeLocked() //is the button locked
    {
        if(levelIndex < 5)
        {
            return false; //the first 5 levels are always unlocked
        }

        if(levelIndex % 5 == 0)
        {
            //Check the previous levels to see if they are practised
            // if not return true

            for (int i = 1; i < 5; i++)
            {
                if (!GameManager.instance.saveData.dictionary.ContainsKey(levelIndex - i))
                {
                    return true; //if we don't have save data for the level return true, means the level is locked;
                }

                if(GameManager.instance.saveData.dictionary[levelIndex - i].hamsCollected != GameManager.instance.saveData.dictionary[levelIndex - i].totalHams)
                {
                    return true;
                }
            }
            return false;
            // if practised return false
        }
        else
        {
            //if its 1,2 or 3 complete, or all its neighbours are complete unlock if the conditions are met
            int numberOfStars = 0;

            // Rounds down to the block start, then adds stars from the four completed levels
            // before that block: 3 for full, 2 above 0.65, 1 otherwise. At least 4 unlocks.
            // Example: level 12 checks 9, 8, 7 and 6.
            int index = levelIndex - (levelIndex % 5);

            for(int i = index-1; i > index - 5; i--)
            {
                if(GameManager.instance.saveData.dictionary.ContainsKey(i) && GameManager.instance.saveData.dictionary[i].completed)
                {
                    LevelSaveData data = GameManager.instance.saveData.dictionary[i];
                    float ham = (float)data.hamsCollected / data.totalHams;

                    if (ham > 0.99999f)
                    {
                        numberOfStars += 3;
                    }
                    else if (ham > 0.65f)
                    {
                        numberOfStars += 2;
                    }
                    else numberOfStars += 1;
                }
            }

            if(numberOfStars >= 4)
            {
                return false;
            }

            return true;
        }
    }

    public void Init()
    {
        // The "00" format pads single digits, so 7 shows as "07".
        levelNumber.text = levelIndex.ToString("00");

        // Buttons are reused across pages, so the lock state is reset before it is worked out
        // again.
        GetComponentInChildren<Button>().interactable = true;
        lockIcon.enabled = false;

        if (GameManager.instance.saveData.dictionary.ContainsKey(levelIndex))
        {
            levelData = GameManager.instance.saveData.dictionary[levelIndex];

            right.color = heartNotLitColour;
            left.color = heartNotLitColour;
            mid.color = heartNotLitColour;

            // When both counts are zero, every heart stays unlit even for a completed level.
            if (levelData.hamsCollected != 0 || levelData.totalHams != 0)
            {
                float ham = (float)levelData.hamsCollected / levelData.totalHams;

                if (ham > 0.99999f)
                {
                    right.color = heartLitColour;
                    left.color = heartLitColour;
                    mid.color = heartLitColour;
                }
                else if (ham > 0.65f)
                {
                    left.color = heartLitColour;
                    right.color = heartLitColour;
                }
                else if (levelData.completed)
                {
                    left.color = heartLitColour;
                }
            }

        }
        else
        {
            right.color = heartNotLitColour;
            left.color = heartNotLitColour;
            mid.color = heartNotLitColour;
        }

        // A locked button always shows no hearts, whatever its save data says.
        if(CheckIfShouldBeLocked())
        {
            GetComponentInChildren<Button>().interactable = false;
            lockIcon.enabled = true;
            mid.color = heartNotLitColour;
            right.color = heartNotLitColour;
            left.color = heartNotLitColour;
        }
    }

    public void LoadLevel() //starts the transition that loads the level
    {
        StartCoroutine(GameManager.instance.LevelTransition(levelIndex));
    }
}
