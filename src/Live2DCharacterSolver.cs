/*
 * Controls a Live2D Cubism model by showing one named set of parts at a time and driving its
 * Animator. Templates in the shared solver data asset list part names. Applying a template hides
 * every part and then makes the listed ones fully opaque, while TakeSnapshot records the currently
 * visible parts back into a template. FormatCharacter caches the model's parts and wires up the
 * animator controller, and the other part methods call it first when that cache is empty. The
 * texture methods swap drawable textures either by matching texture name or through the asset
 * bundle manager.
 */
using UnityEngine.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Rendering;
using BigOS.SaveSystem;
using UnityEngine;
using UnityEngine.UI;

public class Live2DCharacterSolver : MonoBehaviour {

    #region fields
    /// <summary>
    /// This is a ScriptableObject, so TakeSnapshot edits the asset itself and every solver sharing
    /// it sees the change.
    /// </summary>
    [SerializeField]
    Live2DCharacterSolverData solverData;

    [SerializeField]
    CubismPart[] Parts;

    [FormerlySerializedAs("debugTemplateNumber")]
    public int templateNumber;

    CubismModel cubismModel;

    Animator animator;

    /// <summary>
    /// These store the last aspect and animation passed to ActivateWithDelay. Refresh(int) reuses
    /// the stored aspect, which stays 0 until the first two-argument refresh.
    /// </summary>
    int deltaAnim = 0;
    int deltaAspect = 0;

    [SerializeField]
    int debugAnimNumber = 0;
    #endregion

    #region behaviour
    // Start is called before the first frame update
    void Start() {
        FormatCharacter();
    }


    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Expects CubismRenderController, Animator and CubismModel on the same object. The parameter
    /// store is optional and is disabled when present.
    /// </summary>
    public void FormatCharacter() {
        var renderController = GetComponent<CubismRenderController>();
        animator = GetComponent<Animator>();
        animator.runtimeAnimatorController = solverData.animController;
        renderController.SortingMode = CubismSortingMode.BackToFrontOrder;

        var model = GetComponent<CubismModel>();
        Parts = model.Parts;

        var parametrStore = GetComponent<CubismParameterStore>();
        if (parametrStore != null) {
            parametrStore.enabled = false;
        }
    }

    public void ApplyDebugTemplate () {
        Refresh(templateNumber, debugAnimNumber);
    }

    public void ResetTemplates() {
        if (Parts == null || Parts.Length == 0) {
            FormatCharacter();
        }

        foreach (var part in Parts) {
            part.Opacity = 0;
        }
    }

    public void ApplyTemplate(int templateNumber) {
        if (Parts == null || Parts.Length == 0) {
            FormatCharacter();
        }
        if (templateNumber >= solverData.templates.Count) {
            Debug.LogError(templateNumber.ToString() + "character template outside of range in " + solverData.name +
                ", asked for template: " + templateNumber.ToString() + ". Available templates: " + solverData.templates.Count.ToString());
            return;
        }

        // Hiding every part first makes the template an exact set rather than an addition to what
        // is already shown. Example: a template listing two names leaves exactly those two parts
        // at opacity 1. Names are matched ordinally and case-sensitively, and an unknown name is
        // logged while the rest still apply.
        foreach (var part in Parts) {
            part.Opacity = 0;
        }

        foreach (var nameOfPart in solverData.templates[templateNumber].parts) {
            var part = Parts.FirstOrDefault(p => string.CompareOrdinal(p.name, nameOfPart) == 0);
            if (part) {
                part.Opacity = 1;
            } else {
                Debug.LogError("unrecognized name of cubism part: " + nameOfPart);
            }
        }
    }


