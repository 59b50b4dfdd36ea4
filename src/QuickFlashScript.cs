/*
 * Play slides the RectTransform's anchored x from extent.x to extent.y over duration seconds,
 * keeping y unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuickFlashScript : MonoBehaviour
{

    public Vector2 extent;
    public float duration;

    RectTransform _rectTransform;

    // Start is called before the first frame update
    void Start()
    {
        // Play must not be called before Start runs, or this is still null.
        _rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Play()
    {
        StartCoroutine(PlayAnim());
    }

    IEnumerator PlayAnim()
    {
        float time = 0;
        while(time< duration)
        {
            time += Time.deltaTime;
            float norm = time / duration;
            // On the last frame norm can pass 1, but Mathf.Lerp clamps it, so x ends exactly at
            // extent.y.
            _rectTransform.anchoredPosition = new Vector2(Mathf.Lerp(extent.x, extent.y, norm), _rectTransform.anchoredPosition.y);
            yield return null;

        }
    }
}
