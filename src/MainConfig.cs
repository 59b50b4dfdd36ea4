/*
 * Asset of shared settings: a sprite for levels without art, a leveling curve and three emoji
 * multipliers defaulting to 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MainConfig", menuName = "Config/MainConfig", order = 1)]
public class MainConfig : ScriptableObject
{
    public Sprite noLevelArtSprite;

    [Header("Leveling")] public AnimationCurve
        LevelingCurve;

    public float emojiMultSize = 1;
    public float emojiMultAvg = 1;
    public float emojiMultextents = 1;
}
