using UnityEngine;

public class MouseScrollTo2DCamera : MonoBehaviour
{
    [SerializeField]
    ScrollWheelController scrollWheenController;

    [SerializeField]
    Vector2 range;

    [SerializeField]
    float tweenSpeed = 3;

    [SerializeField, Header("Runtime")]
    float hardSize = 0;

    Camera camera2d;

    // Start is called before the first frame update
    void Start()
    {
        camera2d = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Zoom fraction 0 gives range.x and 1 gives range.y.
        hardSize = Mathf.Lerp(range.x, range.y, scrollWheenController.GetZoomDistanceFraction());
        // Eases toward the target each frame instead of jumping to it.
        camera2d.orthographicSize = BigOS.BIGosUtils.SimpleTween(hardSize, camera2d.orthographicSize, tweenSpeed);
    }
}
