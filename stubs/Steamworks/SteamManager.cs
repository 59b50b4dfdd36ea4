// Stands in for Steamworks.NET's SteamManager: Steam counts as initialized while an enabled one is in the scene.
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static readonly List<SteamManager> s_enabled = new List<SteamManager>();

    public static bool Initialized
    {
        get { return s_enabled.Exists(m => m != null && m.enabled && m.gameObject.activeInHierarchy); }
    }

    protected virtual void OnEnable()
    {
        if (!s_enabled.Contains(this)) s_enabled.Add(this);
    }

    protected virtual void OnDisable()
    {
        s_enabled.Remove(this);
    }

    protected virtual void OnDestroy()
    {
        s_enabled.Remove(this);
    }
}
