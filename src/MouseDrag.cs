/*
 * Turns mouse drags into dragX and dragY values that decay over time. Each frame the values decay
 * first. The component then stops early while the collectible cards or diagnostics window is open
 * or dialogue navigation is blocked. Otherwise it tracks whether a button is held and adds scaled
 * mouse movement. hasDraggedABunch and the static HasDraggedABunch are raised once a press moves
 * past a limit, and cleared shortly after release.
 */
using System.Collections;
using BigOS;
using BigOS.SaveSystem;
using Medicine;
using UnityEngine;


public class MouseDrag : MonoBehaviour
{
    public float dragX;
    public float dragY;

    public Vector2 newPos; //Рассчитывается

    public Vector2 oldPos; //Рассчитывается
    public float decresingSpeed;
    public bool tapped;

    public bool hasDraggedABunch;
    public static bool HasDraggedABunch;
    public float hasDraggedABunchValue;
    public float hasDraggedABunchLimit;

    public float dragMax;
    public float dragMult;

    public bool blockDrag;
    public bool blockDragWhenItemDragging;

    private AssetBundleImportManager _assetBundleImportManager;

    public DialogueView DialogueView;
    
    [Inject.Single] private DialogueSave _dialogueSave => RuntimeHelpers.Singleton<DialogueSave>.GetInstance();
    [Inject.Single] private CollectibleCardsUI _collectibleCardsUI => RuntimeHelpers.Singleton<CollectibleCardsUI>.GetInstance();
    [Inject.Single] private DialogueDiagnosticsManager _dialogueDiagnosticsManager => RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.GetInstance();

    // Use this for initialization
    private void Start()
    {
        oldPos = Input.mousePosition;
        newPos = Input.mousePosition;
    }

    // Update is called once per frame
    private void Update()
    {
        // Decay runs before the early returns, so drag fades out even while input is blocked.
        DecreaseDragForces();
        if (_assetBundleImportManager == null)
            _assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();

        if (_collectibleCardsUI.mainAnimator.active) return;
        if (_dialogueDiagnosticsManager.mainAnimator.active) return;
        if (DialogueView.IsNavigationBlocked()) return;

        //actions after blocking
        UpdateTappedOdNot();

        // In a view locked in SFW mode without the nudity bundle loaded, drag is zeroed each
        // frame.
        if (_dialogueSave.currentDef != null)
            if (_dialogueSave.currentDef.viewLockedinSFW)
                if (_assetBundleImportManager && _assetBundleImportManager.IsLoaded(AssetBundleEnum.nudity) == false)
                {
                    dragX = 0;
                    dragY = 0;
                    return;
                }

        if (tapped && !blockDrag && !blockDragWhenItemDragging)
            UpdateDragForces();
    }

    public void UpdateTappedOdNot()
    {
        // On a new press, oldPos is reset to the press point, so the first delta is zero and no
        // jump from the last release carries over.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
        {
            newPos = Input.mousePosition;
            oldPos = newPos;
        }


        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            tapped = true;
        }
        else
        {
            // The flags clear 0.1 s after release, so code checking HasDraggedABunch right after
            // the button goes up still sees it set.
            StartCoroutine(DisableHasDraggedABunchInASec());
            hasDraggedABunchValue = 0;
            tapped = false;
        }
    }


    private IEnumerator DisableHasDraggedABunchInASec()
    {
        yield return new WaitForSeconds(0.1f);
        HasDraggedABunch = false;
        hasDraggedABunch = false;
    }


    public void UpdateDragForces()
    {
        newPos = Input.mousePosition;
        // Movement adds to drag only once this press's summed squared distance passes 14. Moving 3
        // pixels a frame adds 9 each time, so the third frame is the first to move.
        if (hasDraggedABunchValue > 14)
        {
            dragX += (newPos.x - oldPos.x) * dragMult;
            dragY += (newPos.y - oldPos.y) * dragMult;
        }

        hasDraggedABunchValue +=
            Vector2.SqrMagnitude(new Vector2(newPos.x - oldPos.x, newPos.y - oldPos.y));
        if (hasDraggedABunchValue > hasDraggedABunchLimit)
        {
            hasDraggedABunch = true;
            HasDraggedABunch = true;
        }

        oldPos = newPos;
    }

    public void DecreaseDragForces()
    {
        // Each frame removes decresingSpeed times deltaTime of the value; with speed 5 and 0.02 s
        // frames, drag shrinks by 10 percent per frame.
        dragX -= dragX * decresingSpeed * Time.deltaTime;
        dragY -= dragY * decresingSpeed * Time.deltaTime;
    }


    public void SetBlock(bool activeBlock)
    {
        blockDrag = activeBlock;
    }

    public void ZeroMouseDrag()
    {
        dragX = 0;
        dragY = 0;
    }
}
