/*
 * Plays a screen transition over a material and registers itself as a singleton while enabled.
 * StartTransition is throttled by a decaying overheating meter. It asks the SnapshotToTexture on
 * the same GameObject for a screenshot and sets the chosen gradient mask. It then runs a coroutine
 * that switches the game camera off across two end-of-frame waits and eases the animated float
 * from 1 to 0 over the transition's duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Medicine;
using UnityEngine;

[Register.Single]
[DefaultExecutionOrder(-1)]//Make sure it is registered before anyone else
public class TransitionQuadAnim : MonoBehaviour
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<TransitionQuadAnim>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<TransitionQuadAnim>.UnregisterInstance(this);
    }
    [SerializeField]
    Material transitionMaterial;
    [SerializeField]
    SnapshotToTexture snapshotTexture;

    [SerializeField]
    List<Transition> transitions;
    
    [Serializable]
    public class Transition
    {
        public float transitionTime;
        public Texture2D transitionTexture;
    }

    [SerializeField]
    string nameOfAnimatedFloat = "_ColorizePower";
    [SerializeField]
    string nameOfGradientTexture = "_ColorizeMask";

    public GameObject loadingPanel;

    void Start()
    {
        // Overrides whatever was assigned in the inspector, so SnapshotToTexture must sit on the
        // same GameObject.
        snapshotTexture = GetComponent<SnapshotToTexture>();
        transitionMaterial.SetFloat(nameOfAnimatedFloat, 0);
    }
    
    [SerializeField]
    float overheating = 0f;

    private void Awake()
    {
    }

    void Update()
    {
        // Heat drains at 2 units per second and is kept between 0 and 0.7.
        overheating -= Time.deltaTime * 2;
        overheating = Mathf.Clamp(overheating, 0, 0.7f);
    }

    public void StartTransition(int index)
    {
        // Heat is added before the check, so rejected calls heat it further. Starting from 0, a
        // first call reaches 0.3 and runs, and an immediate second call reaches 0.6 and is
        // dropped. After 0.25 s the heat has drained to 0.1, so the next call reaches exactly 0.4
        // and passes.
        overheating += 0.3f;
        
       if(overheating > 0.4f) return;

        snapshotTexture.TakeSnapshot();

        transitionMaterial.SetTexture(nameOfGradientTexture, transitions[index].transitionTexture);
        
        StartCoroutine(TransitionRoutine(index));
    }

    IEnumerator TransitionRoutine(int index)
    {
        Debug.Log("Animated Transition");
        // The camera stays off until the second end-of-frame after the call, which spans the end
        // of frame at which the snapshot started above reads the screen.
        gameCamera.enabled = false;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        gameCamera.enabled = true;
        
        float t = 0;
        
        // With a transitionTime of 0 the loop never runs and the float keeps its previous value.
        while (t < transitions[index].transitionTime)
        {
            t += Time.deltaTime;
            float progress = t / transitions[index].transitionTime;
            
            // With a transitionTime of 0.5, t = 0.25 gives 0.5. On the last frame t can pass the
            // duration, for example t = 0.52 gives -0.04.
            transitionMaterial.SetFloat(nameOfAnimatedFloat, 1-progress);
            yield return null;
        }
        
    }

    /// <summary>
    /// The camera is re-enabled at the end of the current frame by the coroutine below.
    /// </summary>
    public void SleepCameraForOneFrame()
    {
        gameCamera.enabled = false;
        StartCoroutine(WakeCameraAtEndOfFrame());
    }
    IEnumerator WakeCameraAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        gameCamera.enabled = true;
    }
                                              
    [SerializeField] Camera gameCamera = null; 
}
