/*
 * On Start, hands each serialized entry's PersBool to PersistenceManager.RegisterPers so its done
 * flag joins the save system; AssignPersistenceEntries and InitAll are public entry points that
 * run the same registration.
 */
using BigOS.SaveSystem;
using System.Collections.Generic;
using UnityEngine;

public class AchievementHelper : MonoBehaviour
{
    [SerializeField] List<Entry> entries;

    void Start()
    {
        AssignPersistenceEntries();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AssignPersistenceEntries()
    {
        InitAll();
    }

    public void InitAll()
    {
        foreach (Entry entry in entries)
        {
            entry.InitEntry();
        }
    }

    [System.Serializable]
    public class Entry
    {
        public enum EntryType
        {
            None,
            FinishedLevels,
            OwnedItems
        }
        public string name;
        public EntryType entryType;
        public List<string> stringsOfInterest;
        public PersBool boolToBeMarkedAsDone;
        /// <summary>
        /// The done flag is passed by ref, so registration works on this entry's own field.
        /// </summary>
        public void InitEntry()
        {
            PersistenceManager.RegisterPers(ref boolToBeMarkedAsDone);
        }
    }
}
