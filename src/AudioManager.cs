using UnityEngine;

/// <summary>
/// The one music source. It lives on across scene loads; the copy that comes with the menu scene
/// loaded again removes itself, so the music goes on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioSource audioSource;
    private void OnEnable()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource.Play();
    }
}
