/*
 * Singleton that starts GameAnalytics and reports the voice-over language as a culture. On iPhone
 * it first requests tracking authorization and initializes from whichever listener callback
 * answers. Every callback initializes the same way, so the answer does not change analytics setup.
 * On other platforms it initializes at once.
 */
using BigOS;
using BigOS.SaveSystem;
using GameAnalyticsSDK;
using Medicine;
using UnityEngine;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class GameManager : MonoBehaviour, IGameAnalyticsATTListener
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<GameManager>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<GameManager>.UnregisterInstance(this);
    }
    public enum GameCulture
    {
        Japanese,
        Chinese
    }

    public PersInt voicedLang = new PersInt("VoiceOverLanguage");

    public GameCulture GetGameCulture()
    {
        // A stored value of 1 maps to Chinese; 0 and any other value map to Japanese.
        if (voicedLang.value == 1)
            return GameCulture.Chinese;
        else
            return GameCulture.Japanese;
    }


    public enum GameStates
    {
        InMenu
    }

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            GameAnalytics.RequestTrackingAuthorization(this);
        else
            GameAnalytics.Initialize();


        // Needs an AssetBundleImportManager in the scene.
        FindObjectOfType<AssetBundleImportManager>().PingManager();
    }

    public void GameAnalyticsATTListenerNotDetermined()
    {
        GameAnalytics.Initialize();
    }
    
    public void GameAnalyticsATTListenerRestricted()
    {
        GameAnalytics.Initialize();
    }
    
    public void GameAnalyticsATTListenerDenied()
    {
        GameAnalytics.Initialize();
    }
    
    public void GameAnalyticsATTListenerAuthorized()
    {
        GameAnalytics.Initialize();
    }

    public void WakeUp()
    {
    }
}
