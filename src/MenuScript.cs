using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu actions: play, store and policy links, and a quit confirmation.
/// </summary>
public class MenuScript : MonoBehaviour
{
    [SerializeField]
    private string More_By_Us_URL;   //Url of Your Account More Other Apps


    [SerializeField]
    private string Rate_Us;   // Your App's URL

    [SerializeField]
    private string Privacy_Policy;   // Your Privacy Policy

    public GameObject quit1;
    public void Play()
    {
        // The scene change is handed to Checking.WaitAndDo with the scene name.
        StartCoroutine(Checking.WaitAndDo("Bus Selection"));
    }   //end of func

    public void ShowSettings()
    {
        
    }   //end of func

    public void MoreByUs()
    {
        Application.OpenURL(More_By_Us_URL);
    }   //end of func

    public void RateUs()
    {
        Application.OpenURL(Rate_Us);
    }
    public void Privacy()
    {
        Application.OpenURL(Privacy_Policy);
    }
    public void qui_pnl()
    {
        quit1.SetActive(true);
    }
    public void qui_yes()
    {
        Application.Quit();
    }


    public void qui_no()
    {
        quit1.SetActive(false);
    }
    void Update()
    {
        // The Android back key maps to Escape and opens the quit confirmation rather than
        // quitting.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            quit1.SetActive(true);


        }
    }

}
