using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "EmojiImage", menuName = "EmojiImage", order = 1)]
public class EmojiImageDefinitions : ScriptableObject
{
    /// <summary>
    /// Id set aside for unknown items.
    /// </summary>
    public static int UnknownItemId = 999;

    // hard defined
    public List<HyperImage> injectedHyperImages; //those are injected by localization or something...

    //generated at runtime
    public List<HyperImage> hyperImages;
    public List<HyperImage> allHyperImages;

    void Update()
    {

    }

    /// <summary>
    /// Puts the generated images with ids 0..n-1 first and the injected images after them. No
    /// source of generated sprites is given, so only the injected images are listed.
    /// </summary>
    void GenerateHyperImageList()
    {
        List<Sprite> generatedSprites = new List<Sprite>();
        hyperImages = new List<HyperImage>();
        for (int i = 0; i < generatedSprites.Count; i++)
        {
            HyperImage hyper = new HyperImage();
            hyper.sprite = generatedSprites[i];
            hyper.indicator = "{id=" + i + "}";
            hyperImages.Add(hyper);
        }
        allHyperImages = new List<HyperImage>();
        allHyperImages.AddRange(this.hyperImages);
        foreach(HyperImage image in injectedHyperImages)
        {
            allHyperImages.Add(image);
        }
    }



    #region Functionality


    public void Trigger()
    {
        GenerateHyperImageList();
    }

    #endregion
}

#region DATA CLASSES
[Serializable]
public class HyperImage
{
    public string name;
    /// <summary>
    /// Format "{id=N}". EmojiImage parses only the digits in it and searches with Regex, so the
    /// text must be a valid pattern.
    /// </summary>
    public string indicator;   //{id=12}
    public Sprite sprite;
}
#endregion
