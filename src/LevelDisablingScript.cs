/*
 * Turns on the arrow objects set up for the level being played, and when EnableBackArrows is
 * called, swaps that level's come arrows for its back arrows. Each of levels 1 to 10 has its own
 * three arrays filled in the Inspector. Start passes GameManager.instance.levelToLoad to
 * DisableItemAccordingToLevel, which despite its name only activates objects. A level number
 * outside 1 to 10 changes nothing in either method.
 */
using UnityEngine;

public class LevelDisablingScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; later instances leave it unchanged.
    /// </summary>
    public static LevelDisablingScript instance;
    /// <summary>
    /// Objects switched on when the level starts, one array per level number; an empty array turns
    /// nothing on for that level.
    /// </summary>
    public GameObject[] lvl1EnabledIArrows;
    public GameObject[] lvl2EnabledIArrows;
    public GameObject[] lvl3EnabledIArrows;
    public GameObject[] lvl4EnabledIArrows;
    public GameObject[] lvl5EnabledIArrows;
    public GameObject[] lvl6EnabledIArrows;
    public GameObject[] lvl7EnabledIArrows;
    public GameObject[] lvl8EnabledIArrows;
    public GameObject[] lvl9EnabledIArrows;
    public GameObject[] lvl10EnabledIArrows;


    /// <summary>
    /// Back arrows keep the state the scene gives them until EnableBackArrows switches them on for
    /// the matching level.
    /// </summary>
    public GameObject[] lvl1BackArrows;
    public GameObject[] lvl2BackArrows;
    public GameObject[] lvl3BackArrows;
    public GameObject[] lvl4BackArrows;
    public GameObject[] lvl5BackArrows;
    public GameObject[] lvl6BackArrows;
    public GameObject[] lvl7BackArrows;
    public GameObject[] lvl8BackArrows;
    public GameObject[] lvl9BackArrows;
    public GameObject[] lvl10BackArrows;

    /// <summary>
    /// Come arrows are switched off by EnableBackArrows in the same call that turns that level's
    /// back arrows on.
    /// </summary>
    public GameObject[] lvl1ComeArrows;
    public GameObject[] lvl2ComeArrows;
    public GameObject[] lvl3ComeArrows;
    public GameObject[] lvl4ComeArrows;
    public GameObject[] lvl5ComeArrows;
    public GameObject[] lvl6ComeArrows;
    public GameObject[] lvl7ComeArrows;
    public GameObject[] lvl8ComeArrows;
    public GameObject[] lvl9ComeArrows;
    public GameObject[] lvl10ComeArrows;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }   //end of awake

    void Start()
    {
        // Needs GameManager.levelToLoad set before this scene starts; 0 or anything above 10
        // activates nothing.
        DisableItemAccordingToLevel(GameManager.instance.levelToLoad);
    }   //end of func

    public void DisableItemAccordingToLevel(int levelNumber)
    {
        // Level numbers are 1-based and matched one branch at a time, so levelNumber 3 activates
        // only lvl3EnabledIArrows and leaves other levels' arrows as they are. Supporting an
        // eleventh level needs a new array field and a new branch here and in EnableBackArrows.
        if (levelNumber == 1)
        {
            foreach (var item in lvl1EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 2)
        {
            foreach (var item in lvl2EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 3)
        {
            foreach (var item in lvl3EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 4)
        {
            foreach (var item in lvl4EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 5)
        {
            foreach (var item in lvl5EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 6)
        {
            foreach (var item in lvl6EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 7)
        {
            foreach (var item in lvl7EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 8)
        {
            foreach (var item in lvl8EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 9)
        {
            foreach (var item in lvl9EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
        else if (levelNumber == 10)
        {
            // Last handled level; the chain has no else, so unmatched numbers pass through without
            // effect.
            foreach (var item in lvl10EnabledIArrows)
            {
                item.SetActive(true);
            }
        }
    }   //end of func
    /// <summary>
    /// Turns the level's back arrows on first, then its come arrows off. Calling it twice for the
    /// same level gives the same result, because it only sets states and never toggles them.
    /// </summary>
    public void EnableBackArrows(int levelNumber)
    {
        if (levelNumber == 1)
        {
            foreach (var item in lvl1BackArrows)
            {
                item.SetActive(true);
            }
            // An object listed in both the back and come arrays of one level ends up inactive,
            // because the come loop runs second.
            foreach (var item in lvl1ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 2)
        {
            foreach (var item in lvl2BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl2ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 3)
        {
            foreach (var item in lvl3BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl3ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 4)
        {
            foreach (var item in lvl4BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl4ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 5)
        {
            foreach (var item in lvl5BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl5ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 6)
        {
            foreach (var item in lvl6BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl6ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 7)
        {
            foreach (var item in lvl7BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl7ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 8)
        {
            foreach (var item in lvl8BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl8ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 9)
        {
            foreach (var item in lvl9BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl9ComeArrows)
            {
                item.SetActive(false);
            }
        }
        else if (levelNumber == 10)
        {
            // Level 10 is the highest handled here: EnableBackArrows(10) activates lvl10BackArrows
            // and hides lvl10ComeArrows.
            foreach (var item in lvl10BackArrows)
            {
                item.SetActive(true);
            }
            foreach (var item in lvl10ComeArrows)
            {
                item.SetActive(false);
            }
        }
    }
}
