/*
 * Builds the level selection screen from PlayerPrefs unlock flags and loads a chosen level through
 * the loading scene. CheckForUnlockedLevels sets levelStatusBools and the button sprites, and
 * LoadThisLevel reads those bools to choose between loading the level and showing the locked
 * strip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using admob;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by level number from 1 to totalLevels, so each array needs totalLevels + 1 elements;
    /// CheckForUnlockedLevels never sets element 0.
    /// </summary>
    public Button[] levelButtons;
    public bool[] levelStatusBools;
    public Sprite[] levelNumsImages;
    public Sprite lockLevelImage;
    public Animator levelLockedStrip;
   
    public int totalLevels = 10;

    void Start()
    {
        CheckForUnlockedLevels();

        Admob.Instance().removeBanner("defaultBanner");
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_LEFT, 0, "defaultBanner");
    }   //end of func

    public void LoadThisLevel(int levelIndex)
    {
        if (levelStatusBools[levelIndex] == true)
        {
            // The chosen level is stored on GameManager, where GamePlayManager and
            // LevelDisablingScript read it after the loading scene.
            GameManager.instance.levelToLoad = levelIndex;
            GameObject.Find("Fade Outgoing").GetComponent<Animator>().SetTrigger("Fade Outgoing");
            SoundManager.instance.click.Play();
            StartCoroutine(GotoHERE("Loading Scene"));
        }
        else if(levelStatusBools[levelIndex] == false)
        {
            Debug.Log("Level Locked");

            levelLockedStrip.SetTrigger("Show Level Locked");
            SoundManager.instance.error.Play();
        }
    }   //end of func

    public void GotoMenu()
    {
        GameObject.Find("Fade Outgoing").GetComponent<Animator>().SetTrigger("Fade Outgoing");
        StartCoroutine(GotoHERE("Bus Selection"));
        SoundManager.instance.click.Play();
    }   //end of func

    IEnumerator GotoHERE(string sceneToLoad)
    {
        yield return new WaitForSecondsRealtime(0.8f);
        SceneManager.LoadScene(sceneToLoad);
    }   //end of enumerator

    void CheckForUnlockedLevels()
    {
        // Level1 is written as 1 on every Start, so the first level is always open here. A stored
        // value other than 0 or 1 leaves that level's bool and sprite as the Inspector set them.
        PlayerPrefs.SetInt("Level1", 1);
        for (int i = 1; i <= totalLevels; i++)
        {
            if (PlayerPrefs.GetInt("Level" + i) == 1)
            {
                levelStatusBools[i] = true;
                levelButtons[i].image.sprite = levelNumsImages[i];
            }
            else if (PlayerPrefs.GetInt("Level" + i) == 0)
            {
                levelStatusBools[i] = false;
                levelButtons[i].image.sprite = lockLevelImage;
            }
        }
    }   //end of func
}
