/*
 * Shows the player's level badge: a circular experience bar that eases toward the fraction set by
 * UpdateExpBar, and the level number from SetLevel. When the persisted experience rises, it also
 * shows a timed "+N experience" message. Update compares that value with the one seen the frame
 * before to detect gains. The badge is shown only in the 2D UI, with menus closed and no cinematic
 * entry on.
 */
using UnityEngine;
using UnityEngine.UI;
using Medicine;
using System.Collections;

using BigOS.SaveSystem;
using BigOS.Localization;
using BigOS;

public class LevelBadgeUI : MonoBehaviour {

    [HeaderAttribute("Persistence")]
    public BigOS.SaveSystem.PersInt expDictEntry 
        = new BigOS.SaveSystem.PersInt("Experience");

    public BigOS.SaveSystem.PersInt currentLevel
        = new BigOS.SaveSystem.PersInt("Level");

    public BigOS.SaveSystem.PersInt abilityDictEntry
      = new BigOS.SaveSystem.PersInt("AbilityPoints");

    public BigOS.SaveSystem.PersInt deltaLevel
      = new BigOS.SaveSystem.PersInt("DeltaLevel");

	[HeaderAttribute("stuff")]
	[SerializeField] Image levelCircularBar;
	[SerializeField] Text levelingNumberText;
	[SerializeField] Text experienceText;
	[SerializeField] float paramExperience;
	[SerializeField] float currentExp;
	[SerializeField] float maxExp;

    [HeaderAttribute("dependencies")]
    [SerializeField] private VocabularyAccess _vocabularyAccess;
    [SerializeField] private SkillTreeManager _skillTreeManager;
    [SerializeField] private BigOSMenusManagerExtension _menusManager;

    [SerializeField] private GameObject cardIcon;
     [SerializeField] private DialogueView _dialogueView;

    [HeaderAttribute("UIANIMATORS")]
    [SerializeField] private BigOS.UIAnimator experienceBarGlow;
    [SerializeField] private BigOS.UIAnimator mainAnimator;

    [HeaderAttribute("gainedExpWindow")]
    [SerializeField] private BigOS.UIAnimator gainedExpAnimator;
    [SerializeField] private Text gainedExpText;
    [SerializeField] private int deltaExperience;
    private Coroutine gainedExpRoutine;

    [HeaderAttribute("available abilities routine")]
    [SerializeField] private int deltaAbilities;

    void Start () {
		// Seeding this with the stored experience keeps experience that was already saved from
		// being shown as a gain.
		deltaExperience = expDictEntry.value;
	}

    void Update () {
		levelCircularBar.fillAmount = BIGosUtils.SimpleTween(paramExperience, levelCircularBar.fillAmount, 3);

        // When the fill is above the target, as after the fraction drops, it is set to the target
        // at once and the bar glows for 0.3 seconds.
        if (levelCircularBar.fillAmount > paramExperience) {
            levelCircularBar.fillAmount = paramExperience;

            StartCoroutine(FireExperienceGlow()); 
        }

        RefreshVisibility();

        // Only a rise counts: going from 40 to 65 shows "+ 25" with the localized word, and a drop
        // shows nothing.
        if (expDictEntry.value > deltaExperience)
        {
            if (gainedExpRoutine != null) StopCoroutine(gainedExpRoutine);
            gainedExpRoutine = StartCoroutine(ShowExpRoutine(expDictEntry.value-deltaExperience));
        }

        deltaExperience = expDictEntry.value;
    }

    IEnumerator FireExperienceGlow(){
       experienceBarGlow.SetEnabled(true);
       yield return new WaitForSeconds(0.3f);
        experienceBarGlow.SetEnabled(false);
    }

	public void UpdateExpBar(int currentExp, int nextLevelExp){
		this.currentExp = currentExp;
		maxExp = nextLevelExp;
		// The cast makes this a float division, so 30 of 120 gives 0.25. A nextLevelExp of 0 does
		// not throw; it gives infinity, or NaN when currentExp is also 0.
		paramExperience = (float)currentExp / nextLevelExp;
		experienceText.text = currentExp + "/" + nextLevelExp;
        levelCircularBar.fillAmount = paramExperience;
	}

	public void SetLevel(int level) {
		levelingNumberText.text = "" + level;
	}

    public void ClickedLevelBadge(){
        _skillTreeManager.Show();
    }

    public void RefreshVisibility() {
        // All three conditions must hold, or the badge animator is disabled. Update re-evaluates
        // this every frame.
        if (_dialogueView.cinematicEntryIsOn == false 
            && _menusManager.uiState == BigOSMenusManager.UIState._2D
            && _menusManager.menusState == BigOSMenusManager.MenusState.closed)
        {
            mainAnimator.SetEnabled(true);
            return;
        }
        mainAnimator.SetEnabled(false);

    }

    IEnumerator ShowExpRoutine(int addedExp){

        string experienceWord = _vocabularyAccess.GetString(LocEnum_Glossary.Experience);

        gainedExpAnimator.SetEnabled(true);
        gainedExpText.text = "+ " + addedExp + " " + experienceWord;
        // The gain window stays for 3.2 seconds; a second gain stops this one and starts its own window.
        yield return new WaitForSeconds(3.2f);
        gainedExpAnimator.SetEnabled(false);
    }
}
