using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUILevelSwapper : MonoBehaviour
{
    /// <summary>
    /// GetComponentsInChildren without includeInactive skips inactive children, so only buttons
    /// active at Awake are paged.
    /// </summary>
    private List<LevelSelectButton> buttons = new List<LevelSelectButton>(); // list that holds all the buttons in the current level select page

    private int currentPage = 1; //the current level page its on

    private int pages;

    public GameObject incrementUpButton; //level select button that moves you up a page
    public GameObject incrementDownButton; //level select button that moves you down a page

    private void Awake()
    {
        incrementDownButton.SetActive(false); //hides the button that changes you down a the page
        // Excludes two scenes from the count. Example: 42 scenes give 40 / 20 = 2 pages, and 43
        // give 3.
        pages = Mathf.CeilToInt((SceneManager.sceneCountInBuildSettings-2) / 20f); // At 20 buttons per page works out the total amount of pages
        foreach(LevelSelectButton b in GetComponentsInChildren<LevelSelectButton>())
        {
            buttons.Add(b); //gets all of the level selects buttons within a page
        }
    }

    public void IncrementUpLevels() //called by the up level button
    {
        foreach(LevelSelectButton b in buttons)
        {
            // Each button keeps its slot and moves by 20, which assumes 20 buttons per page.
            b.levelIndex += 20; // increments all level select buttons to correspond to the incremented page
            // levelIndex must stay below sceneCount − 1, so the last build scene never gets a
            // button.
            if (b.levelIndex < SceneManager.sceneCountInBuildSettings-1)
            {
                b.gameObject.SetActive(true); //turns on any button that needs to be renderd
                b.Init(); // once its updated its level and wether or not its played makes sure everything is consistent with whats expected;
            }      
            else
            {
                b.gameObject.SetActive(false); // if its over the total levels (and goes over into the testing level) turns off button
            }
        }
        currentPage += 1;
        PageChangeButtonLogic(); //makes sure input order is correct for the page

    }

    public void IncrementDownLevels() //called by the down level button
    {
        foreach (LevelSelectButton b in buttons)
        {
            b.levelIndex -= 20; // dectreases all level select buttons to correspond to the incremented page
            if (b.levelIndex >= 0)
            {
                b.gameObject.SetActive(true);//turns on any button that needs to be renderd
                b.Init(); // once its updated its level and wether or not its played makes sure everything is consistent with whats expected;
            }
            else
            {
                b.gameObject.SetActive(false); // if its below 0 turns off button
            }
        }
        currentPage -= 1;
        PageChangeButtonLogic(); //makes sure inputs dissapear if we are at the first or last page;

    }

    /// <summary>
    /// Uses exact page equality. The arrows change only here, not in Awake.
    /// </summary>
    private void PageChangeButtonLogic()
    {
        if(currentPage == 1)
        {
            incrementDownButton.SetActive(false); //if on the first page turn off the down incrmentor button
        }
        else
        {
            incrementDownButton.SetActive(true); // if not turn it on
        }

        if(currentPage == pages)
        {
            incrementUpButton.SetActive(false); // if on the last page turn off the up incrementor button
        }
        else
        {
            incrementUpButton.SetActive(true); // if not turn it on
        }
    }
}
