/*
 * Loads the scene at build index levelToGoTo asynchronously, 0.75 seconds after this component
 * starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenScript : MonoBehaviour
{
    public int levelToGoTo;
    void Start()
    {
        Invoke("GoToScene", 0.75f);
    }

    void GoToScene()
    {
        SceneManager.LoadSceneAsync(levelToGoTo);
    }
}
