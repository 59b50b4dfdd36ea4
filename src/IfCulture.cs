/*
 * Dialogue branch node whose condition holds only when GameManager reports the Chinese culture;
 * GetNextDialogueNode goes through GetIfCultureNode, which passes that result to
 * GetNextDialogueNodeDeterministic to pick the exit.
 */
using BigOS.Localization.DialogueSystem;
using Medicine;
using UnityEngine;
using XNode;

[Node.NodeTint(50, 11, 92)]
public class IfCulture : If
    {
        [Inject.Single] GameManager _gameManager => RuntimeHelpers.Singleton<GameManager>.GetInstance();
        public override bool IsConditionMet()
        {
            if (_gameManager.GetGameCulture() == GameManager.GameCulture.Chinese)
            {
                return true;
            }

            return false;
        }
        
        public override DialogueNode GetNextDialogueNode()
        {
            return GetIfCultureNode();
        }
        
        
        public DialogueNode GetIfCultureNode()
        {
            return GetNextDialogueNodeDeterministic(IsConditionMet());
        }
    }
