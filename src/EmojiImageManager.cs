using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//time complexity means nothing here since most of the time is spent doing vector calculations and quad checsk in screen space
//heavily inspired by https://www.youtube.com/watch?v=Ki8aqTtGM6E for the rough idea
//and https://answers.unity.com/questions/1235025/project-vertex-position-to-screen-space.html for methopds for position conversions
public class EmojiImageManager : MonoBehaviour
{
    private static EmojiImageManager instance;

    // internal reference
    [SerializeField, Header("Setup")]
    GameObject hyperImagePrefab;
    [SerializeField]
    EmojiImageDefinitions emojiImageDefinitions;

    [SerializeField, Header("Debug")]
    Text logContainer;
    EmojiImage[] emojiImages;

    /// <summary>
    /// The last EmojiImageManager to wake becomes the static instance. The EmojiImage list is
    /// captured once, at this point.
    /// </summary>
    void Awake()
    {
        instance = this;
        emojiImages = GameObject.FindObjectsOfType<EmojiImage>();

    }

    // Update is called once per frame
    void Update()
    {
    }
    public void GenerateClick()
    {
        foreach (var emojiImage in emojiImages)
        {
            emojiImage.Click();
        }
    }

    #region Properties
    /// <summary>
    /// These throw when no manager has woken yet.
    /// </summary>
    public static GameObject HyperImagePrefab => instance.hyperImagePrefab;
    public static EmojiImageDefinitions Definitions => instance.emojiImageDefinitions;
    #endregion

    /// <summary>
    /// Appends on a new line every time, so the log text only ever grows.
    /// </summary>
    public static void AddLog(string newlog)
    {
        instance.logContainer.text += "\n" + newlog;
    }
}
