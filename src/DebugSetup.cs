/*
 * Holds debug and session switches set in the Inspector and registers itself as the DebugSetup
 * singleton while enabled. StartGameFromLastSave skips the intro by loading the current save slot
 * and going straight into the game.
 */
using Medicine;
using BigOS.Localization.DialogueSystem;
using BigOS.Localization;
using BigOS.SaveSystem;
using UnityEngine;
using XNode;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class DebugSetup : MonoBehaviour
{
    /// <summary>
    /// Resolved through the singleton registry on every read rather than cached.
    /// </summary>
    [Inject.Single] public SaveSystemCore saveSystemCore {  get { return RuntimeHelpers.Singleton<SaveSystemCore>.GetInstance(); } }
    public enum SessionMode
    {
        GameSession,
        DebugSession
    }
    public SessionMode sessionMode;
    public BigOSMenusManagerExtension MenusManagerExtension;
    public bool noWaitDialogues;
    public bool noWaitDialoguesInBuild;
    public bool disableLeftMenuAndOnlyEnableItAfterAllScenesAreFinished;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void StartGameFromLastSave()
    {
        Debug.Log("Skip INTRO and start game!");
        // Saving is allowed before the slot loads and the game starts, so both run with saving
        // permitted.
        SaveSystemCore.SaveAllowed = true;
        saveSystemCore.LoadCurrentSlot();
        MenusManagerExtension.StartGameAfterSelectingSaveSlot();
        MenusManagerExtension.HideStartMenu();
    }

    void OnEnable()
    {
        RuntimeHelpers.Singleton<DebugSetup>.RegisterInstance(this);
    }

    void OnDisable()
    {
        RuntimeHelpers.Singleton<DebugSetup>.UnregisterInstance(this);
    }
}
