/*
 * Save-system container for a list of per-level records under one key. The keyed constructor
 * registers it with PersistenceManager, and the parameterless one serves JSON loading. The
 * LevelPers getter fetches the list on each read and writes it back when present, while
 * SaveChanges and PersClear act on the cached field, so the getter or setter must run first.
 */
using System;
using BigOS.SaveSystem;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class LevelsPersData : CustomPers
{
    PersList<LevelPers> levelPersList ;

    [JsonConstructor]
    public LevelsPersData() : base() {}

    public LevelsPersData(string key)
    {
        this.key = key;
        PersistenceManager.CreatePersistence(this);
    }
    
    public PersList<LevelPers> LevelPers
    {
        get
        {
            levelPersList  = PersistenceManager.GetValue<LevelPers>(this, "LevelPers");
            if (levelPersList != null)
            {
                PersistenceManager.SetValue(this, levelPersList, levelPersList.Name);
            }

            return levelPersList;
        }
        set
        {
            levelPersList = value;
            
            PersistenceManager.SetValue(this, levelPersList, "LevelPers");
        }
        
    }
    
    
    public void SaveChanges ()
    {
        PersistenceManager.SetValue(this, levelPersList, levelPersList.Name);
    }

    public override void PersClear()
    {
        Debug.LogError("PersClear");
        levelPersList.Clear();
    }
}


/// <summary>
/// One level's saved state: DialogueView accumulates the camera pan in cameraPosX/Y, sets
/// hasBeenOpened on the first unlocked open, and shows the default emote while messageLevel is
/// below 1.
/// </summary>
[Serializable]
[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
public class LevelPers : StructPers
{
    [JsonConstructor]
    public LevelPers() {}

    public string name{ get; set; }
    public float cameraPosX;
    public float cameraPosY;
    public int zoom;
    public string monoMessageID;
    public int messageLevel;
    public bool hasBeenOpened;
}
