using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadSceneAsync(1); //Load the game scene in a different thread to prevent freezing
        // Runs as soon as the load has started, before the new scene is active.
        AudioManager.Instance.musicSource.Stop();
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
