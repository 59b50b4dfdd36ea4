/*
 * Extends the base menus manager with game-specific start behaviour: it wakes the game manager
 * when the start action fires, schedules menu music, and shows an age disclaimer once. Starting
 * from a save slot runs a coroutine that begins a screen transition and waits for the end of the
 * frame. If the persisted flag is unset, it then sets the flag, enables both disclaimer animators
 * and moves into menu state before handing over to the base start. HideAgeDisclamerButton turns
 * those animators off again. The component registers as a singleton while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using BigOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using BigOS.UiAnimations;
using BigOS.Utils;
using BigOS.SaveSystem;
using BigOS.Localization;
using Medicine;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class BigOSMenusManagerExtension : BigOSMenusManager {
    void OnEnable()
    {
        RuntimeHelpers.Singleton<BigOSMenusManagerExtension>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<BigOSMenusManagerExtension>.UnregisterInstance(this);
    }
    [SerializeField]    GameManager _gameManager;
    
    public PersBool ageDisclamerSeen = new PersBool("AgeDisclamerSeen");
    public UIAnimator ageDisclamerCoverAnimator;
    public UIAnimator ageDisclamerMainAnimator;
    public ParticleSystem bokehStartEffect;
    public SmoothAudioLoopPlayer _smoothAudioLoopPlayer;
    public AudioClip playMusic;
    [Inject.Single] TransitionQuadAnim _transitionQuadAnim => RuntimeHelpers.Singleton<TransitionQuadAnim>.GetInstance();
    public override void GoBackToGameFromMainMenu()  {
        base.GoBackToGameFromMainMenu();
    }

    void Awake() {
        // Subscribing in Awake means ExtensionStart runs whenever the base class raises
        // startGameAction.
        startGameAction += ExtensionStart;
    }

    public void MaybePlayMenuMusic()  {
        // Checked 3.6 seconds after the start menu appears; music plays only if both state fields
        // say the game is running by then.
        if (uiState == UIState.InGame && menusState == MenusState.InGame) {
            Debug.Log("Playing Start Music");
            _smoothAudioLoopPlayer.StartClip(playMusic);
        }
    }
    
    void Update() {
        // Update is hidden rather than overridden, so the base per-frame logic runs only through
        // this explicit call.
        base.Update();
        UpdateEscapeMaybe();
    }

    public void ExtensionStart() {
        if (_gameManager) {
            _gameManager.WakeUp();
        }
    }

    public override void ShowStartMenu() {
        // Invoke looks the method up by its name string, so renaming MaybePlayMenuMusic silently
        // stops the delayed call.
        Invoke("MaybePlayMenuMusic", 3.6f);
        base.ShowStartMenu();
    }

    public void HideAgeDisclamerButton() {
        ageDisclamerCoverAnimator.SetEnabled(false);
        ageDisclamerMainAnimator.SetEnabled(false);
        this.menusState = MenusState.BeingInAMenu;
        this.uiState = UIState.InMenu;
    }

    public override void StartGameAfterSelectingSaveSlot() {
        Debug.Log("start game after selecting save slot");
        StartCoroutine(StartGameAfterSaveSlotRoutine());
    }

    IEnumerator StartGameAfterSaveSlotRoutine()
    {
        _transitionQuadAnim.StartTransition(0);
        yield return new WaitForEndOfFrame();
        if (!ageDisclamerSeen.value) {
            // The flag is set before the disclaimer is shown, so it appears only while the
            // persisted value is still false.
            this.ageDisclamerSeen.value = true;

            this.ageDisclamerCoverAnimator.SetEnabled(true);
            this.ageDisclamerMainAnimator.SetEnabled(true);
            this.menusState = MenusState.BeingInAMenu;
            this.uiState = UIState.InMenu;
        }

        base.StartGameAfterSelectingSaveSlot();
        this.bokehStartEffect.Stop();
    }
}
