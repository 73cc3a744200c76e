/*
 * Handles scene transitions through a shared instance. loadScene fades out and then loads a scene.
 * loadMap loads a scene behind a progress slider and activates it only after the slider and the
 * load have both reached 0.9 and the fade has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSence:MonoBehaviour
{
    [SerializeField]
    Animator animator;
    [SerializeField]
    float fadeTime;
    [SerializeField]
    Slider mapLoadSlider;
    float progressValue;
    public static LoadSence instence { get; private set; }
    private void OnEnable()
    {
        // The most recently enabled instance becomes the shared one.
        instence = this;
    }

    public void loadScene(int num)
    {
        StartCoroutine(sceneLoader(num));
    }
    IEnumerator sceneLoader(int num)
    {
        animator.SetBool("FadeOut", true);
        yield return new WaitForSeconds(fadeTime);
        AsyncOperation op = SceneManager.LoadSceneAsync(num);
        op.allowSceneActivation = true;
        yield return op;
    }

    public void loadMap(int num)
    {
        StartCoroutine(sceneLoadMap(num));
    }

    IEnumerator sceneLoadMap(int num)
    {
        yield return null;
        AsyncOperation Operation= SceneManager.LoadSceneAsync(num);
        // While activation is held back, Unity stops the load's progress at 0.9 until activation
        // is allowed.
        Operation.allowSceneActivation = false;
        while(!Operation.isDone)
        {
            // The slider advances by 0.01 per frame regardless of real progress, so it needs at
            // least 90 frames to reach 0.9 even when the load is fast.
            progressValue += 0.01f;
            mapLoadSlider.value = progressValue;
            if(Operation.progress>=0.9f && progressValue >= 0.9f)
            {
                mapLoadSlider.value = 1;
                animator.SetBool("FadeOut", true);
                yield return new WaitForSeconds(fadeTime);
                Operation.allowSceneActivation = true;

            }
            yield return null;
        }
        yield return null;
    }
}
