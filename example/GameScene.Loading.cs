// The loading scene: fades in, then loads the game scene with a percent text, a bar and a rising pop.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    public const string LoadingName = "Loading";

    static void BuildLoading()
    {
        GameObject root = Obj("LoadingCanvas");
        GameObject bar = Obj("LoadingBar", root.transform);
        AudioSource pop = Obj("LoadingPop", root.transform).AddComponent<AudioSource>();
        pop.clip = AudioClip.Create("Pop", 4410, 1, 44100, false);
        Add<AsyncLoaderPercent>(root, "nameOfLevel", Name, "barImage", bar.AddComponent<Image>(), "percent", Obj("LoadingPercent", root.transform).AddComponent<Text>(),
            "loadSound", pop, "canvasGroup", root.AddComponent<CanvasGroup>(),
            "loadingCurve", AnimationCurve.Linear(0, 0, 1, 1));
    }
}
