using UnityEngine;


/// <summary>
/// Keeps the first instance alive across scene loads; because the static is shared by every user of
/// this script, any later copy is destroyed.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{

    private static DontDestroyOnLoad instance;

    void Awake()
    {
        // Guards against running in edit mode, so that editor callbacks do not touch the
        // singleton.
        if (Application.isPlaying == false)
            return;
        //for singleton objects
        //https://answers.unity.com/questions/146930/singleton-objects-method-keep-getting-an-error.html
        if (instance != null)
        {
            Debug.LogWarning ("Destroying duplicate"+ "DontDestroyOnLoad object - only one is allowed per scene!");
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }


    void OnDestroy()
    {
        if (Application.isPlaying == false)
            return;
        // Only the live instance clears the static, so destroying a duplicate leaves the kept one
        // registered.
        if (instance == this)
            instance = null;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
