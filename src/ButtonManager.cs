/*
 * Menu button handlers that either quit or load scenes by build index through LoadSence's fade
 * transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    [SerializeField]
    AudioClip menuClip;
    public void OnStartClick()
    {   
        LoadSence.instence.loadScene(1);
    }


    public void OnLoadMapClick()
    {
        LoadSence.instence.loadScene(2);

    }

    public void OnExitGame()
    {
        Application. Quit();
    }

    public void backToMain()
    {   

        // Restores normal time, because the pause menu and the win screen set timeScale to 0.
        Time.timeScale = 1;
        AudioManager.instance.audioSource.clip = menuClip;
        AudioManager.instance.audioSource.Play();
        LoadSence.instence.loadScene(0);
    }
}
