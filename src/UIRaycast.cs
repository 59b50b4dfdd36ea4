/*
 * Each frame, raycasts the UI under the mouse through the current EventSystem and records the
 * layer of every hit object, in the order RaycastAll returns them. Readers must accept null, which
 * stands for no hits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIRaycast : MonoBehaviour
{
    public List<int> currentRaycastLayer;

    void Start()
    {

    }

    void Update()
    {
        UpdateCurrentRaycastLayer();
    }

    public void UpdateCurrentRaycastLayer()
    {
        var results = GetEventSystemRaycastResults();

        if (results == null || results.Count == 0)
        {
            // No hits gives null rather than an empty list.
            this.currentRaycastLayer = null;
            return;
        }

        this.currentRaycastLayer = new List<int>();

        for(int i=0; i<results.Count; i++)
        {
            this.currentRaycastLayer.Add(results[i].gameObject.layer);
        }
    }


    private static List<RaycastResult> GetEventSystemRaycastResults()
    {
        // Needs an active EventSystem; a new result list is built on every call.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);
        return raycastResults;
    }

}
