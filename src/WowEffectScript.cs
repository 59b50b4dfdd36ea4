using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives two shader floats on a private copy of the image material; Fire starts the effect on this
/// object and every chained effect.
/// </summary>
public class WowEffectScript : MonoBehaviour
{
    Material _wowMaterial;
    public WowEffectScript[] _additionalWowEffectsToActivate;
    public float _timer;
    public WowEffectSetup _setup;
    // Start is called before the first frame update
    void Start()
    {
        // The material is copied so that changing its floats does not alter other images sharing
        // the original material.
        _wowMaterial = Instantiate(GetComponent<Image>().material);
        GetComponent<Image>().material = _wowMaterial;
        // Sets the idle look at time zero, which the curves see as minus fireDelay.
        EvaluateTime(0f);
    }

    void OnDestroy()
    {
        // The copy made in Start belongs to this object alone, so it goes with it.
        Destroy(_wowMaterial);
    }

    // Update is called once per frame
    void Update()
    {
        // A timer of exactly zero means idle; Fire sets a tiny positive value so this branch
        // starts running.
        if (_timer > 0)
        {
            _timer += Time.deltaTime * _setup.speed;
            if (_timer > (_setup.duration + _setup.fireDelay))
            {
                // Once past fireDelay plus duration the timer resets to zero, so the effect plays
                // once and stops until fired again. With a speed of 1, a fireDelay of 0.5 and a
                // duration of 1, it stops after 1.5 seconds.
                _timer = 0f;
            }
            // No curve is evaluated during the delay, so the material keeps its last values until
            // fireDelay has passed.
            if (_timer > _setup.fireDelay)
            {
                EvaluateTime(_timer);
            }                

        }
    }

    public void Fire()
    {
        // Any positive value starts the effect. Firing again during playback restarts it from the
        // beginning.
        _timer = 0.0001f;
        // The chain is followed recursively; an effect that leads back to itself would recurse
        // without end.
        foreach (var item in _additionalWowEffectsToActivate)
        {
            item.Fire();
        }
    }

    public void EvaluateTime(float time)
    {
        // Curves are sampled on time measured from the end of the delay, so curve time zero is
        // where the visible animation begins.
        _wowMaterial.SetFloat("_PositiveProgress", _setup.positiveProgress.Evaluate(time - _setup.fireDelay));
        _wowMaterial.SetFloat("_NegativeProgress", _setup.negativeProgress.Evaluate(time - _setup.fireDelay));
    }
}
