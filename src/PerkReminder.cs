/*
 * Holds a tooltip displayer and an icon image; no behaviour runs here.
 */
using UnityEngine;
using UnityEngine.UI;
using BigOS;

public class PerkReminder : MonoBehaviour
{
    public BigosTooltipDisplayer TooltipDisplayer;
    public Image icon;

    void Start()
    {

    }

    void Update()
    {

    }
}
