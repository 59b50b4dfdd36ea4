using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Fades in a loading canvas, then loads a scene asynchronously while driving a fill bar, a percent
/// label and a pitch-rising sound.
/// </summary>
public class AsyncLoaderPercent : MonoBehaviour
{
    //name of the level
    public string nameOfLevel;
    // bar image on the scene, that we need to fill (set fillMethod to Filled in unity editor)
    public Image barImage;
    // text that represents loading percent
    public Text percent;
    //urrentAsync Operation
    AsyncOperation async;

    public AudioSource loadSound;
    public float deltaFillAmount;

    public CanvasGroup canvasGroup;
    public float warmUpTime = 0.3f;

    public AnimationCurve loadingCurve;
    public void Start ()
    {
        //We start up coroutine (just like UnityEngine .Start () and .Update (), (can be the same, but it's another story ))
        StartCoroutine (LoadLevelWithBar ());
    }
    IEnumerator LoadLevelWithBar()
    {
        float initTime = 0;
        // Fades in linearly over warmUpTime; with warmUpTime 0.3, alpha reaches 0.5 at 0.15 s.
        while(initTime < warmUpTime)
        {
            initTime += Time.deltaTime;
            canvasGroup.alpha = initTime / warmUpTime;
            yield return null;
        }
        canvasGroup.alpha = 1;
        //Asynchronously loads the level
        async = SceneManager.LoadSceneAsync(nameOfLevel);
        //For the duration of process (that is checked by completeness)
        while (!async.isDone)
        {
            //All this crap here is because Async.progress goes from 0f to 0.9f ;_;
            float standingProgress = Mathf.Clamp01(async.progress / 0.9f);

            standingProgress = loadingCurve.Evaluate(standingProgress);
            //We show it via text ( this can  be made via Slider per example (It's your imagination)
            float wholePercent = (int)(standingProgress* 100f);

            percent.text = " " + wholePercent + "%";

            // The sound only plays when the shaped value changes, not on every frame.
            if(deltaFillAmount != standingProgress)
            {
                deltaFillAmount = standingProgress;
                PlayAudioPop(standingProgress);
            }

            barImage.fillAmount = standingProgress;
            yield return null;
        }
    }

    public void PlayAudioPop(float progress)
    {
        // Pitch rises from 1 at zero progress to 3 at full progress.
        float pitch = progress*2;
        pitch = pitch + 1;
        loadSound.pitch = pitch;
        // Very small values below 0.02 change the pitch but stay silent.
        if(progress > 0.02f)
        {
            loadSound.Play();
        }
    }
}
