using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

namespace Level
{
    /// <summary>
    /// Holds the level and girl definitions found on direct children of this object. The lists
    /// change only when the context-menu searches run.
    /// </summary>
    public class GatheredLevels : MonoBehaviour
    {
        public List<LevelDefinition> levelDefinitions;
        public List<GirlDefinition> girlDefinitions;

        [ContextMenu("Search Levels")]
        public void SearchLevelsLoaded()
        {
            Profiler.BeginSample("Search Levels");
            levelDefinitions = new List<LevelDefinition>();

            // Only direct children are scanned; definitions nested deeper are not found.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<LevelDefinition>() != null)
                {
                    levelDefinitions.Add(transform.GetChild(i).GetComponent<LevelDefinition>());
                }
            }
            Profiler.EndSample();
        }

        [ContextMenu("Search Girls")]
        public void SearchGirlsLoaded()
        {
            Profiler.BeginSample("Search Girls");
            girlDefinitions = new List<GirlDefinition>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<GirlDefinition>() != null)
                {
                    girlDefinitions.Add(transform.GetChild(i).GetComponent<GirlDefinition>());
                }
            }
            Profiler.EndSample();
        }

        public LevelDefinition GetLevelByName(string name)
        {
            // Matches on the object name. Returns null when nothing matches, and the first hit
            // when names repeat.
            return levelDefinitions.Find(x => x.name == name);
        }

        public LevelDefinition GetLevelDef(Int3 address)
        {
            // Matches on the Int3 derived from each definition. The assert reports a missing
            // match; the method still returns null in that case.
            LevelDefinition letDef = levelDefinitions.Find(x => (DefInt3Helper.GetInt3FromDef(x) == address));
            Assert.IsNotNull(letDef);

            return letDef;
        }
    }
}
