/*
 * Exposes the scene's MainConfig statically, searching the scene for a GameConfig when instance is
 * null.
 */
using BigOS;
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    private static GameConfig instance;
        [SerializeField] private MainConfig _config;

        public static MainConfig Config
        {
            get { return instance == null ? FindObjectOfType<GameConfig>()._config : instance._config; }
        }
}
