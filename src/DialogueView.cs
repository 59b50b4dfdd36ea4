/*
 * Runs the dialogue scene's view as a registered singleton: it frames the camera over the current
 * level's backdrop, zooms and pans it, shows the level's character and starts the level's ambience
 * and music. RefreshLevel derives the backdrop aspect that RefreshCameraAspect needs for
 * magnification and pan limits (wiggleRoom). Each Update, unless a menu elsewhere is open or the
 * cinematic entry is playing, it applies scroll zoom, recomputes aspect and limits, then adds
 * mouse drag to the pan stored in dialogueSave.currentlevelPers, so each level keeps its own
 * camera position in save data. LoadFromSaveData rebuilds save data, UI and level in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BigOS;
using BigOS.Localization.DialogueSystem;
using BigOS.SaveSystem;
using Medicine;
using Unity.VisualScripting;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


[Register.Single]
[DefaultExecutionOrder(-1)]
public class DialogueView : MonoBehaviour
{
    /// <summary>
    /// Registering on enable and unregistering on disable ties the singleton lookup to this
    /// component's enabled state.
    /// </summary>
    void OnEnable()
    {
        RuntimeHelpers.Singleton<DialogueView>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<DialogueView>.UnregisterInstance(this);
    }
    [Header("Dependencies")]
    public ScrollWheelZoomMark2 scrollWheelController;
    public DialogueSave dialogueSave;
    public MouseDrag _mouseDrag;
    public DefInt3Helper defInt3Helper;
    public Level.GatheredLevels gatheredLevels;

    public DialogueUI dialogueUI;
    public BigOSMenusManagerExtension _MenusManagerExtension;
    public SkillTreeManager _skillTreeManager;
    public DiceUI _DiceUI;
    
    public GameObject charactersOffseter;


    [Inject.Single]
    TransitionQuadAnim _transitionQuadAnim => RuntimeHelpers.Singleton<TransitionQuadAnim>.GetInstance();

    [Inject.Single]
    LevelSelectorViewModel _levelSelectorViewModel => RuntimeHelpers.Singleton<LevelSelectorViewModel>.GetInstance();

    [Header("TextureNavigation")]
    public GameObject parentOfCharacterPrefabs;

    [Header("---")]
    public Vector2 currentRange;
    public bool pressed;
    public Camera cameraToResize;
    public GameObject cameraMover;
    /// <summary>
    /// Extra drag gain that grows as the zoom value falls; see UpdateCameraDrag.
    /// </summary>
    public float scrollWheelZoomMultiplier = 2;
    /// <summary>
    /// Base drag speed added to the player's saved navigationSpeed.
    /// </summary>
    public float addToSavedScrollSpeed = 0.5f;
    /// <summary>
    /// Overwritten by RefreshCameraAspect from the backdrop and screen aspects, and multiplied into
    /// orthographicSize.
    /// </summary>
    public float magnificationMult = 1;
    public float finalMagnificationMult;
    public float photoResetMult = 1;

    public Material planeMaterial;
    public GameObject backdropPlane;
    public UIAnimator violetAnimator;
    public float value;

    [SerializeField] private float returnToSpeed = 1;

    [Header("SAVE")] 
    public PersFloat navigationSpeed = new PersFloat("NavigationSpeed");
    /// <summary>
    /// When true, IsNavigationBlocked returns false regardless of any open panel.
    /// </summary>
    public PersBool levelMenuAllowed = new PersBool("LevelMenuAllowed");

    [Header("TextureNavigation")]
    public Vector2 backdropTextureSize;

    /// <summary>
    /// These aspect and world-size vectors are scaled so the shorter side is 1.
    /// </summary>
    public Vector2 backdropTextureAspect;
    public Vector2 backdropSizeInWorld;


    public Vector2 cameraSize;
    public Vector2 cameraAspect;
    public Vector2 cameraSizeInWorld;

    /// <summary>
    /// Allowed pan each way from centre; RefreshCameraAspect recomputes it, drag is clamped to it
    /// and the cinematic entry sweeps across it.
    /// </summary>
    [SerializeField] private Vector2 wiggleRoom = new Vector2(0, 0);

    public Sprite placeholderTexture;


    [Header("UI")] public CanvasGroup minimapAlphaGroupl;
    public RectTransform uiMapAreaRect;
    public RectTransform uiMapAreaFocus;

    [Header("Audio")] [SerializeField] private SmoothAudioLoopPlayer _smoothAudioLoopPlayerAmbience;
    [SerializeField] private SmoothAudioLoopPlayer _ambientMusic;

    [Header("Cinematice Entry")]
    public bool cinematicEntryIsOn;
    public AnimationCurve cinematicEntryCurve;
    public AnimationCurve cinematicEntryCurveBlackout;
    /// <summary>
    /// Found lazily in Update; while it is null, SFW locking is treated as off.
    /// </summary>
    private AssetBundleImportManager _assetBundleImportManager;

    [SerializeField]
    private int lastscaleOffsetHash;

    /// <summary>
    /// Every character is activated but pushed 500 units up by the offsetter until
    /// HideAllCharacters resets it; the backdrop stays hidden until RefreshLevel turns it on.
    /// </summary>
    void Start()
    {
        ShowAllCharactersOffscreenAtStart();
        backdropPlane.SetActive(false);
    }


    void Update()
    {
        
        // The search repeats every frame until an import manager is found.
        if (_assetBundleImportManager == null)
        {
            _assetBundleImportManager = FindFirstObjectByType<AssetBundleImportManager>();
        }

        // These early returns skip zoom, aspect and drag together, so the saved pan does not move
        // while a menu elsewhere is open or the cinematic entry drives the camera.
        if(_MenusManagerExtension.GetMenuState()==BigOSMenusManager.MenusState.AnywhereElse)return;
        if (cinematicEntryIsOn) return;
        
        float algebraicZoomOfScrollWheel = scrollWheelController.GetCurrentZoomValue();

        // While the nudity bundle is absent, SFW-locked levels reset their camera every frame and
        // zoom is forced to the level's start zoom, so saved pan and scroll are overridden. Before the
        // import manager is found, safe mode counts as off, as in RefreshLevel.
        if (dialogueSave.currentDef.viewLockedinSFW && _assetBundleImportManager && !_assetBundleImportManager.IsLoaded(AssetBundleEnum.nudity))
        {
            dialogueSave.currentDef.ResetCamera();
            algebraicZoomOfScrollWheel = scrollWheelController.GetHardValue((int)dialogueSave.currentDef.startViewData.z);
        }

        UpadateCameraZoom(algebraicZoomOfScrollWheel);
        RefreshCameraAspect(algebraicZoomOfScrollWheel);
        UpdateCameraDrag();
    }


    /// <summary>
    /// orthographicSize follows the scroll wheel's current value, while camera Z and field of view
    /// follow the zoomValue argument: at 0.35 the mover sits at z 3.25 with FOV 53.4, and at 1 they
    /// reach 0 and 69.
    /// </summary>
    public void UpadateCameraZoom(float zoomValue)
    {
        cameraToResize.orthographicSize = scrollWheelController.GetCurrentZoomValue() * 5;
        cameraToResize.orthographicSize *= magnificationMult;

        var addedPosZ = zoomValue * -5 + 5;
        var fieldOfView = 45 + zoomValue * 24;

        cameraMover.transform.position = new Vector3(cameraMover.transform.position.x,
            cameraMover.transform.position.y, addedPosZ);
        cameraToResize.fieldOfView = fieldOfView;
    }

    /// <summary>
    /// The pan step is speed × deltaTime × drag × (1 + zoomMult); with zoom 0.5 and multiplier 2,
    /// zoomMult is 1 and the step doubles, while at zoom 1 the drag is unscaled.
    /// </summary>
    public void UpdateCameraDrag()
    {
        var dragVector = new Vector3(_mouseDrag.dragX, _mouseDrag.dragY, 0);
        var speed = addToSavedScrollSpeed + navigationSpeed.value;
        var zoomMult = (1-scrollWheelController.GetCurrentZoomValue()) * scrollWheelZoomMultiplier;
    
        Vector2 newPos = speed * Time.deltaTime * ( dragVector + (zoomMult * dragVector));
    
        dialogueSave.currentlevelPers.cameraPosX += newPos.x;
        dialogueSave.currentlevelPers.cameraPosY += newPos.y;

        // Clamping to ±wiggleRoom keeps the saved pan within the limits RefreshCameraAspect
        // computed this frame.
        dialogueSave.currentlevelPers.cameraPosX =
            Mathf.Clamp(dialogueSave.currentlevelPers.cameraPosX, -wiggleRoom.x, wiggleRoom.x);
        dialogueSave.currentlevelPers.cameraPosY =
            Mathf.Clamp(dialogueSave.currentlevelPers.cameraPosY, -wiggleRoom.y, wiggleRoom.y);
    
        cameraMover.transform.position = new Vector3(dialogueSave.currentlevelPers.cameraPosX,
            dialogueSave.currentlevelPers.cameraPosY, cameraMover.transform.position.z);
    
        // The minimap draws world sizes at 70 UI units per world unit, while the focus rectangle's
        // position uses a factor of 7.
        var mapScale = 70;
        uiMapAreaRect.sizeDelta = new Vector2(backdropSizeInWorld.x * mapScale, backdropSizeInWorld.y * mapScale);
        uiMapAreaFocus.sizeDelta = new Vector2(cameraSizeInWorld.x * mapScale, cameraSizeInWorld.y * mapScale);
    
        float focuseScale = 7f;
        uiMapAreaFocus.anchoredPosition = new Vector2(cameraMover.transform.position.x * focuseScale,
            cameraMover.transform.position.y * focuseScale);

    }
    
    [ContextMenu("Start Cinematic Entry")]
    public void StartCinematicEntry()
    {
        StartCoroutine(CinematicEntryRoutine());
    }
    /// <summary>
    /// For 5.4 s the zoom is held at 0.35, x is set to 0 and y sweeps from -wiggleRoom.y to
    /// +wiggleRoom.y along cinematicEntryCurve, with Update standing aside while cinematicEntryIsOn
    /// is true. The sweep is not written to save data, so once the flag clears, UpdateCameraDrag
    /// puts the camera back at the saved pan.
    /// </summary>
    public IEnumerator CinematicEntryRoutine()
    {
        Debug.Log("cinematic entry started");
        cinematicEntryIsOn = true;

        var timeOfRoutine = 5.4f;
        var time = 0f;
        var zoom= 0.35f;
        while (time<timeOfRoutine)
        {
            UpadateCameraZoom(zoom);
            RefreshCameraAspect(zoom);
            
            var normalizedTime = time / timeOfRoutine;
            normalizedTime = cinematicEntryCurve.Evaluate(normalizedTime);
    
            var cameraPosition = Mathf.Lerp(-wiggleRoom.y, wiggleRoom.y, normalizedTime);
            cameraMover.transform.position = new Vector3(0,cameraPosition, cameraMover.transform.position.z);
    
            // Time advances after the position is set, so the curve is evaluated only below 1 and
            // never exactly at the end.
            time += Time.deltaTime;
            yield return null;
        }
        
        _transitionQuadAnim.StartTransition(1);
        yield return new WaitForNextFrameUnit();
        // The flag clears one frame after the transition starts.
        cinematicEntryIsOn = false;

        Debug.Log("cinematic entry ended");
    }


    
    [ContextMenu("RefreshDebug")]
    public void RefreshLevelDebug()
    {
        RefreshLevel(dialogueSave.currentDef);
    }

    public void RefreshLevel(LevelDefinition def)
    {
        Debug.Log("Refreshing level "+def.name);

        
        Sprite backdropSprite;
        // A level without a backdrop falls back to the placeholder sprite for both texture and
        // sizing.
        if(def.backdrop)
        {
            planeMaterial.SetTexture("_MainTex",def.backdrop.texture);
            backdropSprite = def.backdrop;
        }

        else
        {
            planeMaterial.SetTexture("_MainTex",placeholderTexture.texture);
            backdropSprite = placeholderTexture;
        }


        var width = backdropSprite.texture.width;
        var height = backdropSprite.texture.height;
        backdropTextureSize = new Vector2(width, height);

        // Dividing by the shorter side makes that side 1: 2048x1024 gives (2, 1) and 1024x2048
        // gives (1, 2); the plane is later scaled to the same values.
        var smallerDimensionForScale = Mathf.Min(width,height);
        backdropTextureAspect = new Vector2((float)width / smallerDimensionForScale,
            (float)height / smallerDimensionForScale);

        backdropSizeInWorld = new Vector2(backdropTextureAspect.x, backdropTextureAspect.y);
        
        // Safe mode reads dialogueSave.currentDef rather than def, and counts as off until the
        // import manager has been found.
        bool safeModeActivated = false;
        if (_assetBundleImportManager)
        {
            safeModeActivated = dialogueSave.currentDef.viewLockedinSFW && !_assetBundleImportManager.IsLoaded(AssetBundleEnum.nudity);
        }
        
        // In safe mode the camera is reset and neither the cinematic entry nor RefreshCameraAspect
        // runs here; hasBeenOpened is set only outside safe mode, so the cinematic plays on the
        // first unlocked open.
        if (safeModeActivated)
        {
            def.ResetCamera();
        }
        else
        {
            if (!dialogueSave.currentlevelPers.hasBeenOpened)
            {
                dialogueSave.currentlevelPers.hasBeenOpened = true;
                StartCinematicEntry();
            }

            RefreshCameraAspect(scrollWheelController.GetCurrentZoomValue());
        }

        
        backdropPlane.gameObject.SetActive(true);
        backdropPlane.transform.localScale =
            new Vector3(backdropTextureAspect.x, backdropTextureAspect.y, 1);

        // Passing true hides every character first, so only this level's character is left shown.
        ShowCharacterFromSaveData(true);
        
        // Audio nodes are matched by exact, case-sensitive metadata; the first "Ambience" and
        // first "Music" nodes start their clips, and a missing one leaves that player untouched.
        var allAudioNodes = def.conversationGraph.GetAllNodesOfType<AudioNode>();

        AudioNode ambienceNode = allAudioNodes.FirstOrDefault(p => string.CompareOrdinal(p.metadata,"Ambience")==0);  

        if (ambienceNode)
        {
            _smoothAudioLoopPlayerAmbience.StartClip(ambienceNode.clip);
        }       

        AudioNode musicNode = allAudioNodes.FirstOrDefault(p => string.CompareOrdinal(p.metadata,"Music")==0);  

        if (musicNode)
        {
            Debug.Log("Starting music in clip "+dialogueSave.currentDef.name+" with name "+musicNode.clip);
            _ambientMusic.StartClip(musicNode.clip);
        }    
    }

    /// <summary>
    /// Worked example: a 1920x1080 camera gives aspect (1.778, 1); with backdrop (2, 1) the x ratio
    /// is 1.125, which exceeds 1 and becomes Lerp(0.889, 1, 0.3) ≈ 0.922. At zoom 0.5 the camera
    /// spans about (0.820, 0.461), so wiggleRoom is about (5.90, 2.69).
    /// </summary>
    public void RefreshCameraAspect(float zoom)
    {
        cameraSize = new Vector2(cameraToResize.pixelWidth, cameraToResize.pixelHeight);
        var smallerDimensionForScale = Mathf.Min(cameraSize.x,cameraSize.y);
        
        cameraAspect = new Vector2( cameraSize.x/smallerDimensionForScale,cameraSize.y / smallerDimensionForScale);


        // Only the x components are compared; a ratio at or below 1 is kept unchanged.
        magnificationMult = (backdropTextureAspect / cameraAspect).x;
        if (magnificationMult > 1)
        {
            magnificationMult = Mathf.Lerp(1/magnificationMult,1, 0.3f);
        }
    
        cameraSizeInWorld = cameraAspect * zoom * magnificationMult;

        wiggleRoom = backdropSizeInWorld - cameraSizeInWorld;
        // This is the same factor of 5 that UpadateCameraZoom applies to orthographicSize.
        wiggleRoom *= 5;

        // overhangY is positive only when the camera is taller than the backdrop, that is, when
        // wiggleRoom.y is negative.
        var overhangY = -wiggleRoom.y;

        if(overhangY<0) overhangY = 0;
         // Division binds first, so this is magnificationMult plus overhangY/5.
         finalMagnificationMult = magnificationMult / 1 + overhangY/5;
    }
    
    public void HideAllCharacters()
    {
        charactersOffseter.transform.position = new Vector3(0, 0, 0);

        foreach (Transform child in parentOfCharacterPrefabs.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void ShowAllCharactersOffscreenAtStart()
    {

        charactersOffseter.transform.position = new Vector3(0, 500, 0);

        foreach (Transform child in parentOfCharacterPrefabs.transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void ShowCharacterFromSaveData(bool hardRefresh)
    {
        // An indexOfCharacter of -1 falls back to the x component of the level's Int3 address.
        int index = dialogueSave.currentDef.indexOfCharacter == -1 ? DefInt3Helper.GetInt3FromDef(dialogueSave.currentDef).x : dialogueSave.currentDef.indexOfCharacter;
        if (hardRefresh)
        {
            HideAllCharacters();
        }
        
        // The level's indexOfCharacter, when set, picks the character in place of its letter.
        if(index >= parentOfCharacterPrefabs.transform.childCount)
        {
            Debug.LogError("This should not happen");
            return;
        }
        var character = parentOfCharacterPrefabs.transform.GetChild(index).gameObject;
        character.SetActive(true);
        
        // offsetScale packs the character's local x and y position, and in z its uniform scale.
        character.transform.localPosition =
            new Vector3(dialogueSave.currentDef.offsetScale.x, dialogueSave.currentDef.offsetScale.y, 0);
        character.transform.localScale = new Vector3(dialogueSave.currentDef.offsetScale.z, dialogueSave.currentDef.offsetScale.z, 1);

        character.transform.GetChild(0).gameObject.SetActive(true);
        
        // Before messageLevel reaches 1 the level's default emote is used; after that, the current
        // message's emote, or the default when there is no current message.
        character.transform.GetChild(0).GetComponent<Live2DCharacterSolver>().Refresh(dialogueSave.currentDef.aspect, dialogueSave.currentlevelPers.messageLevel < 1 ? dialogueSave.currentDef.defaultEmote : dialogueSave.currentMonoMessage ? dialogueSave.currentMonoMessage.emote : dialogueSave.currentDef.defaultEmote);

        // The violet animator mirrors whether the what-now menu is on.
        violetAnimator.SetEnabled(dialogueUI._whatNowMenuIsOn.value);
    }

    public void ChangeCharacterAnimToHappyOrSad(bool happy)
    {
        // Uses the same index rule as ShowCharacterFromSaveData.
        int index = dialogueSave.currentDef.indexOfCharacter == -1 ? DefInt3Helper.GetInt3FromDef(dialogueSave.currentDef).x : dialogueSave.currentDef.indexOfCharacter;
        parentOfCharacterPrefabs.transform.GetChild(index).GetChild(0).GetComponent<Live2DCharacterSolver>().Refresh(happy ? 0 : 5);
    }

    [ContextMenu("loadFromSaveData")]
    public void LoadFromSaveData()
    {
        // Save data is refreshed first so currentDef and currentMonoMessage match the selected
        // level before the UI and level are rebuilt.
        if (_MenusManagerExtension.menusState == BigOSMenusManager.MenusState.AnywhereElse) return;

        dialogueSave.RefreshSaveData();
        dialogueUI.Init();
        RefreshLevel(dialogueSave.currentDef);
        

        dialogueUI.SetAllAnswerObjectsActive(false);
        dialogueUI.RefreshUIFromCurrentMonoMessageStoredInSave(false);

        if (dialogueSave.currentMonoMessage)
        {
            var nextNode = dialogueSave.currentMonoMessage.GetNextDialogueNode();

            // When the next node is an Answer and the what-now menu is off, the UI switches to
            // answer mode and refreshes a second time to show the answers.
            if (nextNode != null && !dialogueUI._whatNowMenuIsOn.value && nextNode is Answer)
            {
                dialogueUI.currentDialogueMode = DialogueUI.DialogueModeEnum.Answers;
                dialogueUI.RefreshUIFromCurrentMonoMessageStoredInSave(false);
            }
        }
    }

    private IEnumerator RefreshLevelFromButtonRoutine(Int3 addressInt3)
    {
        // The transition starts first; after the frame ends, the level is selected by name and
        // everything reloads through LoadFromSaveData.
        _transitionQuadAnim.StartTransition(0);

        yield return new WaitForEndOfFrame();
        dialogueSave.currentlySelectedLevel.value = gatheredLevels.GetLevelDef(addressInt3).name;
        
        LoadFromSaveData();
    }

    public void RefreshLevelFromButton(Int3 addressInt3)
    {
        StartCoroutine(RefreshLevelFromButtonRoutine(addressInt3));
    }

    public IEnumerator LoadingGraphicAssets()
    {
        yield return new WaitForEndOfFrame();
        

        // Passing true includes inactive solvers, so hidden characters also draw their textures.
        foreach (var live2DCharacterSolver in FindObjectsOfType<Live2DCharacterSolver>(true).ToList())
        {
            live2DCharacterSolver.DrawTextureFromAssetBundles();
        }
        
        _levelSelectorViewModel.BigRefresh();

        
    }

    /// <summary>
    /// levelMenuAllowed overrides every other check; otherwise navigation is blocked while the
    /// skill tree is focused, dice are active, the what-now menu is on or a perk is being chosen.
    /// </summary>
    public bool IsNavigationBlocked()
    {
        if (levelMenuAllowed.value)
        {
            return false;
        }

        if(_skillTreeManager.isCurrentlyDisplayedAndFocused())
        {
            return true;
        }
        
        if (_DiceUI.activated)
        {
            return true;
        }
        
        if (dialogueUI._whatNowMenuIsOn.value)
        {
            return true;
        }

        if (dialogueUI.currentDialogueMode == DialogueUI.DialogueModeEnum.choosePerk)
        {
            return true;
        }

        return false;
    }
}
