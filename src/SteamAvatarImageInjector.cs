using UnityEngine;

/// <summary>
/// Both Unity messages are empty, so this component adds no runtime behaviour.
/// </summary>
public class SteamAvatarImageInjector : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
