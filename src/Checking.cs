using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change after the same 0.8 second realtime wait that the fade uses elsewhere.
/// </summary>
public static class Checking
{
    public static IEnumerator WaitAndDo(string sceneToLoad)
    {
        yield return new WaitForSecondsRealtime(0.8f);
        SceneManager.LoadScene(sceneToLoad);
    }   //end of func
}
