/*
 * Holds voice-over clips per language and returns the clip for a numeric line id.
 * LoadVoiceActingLangs fills one entry for each language id from 0 up to maxVoicedLangs, creating
 * any missing entry. It names each entry after the first audio bundle expected for that id and
 * collects audio clips from every such bundle already loaded, sorted by name.
 * GetVoiceActorPerformance triggers that load when the list is empty and an import manager exists.
 * It then picks the language matching the persisted voiceOverLanguage and finds the clip whose
 * name equals the id's signature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BigOS;
using BigOS.Localization;
using BigOS.SaveSystem;
using UnityEngine;

public class VoiceActingManager : MonoBehaviour {
    [Serializable]
    public class VoiceActingLang {
        public string name;
        public int id;
        public List<AudioClip> clips;
    }

    [Header("pre process voice  asset bundles")]
    public string voiceActingRoot = "Sound/VoiceActing";

    public string dialoguesRoot = "Config/Dialogues";
    public string levelsRoot = "Config/Levels";
    public string nsfwTag = "_NSFW";
    public DefInt3Helper int3Helper;
    public int maxVoicedLangs;
    
    [Header("load in game")]
    public List<VoiceActingLang> voiceActingLangs;
    public PersInt voiceOverLanguage = new PersInt("VoiceOverLanguage");
    public bool loadedFromAssetBundles;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    [ContextMenu("Load Voice Acting from Assets")]
    public void LoadVoiceActingLangs() {
        for (int i = 0; i < maxVoicedLangs; i++) {
            VoiceActingLang langLocal;
            // Safety check for if one entry is missing
            if (voiceActingLangs.FirstOrDefault(p => p.id == i) != null) {
                langLocal = voiceActingLangs.FirstOrDefault(p => p.id == i);
            }
            else {
                langLocal = new VoiceActingLang();
                // New entries are appended, so list order need not match ids; every lookup goes by
                // id.
                voiceActingLangs.Add(langLocal);
            }

            var assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
            // The clip list is replaced on each call, so loading again does not duplicate clips.
            langLocal.clips = new List<AudioClip>();
            if (assetBundleImportManager == null) {
                assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
            }

            // First throws InvalidOperationException when no audio bundle is expected for this
            // language id.
            langLocal.name = assetBundleImportManager.expectedBundles.First(p => p.voiceActingID == i && p.typeOfBundle == AssetBundleImportManager.ExpectedAssetBundle.TypeOfBundle.audio).name;
            langLocal.id = i;

            StringUtils.RaportHeader("Loading Voice Acting Clips From Assets For Lang " + i);
            foreach (var expectedAssetBundle in assetBundleImportManager.expectedBundles) {
                if (expectedAssetBundle.typeOfBundle == AssetBundleImportManager.ExpectedAssetBundle.TypeOfBundle.audio) {
                    if (expectedAssetBundle.voiceActingID == i) {
                        // Only bundles already loaded contribute clips; others leave the list
                        // shorter.
                        if (expectedAssetBundle.loaded) {
                            var ab = expectedAssetBundle.assetBundle;
                            var list = ab.LoadAllAssets<UnityEngine.Object>().ToList();
                            var listAudioClip = ab.LoadAllAssets<AudioClip>().ToList();
                            foreach (var audioClip in listAudioClip) {
                                StringUtils.Raport(audioClip.name);
                            }

                            langLocal.clips.AddRange(listAudioClip);
                        }
                    }
                }
            }
            // Sorting by name gives the same order whichever order the bundles were processed in.
            langLocal.clips = langLocal.clips.OrderBy(x => x.name).ToList();
            StringUtils.Raport("in total: " + langLocal.clips.Count);
            StringUtils.FinishRaport();
        }
    }

    public AudioClip GetVoiceActorPerformance(uint id) {
        // Clips are loaded lazily only when an import manager is present to load them from.
        if (FindObjectOfType<AssetBundleImportManager>() != null) {
            if (voiceActingLangs == null || voiceActingLangs.Count == 0) {
                LoadVoiceActingLangs();
            }
        }

        if (voiceActingLangs == null || voiceActingLangs.Count == 0) {
            return null;
        }

        // If the selected language has no entry, the method logs and returns null. A missing clip
        // also yields null.
        var voActor = voiceActingLangs.FirstOrDefault(p => p.id == voiceOverLanguage.value);
        if (voActor != null) {
            var signature = id.ToSignature();
            // The ordinal comparison needs an exact, case-sensitive match between the clip name
            // and the signature.
            return voActor.clips.FirstOrDefault(p => string.CompareOrdinal(p.name, signature) == 0);
        } else {
            Debug.Log("Failed to retrieve audio clip " + id.ToSignature() + " in voiced-over language " + voiceOverLanguage.value + " with " + voiceActingLangs.Count + " entries");
        }

        return null;
    }
}
