/*
 * On Start, reads the Steam persona name when Steam is initialized and puts it in the static
 * steamName and the assigned Text; otherwise both keep their values, steamName starting as "Anon".
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamNameInjector : MonoBehaviour
{
    public static string steamName = "Anon";
    public bool jobDone;
    public Text text;

    public void TryToInit()
    {
        if(!jobDone)
        {
            if (SteamManager.Initialized)
            {
                string name = SteamFriends.GetPersonaName();
                Debug.Log(name);
                steamName = name;
                text.text = name;
            }
            else
            {
                Debug.Log("but steam not initialized");
            }
        }
    }

    void Start()
    {
        TryToInit();
    }
}
