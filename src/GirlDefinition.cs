/*
 * Asset describing one character: head sprite, index, age defaulting to 20, color, main dialogue
 * graph, localized name and an interlocutor data index.
 */
using BigOS;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using UnityEngine;

[CreateAssetMenu(fileName = "GirlDefinition", menuName = "Config/GirlDefinition", order = 1)]
public class GirlDefinition : ScriptableObject
{
    public Sprite chibisHead;
    public int index;
    public int age=20;
    public Color color;
    public DTSGraph girlMainGraph;

    public LocEnum_Interlocutor_Name nameOfGirl;
    public int interlocutorDataIndex;


}
