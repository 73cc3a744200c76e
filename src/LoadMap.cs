/*
 * On start, switches the music to the battle clip and loads build index 3 behind LoadSence's
 * progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadMap : MonoBehaviour
{
    [SerializeField]
    AudioClip battleClip;
    private void Start()
    {
        AudioManager.instance. audioSource.clip = battleClip;
        AudioManager.instance.audioSource.Play();
        LoadSence.instence.loadMap(3);
    }
}
