using UnityEngine;

/// <summary>
/// The level timer's running flag and its warning beep.
/// </summary>
public class TimerScript : MonoBehaviour
{
    public static TimerScript instance;
    public AudioSource beepSound;
    public bool isTimeStarted;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }   //end of awake

    public void StartBeep()
    {
        beepSound.Play();
    }   //end of func

    public void StopBeep()
    {
        beepSound.Stop();
    }   //end of func
}
