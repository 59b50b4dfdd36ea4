/*
 * Tracks whether the pointer is over this object and mirrors that state into the animator's
 * "OnHover" bool. A click is received but has no effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EmojiImagePrefab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool hovered;
    [SerializeField]
    Animator animator;

    [SerializeField]
    EmojiImage emojiImage;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Finds any EmojiImage in the scene, not necessarily one related to this object.
        emojiImage = GameObject.FindObjectOfType<EmojiImage>();
    }

    #region Listeners

    public void OnPointerEnter(PointerEventData eventData)
    {
        hovered = true;
        animator.SetBool("OnHover", true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hovered = false;
        animator.SetBool("OnHover", false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    #endregion
}