    public void TakeSnapshot() {
        if (Parts == null || Parts.Length == 0) {
            FormatCharacter();
        }
        if (templateNumber >= solverData.templates.Count) {
            Debug.LogError(templateNumber.ToString() + "character template outside of range");
            return;
        }

        // Replaces the template's list with the names of parts whose opacity is above 0, in Parts
        // order. A part at opacity 0.5 is recorded here and later restored at 1 by ApplyTemplate.
        solverData.templates[templateNumber].parts = new List<string>();

        foreach (var part in Parts) {
            if (part.Opacity > 0) {
                solverData.templates[templateNumber].parts.Add(part.name);
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs this body up to the yield at once, so the animator and template changes
    /// happen in the calling frame. Animator parameters are set only once the Animator is
    /// initialized, while the template is applied regardless.
    /// </summary>
    IEnumerator ActivateWithDelay(int aspect, int animNumber) {
        if (this.animator == null) {
            animator = this.GetComponent<Animator>();
        }

        if (animator != null && animator.isInitialized) {
            animator.SetInteger("Anim", animNumber);
            animator.SetTrigger("trigger");
        }

        ApplyTemplate(aspect);

        this.deltaAspect = aspect;
        deltaAnim = animNumber;


        yield return new WaitForEndOfFrame();
    }

    public void Refresh(int aspect, int animNumber) {
        StartCoroutine(ActivateWithDelay(aspect, animNumber));
    }

    public void Refresh(int animNumber) {
        StartCoroutine(ActivateWithDelay(deltaAspect, animNumber));
    }

    [ContextMenu("drawables")]
    public void CheckDrawables() {
        if (cubismModel == null) {
            cubismModel = GetComponent<CubismModel>();
        }
        StringUtils.RaportHeader(gameObject.name + " drawables:");
        foreach (var drawable in cubismModel.Drawables) {
            StringUtils.Raport(drawable.name + " tex: " + drawable.GetComponent<CubismRenderer>().MainTexture.name);
        }
        StringUtils.FinishRaport();
    }


    /// <summary>
    /// Swaps in the given texture on every drawable whose current main texture has exactly the same
    /// name, and logs each swap.
    /// </summary>
    public void SubmitAssetTextureForPossibleSwitching(Texture2D replacementTexture) {
        if (cubismModel == null) {
            cubismModel = GetComponent<CubismModel>();
        }

        StringUtils.RaportHeader(gameObject.name + " submittingTextureForSwap: " + replacementTexture.name);
        foreach (var drawable in cubismModel.Drawables) {
            if (string.CompareOrdinal(replacementTexture.name, drawable.GetComponent<CubismRenderer>().MainTexture.name) == 0) {
                drawable.GetComponent<CubismRenderer>().MainTexture = replacementTexture;
                StringUtils.Raport(drawable.name + " replaced texture in cubism renderer: " + drawable.GetComponent<CubismRenderer>().MainTexture.name);
            }
        }
        StringUtils.FinishRaport();
    }
    #endregion

    public bool assetSearchingHappened;

    AssetBundleImportManager bundleManager;
    public void DrawTextureFromAssetBundles() {
        Debug.Log(this.gameObject.name + " maybe getting texture from asset bundle");
        if (bundleManager == null) {
            bundleManager = FindObjectOfType<AssetBundleImportManager>();
        }
        // Returns early unless the nudity bundle reports as loaded. The bundle manager is found
        // once and then cached.
        if (bundleManager.expectedBundles[AssetBundleEnum.nudity.GetIndex()].loaded == false) {
            Debug.Log(this.gameObject.name + " nudity not loaded");
            return;
        }


        if (cubismModel == null) {
            cubismModel = GetComponent<CubismModel>();
        }
        if (cubismModel == null) {
            Debug.LogError("no cubism model in " + this.gameObject.name);
            return;
        }
        if (cubismModel.Drawables == null) {
            Debug.LogError("no drawables in cubism model in " + this.gameObject.name);
            return;
        }
        foreach (var drawable in cubismModel.Drawables) {
            var renderer = drawable.GetComponent<CubismRenderer>();
            if (renderer != null) {
                // Each renderer's current texture is passed as the lookup key and replaced with
                // whatever the bundle manager returns for it.
                renderer.MainTexture = bundleManager.GetFromBundles<Texture2D>(renderer.MainTexture, out _);
            }
        }
    }

    public Live2DCharacterSolverData GetSolverData() {
        return solverData;
    }
}
