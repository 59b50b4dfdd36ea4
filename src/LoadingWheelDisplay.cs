/*
 * Draws a loading wheel. The main rect turns at speed degrees per second, and an inner arc's fill
 * and extra rotation follow a curve of level time.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingWheelDisplay : MonoBehaviour
{
    public float revolution1;
    public RectTransform revolution1Rect;
    public Image fillImage;
    public float speed = 40;
    public AnimationCurve basicCurve;
    public RectTransform revolutionmainRect;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        revolution1 = basicCurve.Evaluate(Time.timeSinceLevelLoad);

        var mainAngle = Time.timeSinceLevelLoad * speed % 360;
        revolutionmainRect.rotation = Quaternion.Euler(0, 0, mainAngle);
        // One step of wrapping into the 0 to 1 range; for example, 1.3 becomes 0.3 and -0.2
        // becomes 0.8. Values beyond 2 or below -1 stay outside that range.
        if (revolution1 > 1)
        {
            revolution1 -= 1;
        }
        if (revolution1 < 0)
        {
            revolution1 += 1;
        }
        fillImage.fillAmount = revolution1;
        revolution1Rect.rotation = Quaternion.Euler(0, 0, revolution1 * 360 + mainAngle);

    }
}
