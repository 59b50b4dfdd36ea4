/*
 * Shakes the object by setting its local position to basicMult scaled by the fade curve times the
 * oscillation curve, once per frame, until the fade time runs out. It then snaps back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This handles camera shaking for electric style impact
/// </summary>
public class CameraShaker : MonoBehaviour
{
    [SerializeField]
    AnimationCurve oscilationCurve;
    [SerializeField]
    AnimationCurve fadeCurve;
    [SerializeField]
    Vector3 basicMult;

    Coroutine shakeRoutine;

    [SerializeField, Header("debug")]
    float debugOSC;
    [SerializeField]
    float debugFade;
    void Start()
    {

    }

    public void StartShake(float oscilation, float fade)
    {
        // A new call does not stop a running shake, so overlapping coroutines both write
        // localPosition every frame.
        shakeRoutine = StartCoroutine(ShakeCoroutine(oscilation, fade));
    }

    public void DebugShake()
    {
        StartShake(debugOSC, debugFade);
    }


    public IEnumerator ShakeCoroutine(float oscilation, float fade)
    {
        float timer = fade;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            // The curve input runs from near 0 to 1 over the shake; for example, with fade 0.5 and
            // 0.25 s elapsed, the input is 0.5.
            float fadeAmount = fadeCurve.Evaluate(1 - (timer / fade));
            // Sampled at remaining time times oscilation, so larger values move faster along the
            // oscillation curve.
            float osc = oscilationCurve.Evaluate(timer * oscilation);

            float total = fadeAmount * osc;

            transform.localPosition = basicMult * total;

            yield return null;
        }
        shakeRoutine = null;
        transform.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
