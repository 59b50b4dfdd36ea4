// BigOS's top object: the injected entry point to the framework's cores.
using BigOS.SaveSystem;
using Medicine;
using UnityEngine;

namespace BigOS
{
    [Register.Single]
    [DefaultExecutionOrder(-1)]
    public class BigOSChef : MonoBehaviour
    {
        public SaveSystemCore saveSystemCore;

        void OnEnable()
        {
            RuntimeHelpers.Singleton<BigOSChef>.RegisterInstance(this);
        }

        void OnDisable()
        {
            RuntimeHelpers.Singleton<BigOSChef>.UnregisterInstance(this);
        }
    }
}
