/*
 * Turns the persisted total experience into a level using GameConfig's LevelingCurve and shows the
 * level and bar progress on the badge UI. On a level increase it awards ability points and plays
 * feedback. Update recomputes only when the experience or level differs from the values it last
 * saw; ForceRefresh sets oldLevel to -1 to force this. DetectLevelIncrease compares against the
 * persisted deltaLevel, so each gained level is counted once. Start evaluates zero experience
 * first, which sets deltaLevel low; the first Update then raises it to the saved level, and that
 * gain grants no points if it happens within a second of the scene load.
 */
using BigOS.SaveSystem;
using Medicine;
using UnityEngine;
using System;

[Medicine.Register.Single, DefaultExecutionOrder(-1)]
public class LevelingSystem : MonoBehaviour
{
    public ParticleSystem levelUpParticle, levelUpParticle2;
    public AudioSource levelinSound;
    public int expInCurrentLevel;
    public int expNeededForLeveling;
    public int oldLevel;
    public int abilityPointsDelta;
    public int maxLevel = 11;

    [Header("Persistence")]
    [SerializeField] PersInt expDictEntry = new PersInt("Experience");
    [SerializeField] PersInt currentLevel = new PersInt("Level");
    [SerializeField] PersInt abilityDictEntry = new PersInt("AbilityPoints");
    [SerializeField] PersInt deltaLevel = new PersInt("DeltaLevel");
    [SerializeField] PersInt abilityPoints = new PersInt("AbilityPoints");
    [SerializeField] PersInt leveledAbilitiesTotal = new PersInt("LeveledAbilitiesInTotal");
    [SerializeField] PersInt maxFreeAbilityPoints = new PersInt("MaxFreeAbilityPoints");
    [Header("Dependencies")]
    
    [SerializeField] TutorialManager tutorialManager;
    [SerializeField] LevelBadgeUI _levelBadgeUI;
    [SerializeField] SkillDiscoveryPanel _skillDiscoveryPanel;

    void Start()
    {
        CalculateCurrentLevel(0);
        DetectLevelIncrease();
    }
    void Update()
    {
        // Recomputes only when the persisted experience or level changed since the last check,
        // or ForceRefresh cleared oldLevel.
        if (deltaExp != expDictEntry.value || oldLevel != currentLevel.value)
        {
            CalculateCurrentLevel(expDictEntry.value);
            DetectLevelIncrease();
            oldLevel = currentLevel.value;
            deltaExp = expDictEntry.value;
        }

        // Pressing A adds 10 to the saved experience; the next Update picks up the change through
        // deltaExp.
        if (Input.GetKeyDown(KeyCode.A))
        {
            expDictEntry.value = expDictEntry.value + 10;
            Debug.LogError("Cheated - experience gained");
        }
    }
    public void ForceRefresh()
    {
        oldLevel = -1;
    }
    /// <summary>
    /// Experience value seen at the last recompute.
    /// </summary>
    public int deltaExp;
    /// <summary>
    /// Subtracts each level's requirement until the remainder is zero or below, so the result is
    /// always at least 1. For example, if the curve gave 100 for level 0 and 150 for level 1, then
    /// 180 experience ends at level 2, with 80 of 150. Exactly 100 experience ends at level 1 with
    /// a full bar of 100 of 100.
    /// </summary>
    public void CalculateCurrentLevel(int experience)
    {
        int totalExp = experience;
        int level = 0;
        int expSum = 0;
        do
        {
            experience -= ExperienceNeededForLevel(level);
            if (level > 0)
                expSum += ExperienceNeededForLevel(level - 1);
            level++;
        }
        while (experience > 0);
        currentLevel.value = level;
        expInCurrentLevel = totalExp - expSum;
        expNeededForLeveling = ExperienceNeededForLevel(level - 1);

        _levelBadgeUI.SetLevel(level);
        _levelBadgeUI.UpdateExpBar(expInCurrentLevel, expNeededForLeveling);
    }
    public int ExperienceNeededForLevel(int levelNumber)
    {
        // The curve is sampled at the level index, and the cast truncates toward zero.
        return (int)GameConfig.Config.LevelingCurve.Evaluate(levelNumber);
    }

    public void DetectLevelIncrease()
    {
        if (currentLevel.value > deltaLevel.value)
        {           
            // Gains within the first second after a scene load add no points, yet deltaLevel is
            // still updated below, so they are never granted later.
            if(Time.timeSinceLevelLoad > 1)
            { 
                // A jump of several levels adds one point per level.
                abilityPoints.value += (currentLevel.value - deltaLevel.value);
                leveledAbilitiesTotal.value += (currentLevel.value - deltaLevel.value);
                Debug.Log("leveled up " + currentLevel + " gained ability point");
                if (levelUpParticle)
                        levelUpParticle.Play();
                if (levelinSound)
                    levelinSound.Play();

                // Keeps the highest free point count reached.
                if(abilityPoints.value > maxFreeAbilityPoints.value)
                {
                    maxFreeAbilityPoints.value = abilityPoints.value;
                }
            }
        }        
        deltaLevel.value = currentLevel.value;     
        abilityPointsDelta = abilityDictEntry.value;
    }
    [ContextMenu("Debug Print Exp table")]
    public void DebugPrintExperience()
    {
        StringUtils.RaportHeader("Leveling table");
        // Prints requirements for levels 0 to 99; it can be run from the component's context menu.
        for (int i = 0; i < 100; i++)
        {
            StringUtils.Raport("Level " + i + " exp needed: " + ExperienceNeededForLevel(i));
        }
        StringUtils.FinishRaport();
    }

    void OnEnable()
    {
        RuntimeHelpers.Singleton<LevelingSystem>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<LevelingSystem>.UnregisterInstance(this);
    }
}
