/*
 * Dialogue-graph node holding an affection score, a score type and an affected character, which
 * hands itself to the scene's DialogueUI when performed. Init draws a random identifier while it
 * is still zero, and JustMadeADuplicate redraws it so a copy gets its own value.
 */
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using Random = UnityEngine.Random;

[XNode.Node.NodeTint(107, 0, 55)]
public class AffectionNode : Thru
{
    public int score;
    public int scoreType;
    public int AffectedGirl = 1;
    [HideInInspector]
    public int identifier;

    public Empty card;

    public override void PerformTask ()
    {
        //Find object with dialogue UI
        GameObject.FindObjectOfType<DialogueUI>().ShowStatement(this);
    }

    public override void JustMadeADuplicate()
    {
        // Random.Range on ints excludes the upper bound, so int.MaxValue itself is never drawn.
        identifier = Random.Range(int.MinValue, int.MaxValue);
        base.JustMadeADuplicate();
    }

    protected override void Init ()
    {
        base.Init();

        if (identifier == 0)
        {
            identifier = Random.Range(int.MinValue, int.MaxValue);
            Debug.Log("new Identifier " + identifier + "for affection in graph " + graph.name);
        }
    }

    public int GetIdentifier()
    {
        return identifier;
    }

}
