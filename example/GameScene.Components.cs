// The scene's bindings for the remaining components: the buttons, animation events and editor buttons
// that call the emoji text, the Live2D samples and solver, the flash, shake and stats helpers.
using System.Linq;
using Live2D.Cubism.Samples.AsyncBenchmark;
using Live2D.Cubism.Samples.OriginalWorkflow.Expression;
using Live2D.Cubism.Samples.OriginalWorkflow.Motion;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class GameScene
{
    static void WireComponents()
    {
        EmojiImage emoji = Get<EmojiImage>();
        emoji.sentenceInput = "I like {id=0} apples\nand {id=0} pies";
        emoji.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 200);
        Buttons["Emoji"] = () => emoji.HyperThisText(emoji.sentenceInput);
        Live2DCharacterSolver solver = Get<Live2DCharacterSolver>();
        Buttons["Apply Template"] = solver.ApplyDebugTemplate;
        Buttons["Take Snapshot"] = solver.TakeSnapshot;
        CubismExpressionPreview expression = Get<CubismExpressionPreview>();
        for (int i = 0; i < 3; i++) { int n = i; Buttons["Expression " + i] = () => expression.ChangeExpression(n); }
        CubismMotionPreview motion = Get<CubismMotionPreview>();
        AnimationClip wave = new AnimationClip { name = "Wave" };
        wave.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 2, 1));
        Buttons["Motion Wave"] = () => motion.PlayAnimation(wave);
        Buttons["QuickFlash"] = Get<QuickFlashScript>().Play;
        Buttons["Shake"] = Get<CameraShaker>().DebugShake;
        Buttons["Dialogue Stats"] = Get<AbilityHub>().LogDialogueStats;
        // The debug overlay: raycast results, emoji log and the fps counter.
        GameObject fps = Object.FindObjectsOfType<FpsCounter>(true).First().gameObject;
        Buttons["Debug Panel"] = () => { debugPanel.gameObject.SetActive(!debugPanel.gameObject.activeSelf); fps.SetActive(debugPanel.gameObject.activeSelf); };
        AsyncToggler async = Get<AsyncToggler>();
        Buttons["Toggle Async"] = () => async.EnableAsync = !async.EnableAsync;
        // The characters stand in front of the camera, which looks along +z from z 0..5.
        Get<DialogueView>().parentOfCharacterPrefabs.transform.localPosition = new Vector3(0, 0, 10);
        // The dice clip's animation events.
        Buttons["Dice Swoosh"] = Get<AnimationEventHelper>().SwooshSoundEffect;
        Buttons["Dice Hit"] = Get<AnimationEventHelper>().HitEffect;
    }
}
