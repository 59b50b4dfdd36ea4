using System.Runtime.CompilerServices;
using UnityEngine;

public class AnimationEventHelper : MonoBehaviour {
    public CameraShaker cameraShaker;
    public AudioSource swooshSound;
    public AudioSource hitSound;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void SwooshSoundEffect() {
        Debug.Log("SwooshSoundEffect");
        swooshSound.Play();
    }

    public void HitEffect() {
        Debug.Log("Hit Effect");
        hitSound.Play();
        // Shake arguments are passed to CameraShaker as they stand.
        cameraShaker.StartShake(7f, 3.1f);
    }
}
