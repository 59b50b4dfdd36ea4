/*
 * Crossfades between two AudioSources. StartClip puts the new clip on incomingTrack and starts the
 * timer; Update advances the timer and, once it passes transitionTimeLength, moves the incoming
 * clip and its play position onto currentTrack. SetVolumes runs every frame and splits the
 * persisted sound or music volume between the two tracks. When fadeSoundIfMenu is set, it also
 * scales both tracks down while the menus manager reports being in a menu.
 */
using BigOS;
using BigOS.SaveSystem;
using Medicine;
using UnityEngine;

public class SmoothAudioLoopPlayer : MonoBehaviour {
    public enum SmoothAudioType {
        Sound,
        Music
    }

    [SerializeField]
    float transitionTimeLength = 2f;

    [SerializeField]
    PersFloat soundVolume = new PersFloat("SoundVolume");

    [SerializeField]
    PersFloat musicVolume = new PersFloat("MusicVolume");

    public SmoothAudioType smoothType;

    [SerializeField]
    AudioSource incomingTrack;

    [SerializeField]
    AudioSource currentTrack;

    [SerializeField]
    float timer;

    [Header("Menus Options")]
    public bool fadeSoundIfMenu;

    public BigOSMenusManagerExtension _MenusManagerExtension;
    [SerializeField]
    float menusTimer;

    [SerializeField]
    float menusTransitionTimeLength = 1f;

    private void Start() {
    }

    // Update is called once per frame
    void Update() {
        // A positive timer means a crossfade is running; -1 marks idle and stops the timer from
        // advancing.
        if (timer > 0f) {
            timer += Time.deltaTime;
        }

        if (timer > transitionTimeLength) {
            timer = -1f;
            currentTrack.clip = incomingTrack.clip;
            currentTrack.time = incomingTrack.time;
            currentTrack.Play();
            incomingTrack.clip = null;
        }

        if (_MenusManagerExtension.GetMenuState() == BigOSMenusManager.MenusState.BeingInAMenu) {
            // menusTimer moves toward 1 in a menu and toward 0 outside one, at
            // menusTransitionTimeLength per second. With a value of 2, a full fade takes 0.5
            // seconds.
            menusTimer += Time.deltaTime * menusTransitionTimeLength;
        }
        else {
            menusTimer -= Time.deltaTime * menusTransitionTimeLength;
        }

        menusTimer = Mathf.Clamp01(menusTimer);

        // Volume handling 
        SetVolumes();
    }

    public void SetVolumes() {
        // An idle timer of -1 clamps to blend 0, so currentTrack plays at the setting alone.
        float blend = Mathf.Clamp01(timer / transitionTimeLength);
        float compl = 1f - blend;
        float fadeCompl = fadeSoundIfMenu ? 1f - menusTimer : 1f;
        // Halfway through a 2-second fade the timer is 1, so blend is 0.5. With music volume 0.8,
        // each track gets 0.4 before the menu fade is applied.
        incomingTrack.volume = blend * (smoothType == SmoothAudioType.Sound ? soundVolume.value : musicVolume.value) * fadeCompl;
        currentTrack.volume = compl * (smoothType == SmoothAudioType.Sound ? soundVolume.value : musicVolume.value) * fadeCompl;
    }

    public void StartClip(AudioClip incomingClip) {
        timer = 0.01f;

        // If a crossfade is still running, its incoming clip jumps onto currentTrack at its
        // current position, so the new fade starts from that clip.
        if (incomingTrack.clip != null) {
            currentTrack.clip = incomingTrack.clip;
            currentTrack.time = incomingTrack.time;
            currentTrack.Play();
        }

        incomingTrack.clip = incomingClip;
        incomingTrack.Play();
    }
}
