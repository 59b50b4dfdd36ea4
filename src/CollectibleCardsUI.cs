/*
 * Builds a gallery of collectible cards, one clone of the card prefab per card definition gathered
 * from all dialogue graphs. A card is uncovered when an affection node whose identifier is in the
 * persisted statement list links to that card's definition through its "card" output. The header
 * then shows the uncovered count against the total. CreateUI has to run before the refresh
 * methods, because it fills cardUIs and the affection node list that they walk. SetEnabledMenu
 * refreshes the texts and covers each time the menu opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BigOS;
using BigOS.SaveSystem;


using BigOS.Localization;
using BigOS.Localization.DialogueSystem;

using Medicine;


/// <summary>
/// Registering in OnEnable at execution order -1 means scripts at the default order can already
/// find this instance in the singleton registry when their own callbacks run.
/// </summary>
[Register.Single][DefaultExecutionOrder(-1)]
public class CollectibleCardsUI : MonoBehaviour
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<CollectibleCardsUI>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<CollectibleCardsUI>.UnregisterInstance(this);
    }
    public GameObject cardContentParent;
    public GameObject cardPrefab;
    public DTSGraph collectibleCardGraph;
    public Text countOfCards;
    public int count;

    public List<CollectibleCardDefinition> cardDefinitions;
    public List<CardUI> cardUIs;
    List<AffectionNode> allAffectionNodes;

    /// <summary>
    /// Each read of these properties fetches the current instance from the singleton registry
    /// instead of keeping a reference.
    /// </summary>
    [Inject.Single] private DialogueCore _dialogueCore => RuntimeHelpers.Singleton<DialogueCore>.GetInstance();
    [Inject.Single] private VocabularyAccess _vocabularyAccess => RuntimeHelpers.Singleton<VocabularyAccess>.GetInstance();
    
    public UIAnimator mainAnimator;

    [HeaderAttribute("Persistence")]
    public BigOS.SaveSystem.PersIntList affectionStatementPers
        = new BigOS.SaveSystem.PersIntList("AffectionStatementPers");
    public BigOS.SaveSystem.PersIntList affectionStatementPersNewAndNotwrothy
        = new BigOS.SaveSystem.PersIntList("AffectionStatementPersNewAndNotwrothy");

    [HeaderAttribute("CardPreview")]
    public CardUI cardPreviewCard;
    public Animation cardPreviewAnimation;

    /// <summary>
    /// Clears the children that the content parent holds in the scene, then creates one card per
    /// definition.
    /// </summary>
    private void Start()
    {
        foreach (Transform child in cardContentParent.transform)
        {
            Destroy(child.gameObject);
        }
        CreateUI();
    }

    public void CreateUI()
    {
        cardDefinitions = DTSGraph.GatherFromAllGraphs<CollectibleCardDefinition>(_dialogueCore);
        int i = 0;

        allAffectionNodes = DTSGraph.GatherFromAllGraphs<AffectionNode>( 
            _dialogueCore);
        _LevelManager.GetListOfUnlockedAndAvailableLevels();

        foreach (CollectibleCardDefinition def in cardDefinitions)
        {
            GameObject go = Instantiate(cardPrefab, cardContentParent.transform);
            go.SetActive(true); go.name = i.ToString() + " " + def.name;
            i++;
            CardUI cardUI = go.GetComponent<CardUI>();
            cardUI.def = def;
            cardUI.graphOfDef = def.graph as DTSGraph;
            // The level is looked up by the name of the graph that holds the card definition. Its
            // cover art and its girl definition's colour fill in the card's level badge.
            cardUI.levelDefinition = _gatheredLevels.GetLevelDef(def.graph.name);
            cardUI.levelIconImage.sprite = cardUI.levelDefinition.coverArt;
            cardUI.levelIconColorBackground.color = cardUI.levelDefinition.girlDefinition.color;
            cardUIs.Add(cardUI);
        }

        AfterLanguageUpdate();
        UpdateShowCoverCards();
        // The prefab is hidden only after cloning, and each clone was activated when it was
        // created, so the copies stay visible.
        cardPrefab.SetActive(false);
    }

    public void SetEnabledMenu(bool active)
    {
        // Refreshing before the animator shows the menu picks up a language change or statements
        // persisted since the menu was last open.
        if (active)
        {
            AfterLanguageUpdate();
            UpdateShowCoverCards();
        }
        mainAnimator.SetEnabled(active);
    }

    public Level.GatheredLevels _gatheredLevels;
    public DTSGraph statGraph;
    public LevelManager _LevelManager;

    public void CardPreviewAnimationMaybe(AffectionNode affectionThatCausesAnimation)
    {
        XNode.NodePort cardPort = affectionThatCausesAnimation.GetOutputPort("card");
        // Only the first connection of the "card" port is used. A missing port, no connection or a
        // node of another type shows nothing. This method only shows the card; it does not record
        // it as obtained.
        if (cardPort != null && cardPort.ConnectionCount > 0)
        {
            CollectibleCardDefinition card = cardPort.GetConnections()[0].node as CollectibleCardDefinition;
            if (card!= null)
            {
                Debug.Log("Playing the \"Obtained Card\" Animation with: "
                    + _vocabularyAccess.GetDialogueStringEnglish(card.GetID()));

                string cardName = _vocabularyAccess.GetDialogueString(card.GetID(), true);
                string cardContent = _vocabularyAccess.GetDialogueString(card.GetSecondID());
                string cardSubtitle = "";

                cardPreviewCard.InitializeCard(cardName, cardContent, cardSubtitle, card.primaryImage, card.secondaryImage,
                  _vocabularyAccess, statGraph);


                cardPreviewCard.gameObject.SetActive(true);

                // Stopping first makes the reveal restart from its beginning, even when an earlier
                // reveal is still playing.
                cardPreviewAnimation.Stop();
                cardPreviewAnimation.Play();
                cardRevealSound.Play();
            }
        }
    }

    public void AfterLanguageUpdate()
    {
        int j = 0;
        foreach (CardUI cardUI in cardUIs)
        {
            if (cardUI!= null)
            {

                // The missing-image log does not skip the card. j also counts null slots, so the
                // logged number is the position in the list.
                if (cardUI.primaryImage == null) { Debug.Log("no image in card " + j.ToString()); }

                string cardName = _vocabularyAccess.GetDialogueString(cardUI.def.GetID(), true);
                string cardContent = _vocabularyAccess.GetDialogueString(cardUI.def.GetSecondID());
                string cardSubtitle = "";

                cardUI.InitializeCard(cardName, cardContent, cardSubtitle, cardUI.def.primaryImage, cardUI.def.secondaryImage, 
                    _vocabularyAccess, statGraph);
            }
            j++;
        }
    }

    public void UpdateShowCoverCards()
    {
        // Every card is covered first, so only cards reached from identifiers still in the
        // persisted list end up uncovered.
        foreach (CardUI card in cardUIs)
        {
            if (card != null)
            {
                card.SetCover(true);
            }
        }

        count = 0;

        foreach (var affection in allAffectionNodes)
        {
            foreach (var statementId in affectionStatementPers.value)
            {
                // A card reached twice, by an identifier stored twice or two affections, counts once.
                if (affection.GetIdentifier() == statementId)
                {
                    XNode.NodePort cardPort = affection.GetOutputPort("card");
                    if (cardPort != null && cardPort.ConnectionCount > 0)
                    {
                        var def = cardPort.GetConnections()[0].node as CollectibleCardDefinition;
                        if (def != null)
                        {
                            CardUI card = cardUIs.FirstOrDefault(p => p.def == def);
                            if (card != null && card.coverObject.activeSelf) { card.SetCover(false);
                                count ++;
                            }

                        }
                    }
                }
            }
        }

        // With 10 card slots of which 3 are uncovered, the label reads "3/10".
        countOfCards.text = count.ToString() + "/" + cardUIs.Count.ToString();
    }

    public AudioSource cardRevealSound;

    void Update()
    {
        // Both keys must register a press in the same frame. The persisted list is then replaced
        // by every affection identifier, which uncovers each card that some affection links to.
        if (Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKeyDown(KeyCode.Alpha5)){
            Debug.Log("ALL CARDS UNLOCKED");
     affectionStatementPers.value.Clear();
            foreach (var item in allAffectionNodes)
            {
                affectionStatementPers.value.Add(item.GetIdentifier());
            }
            UpdateShowCoverCards();
        }
    }
}
