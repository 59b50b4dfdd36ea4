/*
 * Asset holding two progress curves plus fireDelay, speed and duration, the latter two defaulting
 * to 1, which WowEffectScript reads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WowEffectSetup", menuName = "VFX/WowEffectSetup", order = 1)]
public class WowEffectSetup : ScriptableObject
{
    public AnimationCurve positiveProgress;
    public AnimationCurve negativeProgress;
    public float fireDelay;
    public float speed = 1f;
    public float duration = 1f;
}
