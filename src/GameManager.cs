using UnityEngine;

/// <summary>
/// Keeps the chosen bus and level across scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int selectedBus;
    public int levelToLoad;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }   //end of awake
}
