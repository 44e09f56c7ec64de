using UnityEngine;

/// <summary>
/// UI sounds, and the ad slot count that GamePlayManager keeps here across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource click, error, cheers;
    public int adCounter;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }   //end of awake
}
