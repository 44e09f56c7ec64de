using UnityEngine;

/// <summary>
/// Holds the siren that GamePlayManager stops and restarts.
/// </summary>
public class NavigationGamePlay : MonoBehaviour
{
    public static NavigationGamePlay instance;
    public AudioSource SirenSound;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }   //end of awake
}
