/*
 * Calls InitializeSave on the save system core of the BigOSChef singleton once, at Start.
 */
using System;
using Medicine;
using BigOS;
using BigOS.SaveSystem;
using UnityEngine;


public class TestSaveSystem : MonoBehaviour
{
    [Inject.Single] private BigOSChef bigOSChef => RuntimeHelpers.Singleton<BigOSChef>.GetInstance();
    void Start()
    {
        bigOSChef.saveSystemCore.InitializeSave(); 
    }

    void Update() {
    }
}
