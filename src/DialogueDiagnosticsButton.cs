/*
 * Unity UI row for one MonoMessage in a diagnostics list. Init binds the message and fills in
 * signature, index, face and background tint, and shows its error and voiced states. BugClicked
 * toggles the error flag on the message object itself, and SelectMessage passes the message to the
 * diagnostics manager singleton, so both rely on Init having run first.
 */
using System;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using Medicine;
using UnityEngine;
using UnityEngine.UI;

public class DialogueDiagnosticsButton : MonoBehaviour
{
    public MonoMessage _monoMessage;

    [Inject.Single]
    DialogueDiagnosticsManager _dialogueDiagnosticsManager => RuntimeHelpers.Singleton<DialogueDiagnosticsManager>.GetInstance();

    public Text signatureText;
    public Text indexText;

    public Sprite hotSprite;
    public Sprite coldSprite;

    public Image bugBackground;
    public Image voicedImage;

    public GameObject selectionMarker;
    
    public Image interlocutorFaceImage;
    public Image backColor;
    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(MonoMessage monoMessage,int number,Sprite face,Color backColor)
    {
        _monoMessage = monoMessage;
        signatureText.text = IDHelper.ToSignature(monoMessage.id);

        bugBackground.sprite = _monoMessage.hasAnError ? hotSprite : coldSprite;
        // A voiced string longer than two characters counts as voiced and shows the icon fully
        // opaque; a two-character value leaves it at 10% alpha.
        voicedImage.color = _monoMessage.voiced.Length > 2 ? new Color(1,1,1,1):new Color(1,1,1,0.1f);
        indexText.text = number.ToString();

        interlocutorFaceImage.sprite = face;
        
        // The field is qualified with this because the parameter of the same name shadows it.
        this.backColor.color = backColor;
    }

    public void BugClicked()
    {
        _monoMessage.hasAnError = !_monoMessage.hasAnError;
        bugBackground.sprite = _monoMessage.hasAnError ? hotSprite : coldSprite;
        Debug.Log("ERROR = "+_monoMessage.hasAnError);
    }
    

    public void SelectMessage()
    {
        _dialogueDiagnosticsManager.MarkThisMessageAsSelectedNow(_monoMessage);
    }

    
  
}
