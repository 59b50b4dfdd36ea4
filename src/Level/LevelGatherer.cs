/*
 * Registers itself as the scene-wide LevelGatherer and keeps gatheredLevels, a tree of folders
 * holding threads holding entries, each entry wrapping a LevelDefinition. A level's folder is the
 * position of its name's first letter in a fixed alphabet, and GetlevelDefFromName also reads
 * thread and entry numbers from the name. After a save loads, ProcessSaveRightAfterLoad first adds
 * a default persistent record for each gathered level lacking one, then has the dialogue view read
 * the save. GetAllLevelDefinitions flattens the tree into a name-sorted list.
 */
using BigOS;
using BigOS.Localization;
using BigOS.SaveSystem;
using BigOS.Localization.DialogueSystem;
using Medicine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Level
{

    [Register.Single]
    [DefaultExecutionOrder(-1)]
    public class LevelGatherer : MonoBehaviour
    {
        void OnEnable()
        {
            RuntimeHelpers.Singleton<LevelGatherer>.RegisterInstance(this);
        }
        void OnDisable()
        {
            RuntimeHelpers.Singleton<LevelGatherer>.UnregisterInstance(this);
        }

        [Header("dummy objects to get the location of scriptable objects in project")] 
        public LevelDefinition whereLevelDefinitionsLiveAt;

        public Sprite whereCoverArtLivesAt;
        public GirlDefinition whereGirlDefinitionsLiveAt;
        public DTSGraph whereDialogueGraphsLiveAt;
        public Sprite whereBackDropsLive;
        [SerializeField] private DefInt3Helper _defInt3Helper;
        /// <summary>
        /// Twenty letters with no Q; a letter's position is its folder index, A = 0 to U = 19, and
        /// any other character, lowercase included, gives -1.
        /// </summary>
        private const string alphabetLetters = "ABCDEFGHIJKLMNOPRSTU";

        [Header("other")] 
        public GatheredLevels gatheredLevels;

        public VocabularyAccess vocabularyAccess;

        [Header("Save")] 
        public LevelsPersData  levelsPersData = new LevelsPersData("LevelsPersData");

        public BigOS.SaveSystem.SaveSystemCore SaveSystemCore;

        [Header("Dependency")]
        [SerializeField]
        private DialogueView _dialogueView;

        public Sprite placeholderBackground;



        /// <summary>
        /// Missing records are added before the dialogue view loads from save data, so every
        /// gathered level has a record by then.
        /// </summary>
        public void ProcessSaveRightAfterLoad()
        {
            Debug.Log("ProcessSave");
            FillSaveWithMissingSaveData();
            _dialogueView.LoadFromSaveData();

        }

        private void Awake()
        {
        }


        void Start()
        {
        }

        void Update()
        {
        }


        [ContextMenu("Gether Levels")]
        public void GatherLevels()
        {
        }


        /// <summary>
        /// Returns highest index possible that can be in alphabetLetters to go through all level que folders 
        /// </summary>
        /// <returns></returns>
        public int DecideHowManyFoldersToPrepare()
        {
            // Starts at 0 and keeps the largest letter index among file names, e.g. "C 1 2" and "F
            // 0 0" give 5; no files or only unknown letters give 0, and an empty file name throws.
            int bestIndex = 0;
            string[] fileNames = GetAllLevelFileNames();
            foreach (string levelFileName in fileNames)
            {
                char c = Path.GetFileName(levelFileName)[0];
                int index = alphabetLetters.IndexOf(c);
                if (index > bestIndex)
                {
                    bestIndex = index;
                }
            }

            return bestIndex;
        }

        /// <summary>
        /// Returns -1 when the file name's first character is not in alphabetLetters.
        /// </summary>
        public int GetFolderIndexOfLevelDefinitionFromFilePath(string filePath)
        {
            char c = Path.GetFileName(filePath)[0];

            int index = alphabetLetters.IndexOf(c);
            return index;
        }

        public string GetDirectoryOfWhereTheLevelsAreBasedOnADummyFile()
        {
            return "";
        }


        public string[] GetAllLevelFileNames()
        {
            return new List<string>().ToArray();

        }




        public Sprite GetCoverArtWithThisExactName(string nameWithoutExtenstion)
        {
            return null;

        }

        public DTSGraph GetDialogueGraphForThisLevel(LevelDefinition levelDef)
        {
            return  null;
        }

        public Sprite GetBackdropForThisLevel(LevelDefinition levelDef)
        {
            return null;
        }


        /// <summary>
        /// Returns the levelDefinition addressed by the folder letter and the thread and entry numbers in the name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public LevelDefinition GetlevelDefFromName(string name)
        {
            
            // Expects "<letter> <thread> <entry>" separated by single spaces: "B 3 1" gives folder
            // 1, thread 3, entry 1. Fewer than three parts throw IndexOutOfRangeException,
            // non-numeric parts FormatException, and an unknown letter gives folder -1, which
            // throws on indexing.
            char c =  name[0];
            int folder = alphabetLetters.IndexOf(c);
            int thread = int.Parse(name.Split(' ').ToArray()[1]);
            int entry = int.Parse(name.Split(' ').ToArray()[2]);
            Debug.Log(folder + " " + thread + " " + entry);
            return gatheredLevels.levelFolders[folder].levelThreads[thread].levelEntries[entry].def;
        }


        [ContextMenu("fill save")]
        public void FillSaveWithMissingSaveData()
        {
            // Requires a SaveSystemCore in the scene, otherwise reading currentSlot throws.
            var dataContainer = FindObjectOfType<SaveSystemCore>().currentSlot;
            Debug.LogFormat("Fill save missing data");
            for (int i = 0; i < gatheredLevels.levelFolders.Count; i++)
            {
                for (int j = 0; j < gatheredLevels.levelFolders[i].levelThreads.Count; j++)
                {
                    for (int k = 0; k < gatheredLevels.levelFolders[i].levelThreads[j].levelEntries.Count; k++)
                    {
                        // Every gathered entry needs a def here, because a null one throws on
                        // levelDef.name.
                        var levelDef = gatheredLevels.levelFolders[i].levelThreads[j].levelEntries[k].def;

                        // Records are matched by asset name, so definitions sharing a name share
                        // one record.
                        FillifNotExisting(levelDef.name, dataContainer);
                    }
                }
            }
        }

        public List<LevelDefinition> GetAllLevelDefinitions()
        {
            List<LevelDefinition> list = new List<LevelDefinition>();
            for (int i = 0; i < gatheredLevels.levelFolders.Count; i++)
            {
                for (int j = 0; j < gatheredLevels.levelFolders[i].levelThreads.Count; j++)
                {
                    for (int k = 0; k < gatheredLevels.levelFolders[i].levelThreads[j].levelEntries.Count; k++)
                    {
                        // Null definitions are skipped here, unlike in
                        // FillSaveWithMissingSaveData.
                        if (gatheredLevels.levelFolders[i].levelThreads[j].levelEntries[k].def != null)
                        {
                            list.Add(gatheredLevels.levelFolders[i].levelThreads[j].levelEntries[k].def);
                        }
                    }
                }
            }
            // Sorted by name with the default string comparer; OrderBy is stable, so equal names
            // keep tree order.
            return list.OrderBy(p => p.name).ToList();
        }

        public void FillifNotExisting(string name, DataContainerGameplay slot)
        {
            if (levelsPersData.LevelPers == null)
            {
                levelsPersData.LevelPers = new PersList<LevelPers>();
            }
            // Exact ordinal, case-sensitive match; the linear scan makes filling n levels cost
            // O(n²) comparisons.
            var existingRecord = levelsPersData.LevelPers.FirstOrDefault(p => string.CompareOrdinal(p.name,name)==0);

            // Existing records are left untouched, so repeated calls add nothing and never reset
            // camera or message values.
            if (existingRecord == null)
            {
                LevelPers addedLevelPers = new LevelPers();
                addedLevelPers.name = name;
                addedLevelPers.cameraPosX = 0;
                addedLevelPers.cameraPosY = 3;
                addedLevelPers.zoom = 2;

                addedLevelPers.monoMessageID = "Start";
                levelsPersData.LevelPers.Add(addedLevelPers);

            }

        }

    





    }






}
