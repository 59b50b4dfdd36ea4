/*
 * Draws one level-selector button that trails an invisible guide object. Attach links the guide;
 * from then on FixedUpdate eases this object toward the guide's position, while Update eases the
 * hover scale and shrinks the whole button to zero when it is nested in a folder. A button shows
 * in one of two modes. RefreshFolder shows the girl-tinted folder art, and InitAsLevelButton shows
 * the level's cover art, taking a matching sprite from the asset bundles when one is found. Start
 * must run before Update, because Update reads the cached RectTransform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelButtonAppearance : MonoBehaviour
{
    [Medicine.Inject.Single]
    public DefInt3Helper defInt3Helper { get { return Medicine.RuntimeHelpers.Singleton<DefInt3Helper>.GetInstance(); } }

    [Header("Universal")]
    public GameObject hoverScaleObject;
    public GameObject folderScaleObject;
    /// <summary>
    /// -1 for a level button; a folder button holds its girl's index, set by LevelSelectorViewModel.
    /// </summary>
    public int folderGirlNumber = -1;
    public float targetScale = 0f;
    public PanelButtonGuide guide;

    public Level.GatheredLevels gatheredLevels;

    [Header("Level")]
    public Image coverArtImage;
    [Header("Level")]
    public Image imageFrameColorized;

    [Header("Folder")]
    public GameObject folderParentObject;
    public GameObject folderOpenObjectColorized;
    public GameObject folderClosedObjectColorized;
    public GameObject chibisParentColorized;
    public Image chibisImage;

    RectTransform _rectTransform;
    RectTransform _guideRectTransform;

    [SerializeField] bool hoverBool = false;

    public bool buttonVisuallyNestedInAFolder;

    /// <summary>
    /// Set from outside this component; nothing shown here reads it.
    /// </summary>
    public Int3 levelAdress;

    AssetBundleImportManager assetBundleImportManager;

    const float HoverMaxScale = 1.25f;

    const float ScaleHoverSpeed = 9f;
    const float TargetGuideSpeed = 0.1f;
    /// <summary>
    /// With Lerp factor deltaTime*8 at 60 fps (about 0.133), a button being nested shrinks from
    /// scale 1 to about 0.867 in one frame.
    /// </summary>
    const float ScaleSpeed = 8f;

    void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Tints the open art, the closed art and the chibi frame alike, so the colour stays right
    /// whichever of the two folder states is shown later.
    /// </summary>
    public void RefreshFolder(GirlDefinition girlDefinition, bool open)
    {
        folderParentObject.SetActive(true);
        coverArtImage.gameObject.SetActive(false);
        imageFrameColorized.gameObject.SetActive(false);

        chibisImage.sprite = girlDefinition.chibisHead;

        folderOpenObjectColorized.GetComponent<Image>().color = girlDefinition.color;
        folderClosedObjectColorized.GetComponent<Image>().color = girlDefinition.color;
        chibisParentColorized.GetComponent<Image>().color = girlDefinition.color;

        // Turning both off first leaves exactly one of the open and closed objects active.
        folderOpenObjectColorized.SetActive(false);
        folderClosedObjectColorized.SetActive(false);

        if (open)
        {
            folderOpenObjectColorized.SetActive(true);
        }
        else
        {
            folderClosedObjectColorized.SetActive(true);
        }
    }

    public void InitAsLevelButton(LevelDefinition levelDefinition)
    {
        // Found once and then cached, so later calls skip the scene search.
        if (assetBundleImportManager == null)
        {
            assetBundleImportManager = FindObjectOfType<AssetBundleImportManager>();
        }

        folderParentObject.SetActive(false);
        coverArtImage.gameObject.SetActive(true);
        imageFrameColorized.gameObject.SetActive(true);

        Sprite sprite = levelDefinition.coverArt;

        // With no cover art there is nothing to look up in the bundles.
        if (sprite)
        {
            var foundInBundle = false;
            // If the bundles have no match, the definition's own sprite is kept.
            var fromBundle = assetBundleImportManager.GetFromBundles<Sprite>(sprite, out foundInBundle);
            if (foundInBundle)
            {
                sprite = fromBundle;
            }
        }

        // A null or destroyed sprite tests false, so a level with no cover art shows the
        // configured placeholder.
        coverArtImage.sprite = sprite ? sprite : GameConfig.Config.noLevelArtSprite;



        // Reads girlDefinition with no null check, so every level definition needs an owning girl.
        imageFrameColorized.color = levelDefinition.girlDefinition.color;
    }

    /// <summary>
    /// The guide must carry a RectTransform. Once it is set, FixedUpdate starts moving this button,
    /// and nest = true makes Update shrink the button away.
    /// </summary>
    public void Attach(PanelButtonGuide guide, bool nest)
    {
        this.guide = guide;
        _guideRectTransform = this.guide.GetComponent<RectTransform>();
        buttonVisuallyNestedInAFolder = nest;
    }

    public void EnableHoverAnimation(bool active)
    {
        hoverBool = active;
    }

    void Update()
    {
        UpdateHoverScale();
        UpdatePositionAndFolderAnimationScale();
    }

    public void FixedUpdate()
    {
        if (!_guideRectTransform)
            return;
        // A fixed factor of 0.1 per physics step closes 10% of the remaining gap each step, so
        // about 35% is left after ten steps (0.9^10).
        transform.position = Vector3.Lerp(transform.position, _guideRectTransform.transform.position, TargetGuideSpeed);
    }

    public void UpdateHoverScale()
    {
        float targetScale = hoverScaleObject.transform.localScale.x;
        // Lerp clamps its factor to 0..1, so when a frame lasts 1/9 s or longer the scale jumps
        // straight to its target. At 60 fps the factor is about 0.15, so one frame takes a scale
        // of 1 to about 1.0375 toward 1.25.
        targetScale = Mathf.Lerp(targetScale, hoverBool ? HoverMaxScale : 1f, Time.deltaTime * ScaleHoverSpeed);
        // Only the x component is read back, so the scale is kept uniform on all three axes.
        hoverScaleObject.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
    }

    public void UpdatePositionAndFolderAnimationScale()
    {
        _rectTransform.localScale = Vector3.Lerp(_rectTransform.localScale, buttonVisuallyNestedInAFolder ?
            Vector3.zero : new Vector3(1, 1, 1), Time.deltaTime*ScaleSpeed);
    }

    public void DrawTextureFromAssetBundles()
    {
        
    }

}
