/*
 * Captures the screen at the end of the current frame into a new RGB texture scaled by
 * screenCaptureMult, then assigns it to material under textureNameInShader. TakeSnapshot only
 * starts the coroutine, so the texture is ready after that frame has rendered.
 */
using System.Collections;
using UnityEngine;

public class SnapshotToTexture : MonoBehaviour
{
    public Camera cam;
    public Material material;
    public string textureNameInShader = "_MainTex";

    [SerializeField]
    Texture2D cameraImage;
    public float screenCaptureMult = 0.5f;
    
    [ContextMenu("TakeSnapShot")]
    public void TakeSnapshot()
    {
        StartCoroutine(SnapshotRoutine());
    }

    IEnumerator SnapshotRoutine()
    {
        // ReadPixels reads the current render target, so waiting until the frame has finished
        // drawing makes it capture the completed image.
        yield return new WaitForEndOfFrame();
        int captureWidth = (int)(Screen.width * screenCaptureMult);
        int captureHeight = (int)(Screen.height * screenCaptureMult);

        if (cameraImage != null)
        {
            // Each snapshot allocates a new texture, so the previous one is destroyed first rather
            // than left in memory.
            Destroy(cameraImage);
        }

        cameraImage = new Texture2D(captureWidth, captureHeight, TextureFormat.RGB24, false);
        cameraImage.ReadPixels(new Rect(0, 0,(int)(captureWidth/screenCaptureMult), (int)(captureHeight / screenCaptureMult)), 0, 0);
        cameraImage.Apply();

        material.SetTexture(textureNameInShader, cameraImage);
    }
}
