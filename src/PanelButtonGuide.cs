/*
 * Takes pointer events for one level-selector button and passes them on to its
 * PanelButtonAppearance, the info window, and either the folder toggle or the dialogue view. The
 * blueprint says which of these a release triggers. Enter, exit and down return early while the
 * menus are closed, and they touch the appearance and the info window only when an appearance is
 * assigned. Release has no menu-state check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelButtonGuide : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    /// <summary>
    /// Its buttonType decides what a release does, and its girlOwner or addressOfDef is the value
    /// handed on.
    /// </summary>
    public LevelSelectorViewModel.ButtonBlueprint blueprint;

    public bool hover;
    public bool cursorHeld;

    public PanelButtonAppearance assignedAppearance;
    public LevelSelectorViewModel levelSelectorViewModel;
    public LevelInfoWindow levelInfoWindow;
    public DialogueView dialogueView;
    public BigOSMenusManagerExtension _MenusManagerExtension;

    void Start()
    {
        
    }

    void Update()
    {

    }

    #region Pointer Events

    public void OnPointerDown(PointerEventData eventData)
    {
        if (_MenusManagerExtension.GetMenuState() == BigOS.BigOSMenusManager.MenusState.closed)
            return;

        cursorHeld = true;
        // Pressing cancels the hover, so the pressed button eases back to scale 1.
        hover = false;

        if (assignedAppearance)
        {
            assignedAppearance.EnableHoverAnimation(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_MenusManagerExtension.GetMenuState() == BigOS.BigOSMenusManager.MenusState.closed)
            return;

        hover = true;

        if (assignedAppearance)
        {
            assignedAppearance.EnableHoverAnimation(true);
            // The info window opens only for guides that have an appearance assigned.
            levelInfoWindow.DisplayInfo(true, blueprint);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_MenusManagerExtension.GetMenuState() == BigOS.BigOSMenusManager.MenusState.closed)
            return;

        hover = false;

        if (assignedAppearance)
        {
            assignedAppearance.EnableHoverAnimation(false);
            levelInfoWindow.DisplayInfo(false, blueprint);
        }
            
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        cursorHeld = false;

        // A folder release toggles the owning girl's folder in the view model; any other button
        // type loads the level at addressOfDef into the dialogue view.
        if(blueprint.buttonType == LevelSelectorViewModel.ButtonBlueprint.PlatonicButtonType.folder)
        {
            levelSelectorViewModel.InvertFolderBool(blueprint.girlOwner);
        }
        else
        {
            dialogueView.RefreshLevelFromButton(blueprint.addressOfDef);
        }
    }
    #endregion
}
