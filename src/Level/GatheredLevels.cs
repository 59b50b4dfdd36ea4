/*
 * Holds the level catalogue as a tree: folders contain threads, and threads contain entries that
 * each wrap one level definition. The girl definitions sit alongside the tree. A definition can be
 * found in two ways: by a piece of its asset name, where the first match in folder, thread and
 * entry order wins, or directly by an Int3 whose x, y and z index folder, thread and entry.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Level
{
    [CreateAssetMenu(fileName = "GatheredLevels", menuName = "Config/GatheredLevels", order = 1)]
    public class GatheredLevels : ScriptableObject
    {
        public List<LevelFolder> levelFolders;
        public List<GirlDefinition> girlDefinitions;

        public LevelDefinition GetLevelDef(string name)

        {
            LevelDefinition levelDef = null;
            for (int i = 0; i < levelFolders.Count; i++)
            {
                for (int j = 0; j < levelFolders[i].levelThreads.Count; j++)
                {
                    for (int k = 0; k < levelFolders[i].levelThreads[j].levelEntries.Count; k++)
                    {
                        
                        // Contains is a substring test, so a short query can match a longer name
                        // that comes earlier in the walk; the first hit is returned at once.
                        if (levelFolders[i].levelThreads[j].levelEntries[k].def.name.Contains(name))
                        {

                            return levelFolders[i].levelThreads[j].levelEntries[k].def;
                        }
                    }
                }
            }
            // Still null here when no entry's name contains the query.
            return levelDef;
        }

        public LevelDefinition GetLevelDef(Int3 address)

        {
            // No range check is made: an index outside any of the three lists throws from the List
            // indexer.
            return levelFolders[address.x].levelThreads[address.y].levelEntries[address.z].def;
        }



    }

    [System.Serializable]
    public class LevelFolder
    {

        public List<LevelThread> levelThreads;

    }
    [System.Serializable]
    public class LevelThread
    {
        public List<LevelEntry> levelEntries;

    }

    [System.Serializable]
    public class LevelEntry
    {
        public LevelDefinition def;

    }
}
