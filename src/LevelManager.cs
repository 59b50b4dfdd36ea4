/*
 * Keeps a persisted list of unlocked level names and works out which levels may be played next.
 * GetListOfAvailableLevels parses unlocked names into Int3 addresses through DefInt3Helper and
 * proposes the next folder, thread and entry for each one. It then steps past disabled threads and
 * holds back levels whose conditional unlock is unmet. It also removes levels already unlocked,
 * and nudity levels while the nudity bundle is missing, then returns definitions sorted by name.
 * GetListOfUnlockedAndAvailableLevels adds the unlocked definitions to that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BigOS.SaveSystem;
using Level;
using Medicine;
using UnityEngine;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class LevelManager : MonoBehaviour
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<LevelManager>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<LevelManager>.UnregisterInstance(this);
    }
    public GatheredLevels _gatheredLevels;

    /// <summary>
    /// Holds level names such as "A 0 0". A missing list, or a first entry shorter than three
    /// characters, counts as a fresh start below.
    /// </summary>
    public PersStringList unlockedLevels = new PersStringList("UnlockedLevels");

    public AssetBundleImportManager _bundleManager;
    [Inject.Single] public DefInt3Helper defInt3Helper => RuntimeHelpers.Singleton<DefInt3Helper>.GetInstance();
    [Inject.Single] public LevelGatherer levelGatherer => RuntimeHelpers.Singleton<LevelGatherer>.GetInstance();

    // Use this for initialization
    private void Start()
    {
    }


    /// <summary>
    /// Unlocks the level.
    /// </summary>
    /// <param name="def">Def.</param>
    public void UnlockLevel(LevelDefinition def)
    {
        Debug.Log("Unlocking Scene: " + def.name);
        // The ordinal comparison matches names exactly, so a name already present is not added
        // twice.
        var find = unlockedLevels.value.FirstOrDefault(p => string.CompareOrdinal(p, def.name) == 0);
        if (find == null) //means have not found any that is the same - can proceed to add it
            unlockedLevels.value.Add(def.name);
    }

    // Update is called once per frame
    private void Update()
    {
        // Both keys are polled as held, so the unlock repeats every frame while they stay down.
        if (Input.GetKey(KeyCode.Alpha1) && Input.GetKey(KeyCode.Alpha4))
        {
            Debug.Log("level cheat");
            UnlockLevelCheat();
        }
    }

    public void UnlockLevelCheat()
    {
        var result = "";
        var defs =
            levelGatherer.GetAllLevelDefinitions();
        var count = 0;
        // The list is rebuilt from scratch: every definition that is not disabled is added, and
        // nudity definitions only while the nudity bundle is loaded.
        unlockedLevels.value.Clear(); //Всё стирается
        if (defs != null && defs.Count > 0)
        {
            foreach (var levelDef in defs)
            {
                if (!levelDef.disableLevel
                ) // if not disabled, check if sfw sift on, if allows nudity then proceed to unlock, if doest - proceed to unlock only SFW levels
                    if (!levelDef.nudity || levelDef.nudity && _bundleManager.IsLoaded(AssetBundleEnum.nudity))
                    {
                        count++;
                        unlockedLevels.value.Add(levelDef.name);
                    }

                result += levelDef.name + "" + "/n";
            }

            result = "Unlocked " + count +
                     " scenes:\n" + result;
        }

        // Removes the names that the definitions may list twice.
        unlockedLevels.value = unlockedLevels.value.Distinct().ToList();
    }

    public List<LevelDefinition> GetListOfAvailableLevels()
    {
        if (_bundleManager == null)
            _bundleManager = FindObjectOfType<AssetBundleImportManager>();

        var result = new List<LevelDefinition>();

        // With nothing unlocked, the saved list is reset to empty and only the first entry of the
        // first thread of the first folder is offered, so _gatheredLevels must hold at least that
        // entry.
        if (unlockedLevels.value == null || unlockedLevels.value.Count == 0 || unlockedLevels.value[0].Length < 3)
        {
            unlockedLevels.value = new List<string>();
            result.Add(_gatheredLevels.levelFolders[0].levelThreads[0].levelEntries[0].def);
            return result;
        }

        var unlockedLevelsInt3 = new List<Int3>();

        //выявляем unlocked in int3 (прошедшие в игре)
        foreach (var adress in unlockedLevels.value)
            if (adress.Length > 2) //Если нормальный адрес
            {
                var unlockedInt3 = defInt3Helper.GetInt3FromDef(adress);
                if (unlockedInt3.x != -1) //если не пустой
                    unlockedLevelsInt3.Add(unlockedInt3);
            }

        var nextAvailableLevelsInt3 = new List<Int3>();

        //выявляем ближайшие доступные levels
        foreach (var adress in unlockedLevelsInt3)
        {
            // For unlocked (0, 1, 2) the candidates are (1, 0, 0), (0, 2, 0) and (0, 1, 3).
            // Candidates past the end of any list resolve to no definition and are dropped below.
            var lowerStory = new Int3(adress.x + 1, 0, 0);
            var nextChapter = new Int3(adress.x, adress.y + 1, 0);
            var nextLevel = new Int3(adress.x, adress.y, adress.z + 1);


            nextAvailableLevelsInt3.Add(lowerStory);
            nextAvailableLevelsInt3.Add(nextChapter);
            nextAvailableLevelsInt3.Add(nextLevel);
        }


        var availableInt3Formapped = new List<Int3>();

        foreach (var adress in nextAvailableLevelsInt3)
        {
            var def = defInt3Helper.GetLevelDefFromInt3(adress);
            if (def != null)
            {
                if (!def.disableLevel)
                {
                    availableInt3Formapped.Add(adress);
                }
                else
                {
                    // A disabled candidate is replaced by the first entry of the next thread that
                    // is not disabled, moving one thread at a time; if the threads run out first,
                    // nothing is added. If (0, 2, 0) is disabled and (0, 3, 0) is enabled, (0, 3,
                    // 0) is added. The address is re-parsed from that definition's name, so names
                    // must match their positions.
                    var iteratingInt3 = adress;
                    while (true)
                    {
                        iteratingInt3 = new Int3(iteratingInt3.x, iteratingInt3.y + 1, 0);
                        var newDef = defInt3Helper.GetLevelDefFromInt3(iteratingInt3);
                        if (newDef != null)
                        {
                            if (newDef.disableLevel)
                                continue;

                            availableInt3Formapped.Add(DefInt3Helper.GetInt3FromDef(newDef));
                        }

                        break;
                    }
                }
            }
        }

        // Distinct depends on Int3 equality, so an address proposed by two unlocked levels appears
        // once.
        nextAvailableLevelsInt3 = availableInt3Formapped.Distinct().ToList();


        //начинаем напиливать маппинг
        var unlockMasked = new List<Int3>();

        //вырезаем те у которых нет conditiona
        foreach (var alevelInt3 in nextAvailableLevelsInt3)
        {
            var def = defInt3Helper.GetLevelDefFromInt3(alevelInt3);
            if (def)
                if (def.conditionalUnlock.Length > 3)
                {
                    var conditionalInt3 = defInt3Helper.GetInt3FromDef(def.conditionalUnlock);
                    if (!unlockedLevelsInt3.Contains(conditionalInt3))
                        unlockMasked.Add(alevelInt3);
                }
        }

        nextAvailableLevelsInt3 = nextAvailableLevelsInt3.Except(unlockMasked).ToList(); //убираем

        //вырезаем те что уже есть
        var alreadyUnlockedInt3 = defInt3Helper.ConvertListOfLevelAdressesToInt3(unlockedLevels.value);
        // This conversion skips names of three characters or fewer, where the parse above skipped
        // only those of two or fewer.
        nextAvailableLevelsInt3 = nextAvailableLevelsInt3.Except(alreadyUnlockedInt3).ToList();

        //map the result to def че
        var availableLevels = new List<LevelDefinition>();
        foreach (var possibleAdress in nextAvailableLevelsInt3)
        {
            var levelDef = defInt3Helper.GetLevelDefFromInt3(possibleAdress);
            if (levelDef)
                availableLevels.Add(levelDef);
        }

        availableLevels = availableLevels.OrderBy(p => p.name).ToList();
        for (var index = availableLevels.Count - 1; index >= 0; index--)
        {
            var levelDef = availableLevels[index];
            // The loop runs backwards because Remove shrinks the list. Nudity levels go while the
            // nudity bundle's loaded flag is false.
            if (!_bundleManager.expectedBundles[EnumUtility.GetIndex(AssetBundleEnum.nudity)].loaded && levelDef.nudity)
                availableLevels.Remove(levelDef);
        }

        availableLevels = availableLevels.Distinct().ToList();

        availableLevels = availableLevels.OrderBy(p => p.name).ToList();

        return availableLevels;
    }

    /// <summary>
    /// Unlocked names of three or more characters that resolve to a definition come first, then the
    /// available levels; the merged list is re-sorted by name.
    /// </summary>
    public List<LevelDefinition> GetListOfUnlockedAndAvailableLevels()
    {
        var result = new List<LevelDefinition>();
        foreach (var unlockedLevel in unlockedLevels.value)
            if (unlockedLevel.Length >= 3)
            {
                var addLevel = defInt3Helper.GetLevelDefFromName(unlockedLevel);
                if (addLevel)
                    result.Add(addLevel);
            }

        result.AddRange(GetListOfAvailableLevels());
        result = result.OrderBy(p => p.name).ToList();
        return result;
    }

    /// <summary>
    /// Logs what GetListOfAvailableLevels returns, from the component's context menu in the
    /// Inspector.
    /// </summary>
    [ContextMenu("Debug List of Available Levels")]
    public void DebugListOfAvailableLevels()
    {
        var defs = GetListOfAvailableLevels();
        var result = "Available Levels: \n\n";
        foreach (var def in defs) result += def.name + "\n";

        Debug.Log(result);
    }

    [ContextMenu("Debug List of Unlocked and Available Levels")]
    public void DebugListOfUnlockedAndAvailableLevels()
    {
        var defs = GetListOfUnlockedAndAvailableLevels();
        var result = "Unlocked and Available Levels mix: \n\n";
        foreach (var def in defs) result += def.name + "\n";
        Debug.Log(result);
    }
}
