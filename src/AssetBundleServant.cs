using System.Linq;
using BigOS.Localization.DialogueSystem;
using UnityEngine;

public class AssetBundleServant : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void LoadedGraphicAssetBundle() {
        // Inactive solvers are included so hidden characters also get their textures.
        foreach (var solver in FindObjectsOfType<Live2DCharacterSolver>(true).ToList()) {
            solver.DrawTextureFromAssetBundles();
        }

        // Throws if no LevelSelectorViewModel is in the scene.
        FindObjectOfType<LevelSelectorViewModel>().BigRefresh();
    }
}
