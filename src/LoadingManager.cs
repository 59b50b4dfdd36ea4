/*
 * Shows a loading animation while any of three work flags is raised. Each frame the flags are
 * combined, and the animator is changed only when the combined value differs from the previous
 * frame's value.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public bool shouldItBeDisplayed;
    public bool shouldItBeDisplayedDelta;
    [Header("------")]
    public bool loadingAssettBundles;
    public bool instantiatingPieces;
    public bool instantiatingPartileSockets;

    [Header("------")]
    public BigOS.UIAnimator loadingAnimator;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(loadingAssettBundles || instantiatingPieces || instantiatingPartileSockets)
        {
            shouldItBeDisplayed = true;
        }
        else
        {
            shouldItBeDisplayed = false;
        }

        if(shouldItBeDisplayed && !shouldItBeDisplayedDelta)
        {
            // The object is activated before it is enabled, because hiding leaves it active.
            loadingAnimator.gameObject.SetActive(true);
            loadingAnimator.SetEnabled(true);
        }

        if (!shouldItBeDisplayed && shouldItBeDisplayedDelta)
        {
            loadingAnimator.SetEnabled(false);
        }

        // Storing this frame's value makes the two checks above fire only on a change.
        shouldItBeDisplayedDelta = shouldItBeDisplayed;
    }

}
