/*
 * Links each achievement to a saved int or bool and unlocks it on Steam once that value meets its
 * condition. Start registers the links with the save system and schedules RefreshAchievements,
 * which checks all achievements after six seconds and then every four. When Steam is initialized
 * at Start, a coroutine also keeps fetching each achievement's display name, description and icon
 * until every achievement has a sprite. Icon requests carry the achievement's list position so the
 * callback stores the sprite on the right entry.
 */
using BigOS;
using BigOS.SaveSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one RefreshAchievements works through.
    /// </summary>
    public static AchievementManager instance;
    public AchievementHelper achievemenentHelper;

    public List<Achievement> Achievements;

    public SteamManager steamManager;

    void Start()
    {
        // Only logged; registration and scheduling still go ahead.
        if (!achievemenentHelper.enabled)
        {
            Debug.LogError("Achievement Helper Disabled!");
        }

        AssignPersistenceEntries();

        // Scheduled whether or not Steam is up; the check itself returns early when the Steam
        // object is inactive.
        InvokeRepeating("RefreshAchievements", 6.0f, 4f);

        // Steam metadata is only requested if Steam is initialized by the time this Start runs;
        // the coroutine is not started later.
        if (!SteamManager.Initialized)
        {
            return;
        }

        StartCoroutine(Populate());
    }

    public void AssignPersistenceEntries()
    {
        InitStorageLinks();
    }

    void Awake()
    {

        instance = this;

        if (steamManager == null)
        {
            steamManager = FindObjectOfType<SteamManager>();
        }
    }


    void Update()
    {

    }

    public void InitStorageLinks()
    {
        Debug.Log("Initializing Storage Links");
        foreach (var item in Achievements)
        {
            // A link counts as set when its key has at least three characters. The int link wins
            // when both are set, and an achievement with neither is only logged, so it is never
            // registered and its evaluation does nothing.
            if (item.storageLinkInt.key.Length > 2)
            {
                PersistenceManager.RegisterPers(ref item.storageLinkInt);
            }
            else if (item.storageLinkBool.key.Length > 2)
            {
                PersistenceManager.RegisterPers(ref item.storageLinkBool);
            }
            else
            {
                Debug.LogError("Not initialized: " + item.name);
            }

        }
    }

    public void RefreshAchievements()
    {
        StringUtils.RaportHeader("refreshing Achievements at " + Time.timeSinceLevelLoad.ToString());
        instance.CheckStorageLinkAchievements();
        StringUtils.FinishRaportAndMute();
    }

    public void CheckStorageLinkAchievements()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }

        if (steamManager == null)
        {
            // Resources.FindObjectsOfTypeAll also finds inactive objects, which FindObjectOfType
            // in Awake does not.
            steamManager = Resources.FindObjectsOfTypeAll<SteamManager>()[0];
        }

        if (!steamManager.gameObject.activeSelf)
        {
            StringUtils.Raport("Steam not activated");
            return;
        }
        StringUtils.Raport("cycling available achievements");
        foreach (var item in Achievements)
        {
            item.EvaluateAchievement();
        }
    }

    /// <summary>
    /// Clears each achievement on Steam by its steamName; it can be run from the component's
    /// context menu in the editor.
    /// </summary>
    [ContextMenu("reset all achievements")]
    public void ResetAllAchievements()
    {
        Debug.Log("Starting to clear achievements");
        foreach (var item in Achievements)
        {
            Debug.Log("Trying to clear achievement: " + item.steamName);
            SteamUserStats.ClearAchievement(item.steamName);

            Debug.Log("Successfully cleared: " + item.steamName);
        }
    }

    IEnumerator Populate() 
    {
        // this is easiest way to do this, because it stacks up pulling up getter requests in the meantime
        while(!SeeIfAllAchievementsHaveTheirSprites())
        {
            // Every pass waits five seconds first, then re-requests data for all achievements,
            // including those that already have a sprite.
            yield return new WaitForSeconds(5f);
            PopulateAchievementsWithDataStraightFromSteam();
        }
    }

    public bool SeeIfAllAchievementsHaveTheirSprites()
    {
        int withoutTexture = 0;
        foreach (Achievement item in Achievements)
        {
            if(item.steamTexture == null)
            {
                withoutTexture++;
            }    
        }

        Debug.Log("achievements without steam texture = " + withoutTexture.ToString());
        if(withoutTexture == 0)
        {
            return true;
        } 
        else
        {
            return false;
        }

    }

    public void PopulateAchievementsWithDataStraightFromSteam()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Debug.Log("Populating Achievements");
        int i = 0;
        foreach (var item in Achievements)
        {
            string name;
            string desc;
            SteamGetAvatarImage.GetAchievementNameAndDesc(item.steamName, out name, out desc);
            item.steamRealName = name;
            item.steamDesc = desc;

            // i is the entry's position in Achievements, handed back to InjectAchTexture as the
            // index.
            SteamAchievementImageGet.GetAchievementIcon(InjectAchTexture, item.steamName, i);
            i++;
        }
    }

    public void InjectAchTexture(Texture2D tex, int index)
    {
        // A negative index means no icon handle was obtained; the entry keeps a null sprite, so
        // Populate tries again.
        if (index < 0)
        {
            Debug.Log("Achievement image not found");
            return;
        }

        Achievements[index].steamTexture = ConvertTextureToSprite(tex);
    }

    public static Sprite ConvertTextureToSprite(Texture2D tex)
    {
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0,0));
    }
    [System.Serializable]
    public class Achievement : EnumGenParent
    {
        public PersInt storageLinkInt;
        public PersBool storageLinkBool;
        public string steamName;

        [HideInInspector]
        public bool hasBeenActivated;
        /// <summary>
        /// Threshold for the int link: a saved value of 5 with activationValue 5 unlocks, while 4
        /// does not.
        /// </summary>
        public int activationValue;
        [HideInInspector]
        public string steamDesc;
        [HideInInspector]
        public string steamRealName;
        [HideInInspector]
        public Sprite steamTexture;

        public void EvaluateAchievement ()
        {
            if(storageLinkInt.key.Length > 2)
            {
                if(storageLinkInt.value >= activationValue)
                {
                    Activate();
                }
            }
            else if(storageLinkBool.key.Length > 2)
            {
                if(storageLinkBool.value == true)
                {
                    Activate();
                }
            }
        }

        /// <summary>
        /// Runs on every refresh while the condition holds, so Steam is told to set and store the
        /// achievement each time.
        /// </summary>
        void Activate()
        {
            if (SteamManager.Initialized)
            {
                TriggerAchievement(steamName);
                StringUtils.Raport("Triggering: " + steamRealName + " " + steamName + " with " + storageLinkInt.key + " at " + storageLinkInt.value);
            }
            else 
            {
                Debug.LogError("Trying to trigger achievement while steam is offline");
            }


        }

        void TriggerAchievement(string achievementId)
        {
            // Checked again so the Steam calls are skipped whenever Steam is not initialized.
            if (SteamManager.Initialized)
            {
                SteamUserStats.SetAchievement(achievementId);
                SteamUserStats.StoreStats();
            }
        }
    }
}
