/*
 * Fills a collectible card's texts and images and, when a card definition is set, builds the hover
 * tooltip that says where the card is found. To do so it walks the dialogue graph backwards from
 * the node before the definition until it meets a start node, a dead end or the nearest DiceTest.
 * It then formats a localized sentence with the scene name and, if a test was met, the tested stat
 * and whether the test's success or failure branch leads to the card. The tooltip animator is
 * enabled on pointer enter only while the cover object is active.
 */
using System.Linq;
using BigOS;
using BigOS.UI;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using UnityEngine.Playables;

[RequireComponent(typeof(UIAnimator))]
public class CardUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public CollectibleCardDefinition def;

    public Text nameText;
    public Text contentText;
    public Text flavorText;
    public Image primaryImage;
    public Image secondaryImage;
    public GameObject coverObject;

    public UIAnimator pseudoTooltipUIAnimator;

    public DTSGraph graphOfDef;

    public DiceTest diceTestNode;

    public LevelDefinition levelDefinition;

    public Image levelIconImage;
    public Image levelIconColorBackground;

    public Text tooltipText;

    public void InitializeCard(string name, string content, string flavor, Sprite image, Sprite background, VocabularyAccess vocabularyAccess, DTSGraph statGraph) {
        nameText.text = name;
        contentText.text = content;
        if (flavorText) {
            flavorText.text = flavor;
        }
        primaryImage.sprite = image;
        secondaryImage.sprite = background;


        // Without a definition only the texts and images change, and the tooltip text keeps its
        // previous value.
        if (!def) {
            return;
        }
        var currentNode = def.GetPreviousDialogueNode();
        var previousNode = currentNode;
        bool isSucceded = false;

        // previousNode trails one step behind currentNode, so when a DiceTest is met, previousNode
        // is the node the test leads into. The starting node is never checked as a DiceTest
        // itself, because each pass steps back before testing.
        while (true) {
            if (currentNode == null) {
                break;
            }
            currentNode = currentNode.GetPreviousDialogueNode();
            if (currentNode == null || currentNode is Start) {
                break;
            }
            if (currentNode is DiceTest) {
                diceTestNode = currentNode as DiceTest;
                // Example: for a chain DiceTest → A → B, starting at B, the walk reaches A and
                // then the test. If the test's success outcome is A, the card counts as found
                // after success; any other outcome node counts as failure.
                if (diceTestNode.GetTestOutcomeNode(true) == previousNode) {
                    isSucceded = true;
                    break;
                } else {
                    break;
                }
            }
            previousNode = currentNode;
        }
        // The scene name is the label with index 0 in graphOfDef, and First throws if there is
        // none.
        var scene = graphOfDef.GetAllNodesOfType<DialogueLabel>().First(p => p.index == 0);
        var sceneName = vocabularyAccess.GetDialogueString(scene.id, true);
        sceneName = "<b>" + sceneName + "</b>";

        if(diceTestNode != null) {
            var tooltipTextBlank = vocabularyAccess.GetString(LocEnum_Glossary.CardCanBeFoundInSceneXAfter);
            var stat = statGraph.GetAllNodesOfType<DialogueLabel>().First(p => p.index == diceTestNode.paramType);
            var testName = vocabularyAccess.GetDialogueString(stat.GetID(), true);
            var testOutcome = isSucceded ? vocabularyAccess.GetString(LocEnum_Glossary.Success) : vocabularyAccess.GetString(LocEnum_Glossary.Failure);
            testName = "<b>" + testName + "(" + testOutcome + ")</b>";
            tooltipText.text = System.String.Format(tooltipTextBlank, sceneName, testName);
            // Splits on the literal backslash-n pair in the localized text and rejoins the pieces
            // with real line breaks.
            tooltipText.text = string.Join(System.Environment.NewLine, tooltipText.text.Split(@"\n"));
        } else {
            var tooltipTextBlank = vocabularyAccess.GetString(LocEnum_Glossary.CardCanBeFoundInScene);
            tooltipText.text = System.String.Format(tooltipTextBlank, sceneName);
            tooltipText.text = string.Join(System.Environment.NewLine, tooltipText.text.Split(@"\n"));
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (coverObject.activeSelf) {
            pseudoTooltipUIAnimator.SetEnabled(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        pseudoTooltipUIAnimator.SetEnabled(false);
    }

    public void SetCover(bool active) {
        coverObject.SetActive(active);
    }
}
