/*
 * Loads a configured list of asset bundles from the game's data folder, once per manager, and
 * hands graphics bundles to registered AssetBundleResolver components. PingManager calls
 * InitMaybe, which counts the audio bundles and starts one ReloadAssetData coroutine per entry.
 * Each coroutine picks the platform file name, loads the file asynchronously, marks its entry, and
 * then fires follow-up events. The coroutines share the loadingBundles counter, the audio counters
 * and the LoadingManager flag, so they must all run on this one component. Later lookups go by
 * list position through AssetBundleEnum.GetIndex, or by asset name through GetFromBundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using BigOS;

public class AssetBundleImportManager : MonoBehaviour
{
    /// <summary>
    /// Holds both inspector setup and runtime state for one bundle entry; processed and loaded are
    /// written only by ReloadAssetData.
    /// </summary>
    [Serializable]
    public class ExpectedAssetBundle : EnumGenParent
    {
        /// <summary>
        /// Both names are file names under Application.dataPath, and ReloadAssetData prepends "/"
        /// to them.
        /// </summary>
        public string windowsName;
        public string linuxName;
        /// <summary>
        /// Set once a load attempt ends, even a failed one, but never when the file is missing.
        /// </summary>
        public bool processed;
        public bool loaded;
        /// <summary>
        /// If this is already set when loading starts, it is reused and no file is read.
        /// </summary>
        public AssetBundle assetBundle;
        public enum TypeOfBundle { graphics, audio }
        public TypeOfBundle typeOfBundle;
        public int voiceActingID;
        public UnityEvent fireThisEventAfterLoaded;
    }

    /// <summary>
    /// List position is the identity of an entry: IsAssetBundleLoaded, IsLoaded and ReloadAssetData
    /// all index into it.
    /// </summary>
    public List<ExpectedAssetBundle> expectedBundles;
    /// <summary>
    /// Filled by resolvers from their OnEnable, so a resolver enabled after a graphics bundle loads
    /// only sees it on the next injection.
    /// </summary>
    public List<AssetBundleResolver> assetBundleTextureImports;

    bool initialized;

    bool finishedProcessing;

    /// <summary>
    /// Static and null until the first InitMaybe builds it from the "Sprites/Default" shader.
    /// </summary>
    public static Material defaultSpriteMaterial;

    public LoadingManager loadingManager;

    public UnityEvent eventAfterAllAudioLoaded;

    /// <summary>
    /// Reduced for each audio file that is missing. For example, three audio entries with one file
    /// absent leave 2, so the all-audio event fires after the second audio bundle finishes.
    /// </summary>
    int amountOfAudioBundles;

    int processedAudioBundles;

    /// <summary>
    /// Number of file loads still in flight across all coroutines; used to decide when the loading
    /// flag may be cleared.
    /// </summary>
    int loadingBundles;
    public void PingManager()
    {
        Debug.Log("StartingAssetBundleManager");
        InitMaybe();
    }

    // Update is called once per frame
    void Update()
    {

        // Clears Unity's cache on every frame the C key goes down, in any build.
        if (Input.GetKeyDown(KeyCode.C))
        {
            Caching.ClearCache();
        }

        int _processedCounter = 0;
        foreach (ExpectedAssetBundle _exBundle in expectedBundles)
        {
            if (_exBundle.processed)
            {
                _processedCounter++;
            }
        }
        // A latch that only logs; if any bundle file is missing, that entry is never processed, so
        // this stays false.
        if(_processedCounter == expectedBundles.Count && !finishedProcessing)
        {
            finishedProcessing = true;
            Debug.Log("Injecting graphics from gathered asset Bundles if those exist");
        }
    }
    /// <summary>
    /// When animations use song references this should be called to ensure that the songs arent double initialized
    /// </summary>
    public void InitMaybe()
    {
        // On a repeat call, the events are replayed rather than the bundles loaded again: each
        // bundle's own event, then eventAfterAllAudioLoaded once in total.
        if (initialized)
        {
            Debug.Log("Assets already loaded, the level restarted, reapplying assets");
            foreach (var bundle in expectedBundles)
            {
                bundle.fireThisEventAfterLoaded?.Invoke();
            }
            eventAfterAllAudioLoaded?.Invoke();
            return;
        }
        Debug.Log("Initializing Asset bundles for the first time");
        // Set before any coroutine starts, so a call made while loading is still running takes the
        // replay branch.
        initialized = true;

        foreach (var bundle in expectedBundles)
        {
            if(bundle.typeOfBundle == ExpectedAssetBundle.TypeOfBundle.audio)
            {
                amountOfAudioBundles++;
            }
        }
        defaultSpriteMaterial = new Material(Shader.Find("Sprites/Default"));

        Debug.Log("LOOKING FOR EXTRA ASSETS / DLC");
        foreach (var _expectedBundle in expectedBundles)
        {
            // IndexOf gives the list position; if the same entry object is listed twice, both
            // coroutines get the first position.
            StartCoroutine(ReloadAssetData(_expectedBundle.windowsName, _expectedBundle.linuxName, expectedBundles.IndexOf(_expectedBundle), _expectedBundle));
        }

    }
    [ContextMenu("Load")]
    IEnumerator ReloadAssetData(string pcName, string linuxName, int indexOfBundle, ExpectedAssetBundle requestedBundle)
    {
        Debug.Log("loading asset bundle " + pcName);
        AssetBundle _bundle = null;
        // Normally the same object as requestedBundle; the indexed entry is the one that gets
        // updated.
        ExpectedAssetBundle expectedBundle = expectedBundles[indexOfBundle];

        _bundle = expectedBundle.assetBundle;
            string _path = Application.dataPath;
            string _name = "";

            if (_bundle == null)
            {
                if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor)
                {
                    _name = "/" + linuxName;
                }
                else
                {
                    _name = "/" + pcName;
                }
                // A missing file ends the coroutine before the entry is marked, and before any
                // event for that entry is fired.
                if (!System.IO.File.Exists(_path + _name))
                {

                    Debug.Log("Could not locate ASSET: " + _name);
                    if (requestedBundle.typeOfBundle == ExpectedAssetBundle.TypeOfBundle.audio)
                    {
                        amountOfAudioBundles--;
                    }

                    yield break;
                }
                else
                {
                    // Raises the loading flag that LoadingManager polls to show its spinner; the
                    // flag is cleared once no bundle is loading any more.
                    loadingBundles++;
                    if (loadingManager)
                    {
                        loadingManager.loadingAssettBundles = true;
                     
                    }
                    Debug.Log(" ASSET FOUND: " + _name + " " + Time.timeSinceLevelLoad);
                    var bundleLoadRequest = AssetBundle.LoadFromFileAsync(_path + _name);
                    // The coroutine pauses here until the asynchronous file load completes.
                    yield return bundleLoadRequest;
                    _bundle = bundleLoadRequest.assetBundle;
                    loadingBundles--;
                    if (_bundle == null)
                    {
                    Debug.LogError("asset bundle did not load correctly ");
                    }
                    else
                    {
                    // A failed load is still marked processed below, but not loaded, with a null
                    // assetBundle.
                    _bundle.LoadAllAssets();
                    }

                }

            }
        // Reached after a successful load, a failed load, or a preassigned bundle.
        expectedBundle.processed = true;
        expectedBundle.assetBundle = _bundle;
        expectedBundle.loaded = _bundle != null;
        if(expectedBundle.typeOfBundle == ExpectedAssetBundle.TypeOfBundle.graphics)
        {
            // Reapplies every loaded graphics bundle, not only this one, to every listener.
            InjecttGrahpicsFromBundles();
        }
        if (expectedBundle.typeOfBundle == ExpectedAssetBundle.TypeOfBundle.audio)
        {
            processedAudioBundles++;
            Debug.Log("Processed audio bundles = " + processedAudioBundles + "/" + amountOfAudioBundles);
            if (processedAudioBundles == amountOfAudioBundles)
            {
                // The reset lets the count start again from zero.
                processedAudioBundles = 0;
                eventAfterAllAudioLoaded.Invoke();
            }
        }

        Debug.Log("finished loading asset bundle: " + pcName + " in " + Time.timeSinceLevelLoad + " seconds");
        // A single shared flag, so the loader is hidden only when no other bundle is still loading.
        if (loadingManager && loadingBundles == 0)
        {
            loadingManager.loadingAssettBundles = false;
        }
        // Fires after loaded is set, so listeners can query IsLoaded and get the new value.
        expectedBundle.fireThisEventAfterLoaded?.Invoke();
    }

    public void RegisterAssetBundleListener(AssetBundleResolver listener)
    {
        assetBundleTextureImports.Add(listener);
    }

    /// <summary>
    /// Listeners are handled in registration order, and bundles in list order; when two graphics
    /// bundles hold a texture or sprite of the same name, the later bundle is applied last and
    /// wins.
    /// </summary>
    public void InjecttGrahpicsFromBundles()
    {
        foreach (var listener in assetBundleTextureImports)
        {
            foreach (var assetBundle in expectedBundles)
            {
                if(assetBundle.typeOfBundle == ExpectedAssetBundle.TypeOfBundle.graphics && assetBundle.assetBundle != null)
                {
                    
                    listener.RefreshTexturesFromBundle(assetBundle.assetBundle);
                }
            }
        }
    }

    /// <summary>
    /// The index comes from the enum; an index outside the list makes the List indexer throw.
    /// </summary>
    public bool IsAssetBundleLoaded(AssetBundleEnum assetEnum)
    {
        int index = assetEnum.GetIndex();
        return expectedBundles[index].loaded;
    }


    /// <summary>
    /// Returns the bundle copy of t, looked up by name, or t itself when none is found. The
    /// bundles are searched in list order, skipping those that are not loaded, and the first copy
    /// found is returned.
    /// </summary>
    public T GetFromBundles<T>(T t, out bool found) where T : UnityEngine.Object
    {
        found = false;

        T _asset = default;
        foreach (var _exAsset in expectedBundles)
        {
            if(_exAsset.assetBundle == null)
            {
                continue;
            }
            if (_exAsset.assetBundle != null)
            {
                // Looked up by the original object's name, so a bundle asset must share that name
                // to replace it.
                _asset = _exAsset.assetBundle.LoadAsset<T>(t.name);
                if (_asset != null) break;
            }

        }
        if (_asset != null)
        {
            found = true;
            return _asset;
        }
        return t;
    }
    /// <summary>
    /// Gives the same result as IsAssetBundleLoaded.
    /// </summary>
    public bool IsLoaded(AssetBundleEnum assetEnum)
    {
        return expectedBundles[assetEnum.GetIndex()].loaded;
    }
}
