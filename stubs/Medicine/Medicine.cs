// Stands in for Medicine's singleton attributes and runtime registry (without its code weaver).
using System;

namespace Medicine
{
    public static class Register
    {
        [AttributeUsage(AttributeTargets.Class)]
        public sealed class Single : Attribute
        {
        }
    }

    public static class Inject
    {
        [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
        public sealed class Single : Attribute
        {
        }
    }

    public static class RuntimeHelpers
    {
        public static class Singleton<T> where T : class
        {
            private static T instance;

            // A registered UnityEngine.Object that has been destroyed counts as none.
            public static T GetInstance()
            {
                UnityEngine.Object unityObject = instance as UnityEngine.Object;
                if (unityObject is object && unityObject == null) return null;
                return instance;
            }

            public static void RegisterInstance(T obj)
            {
                instance = obj;
            }

            public static void UnregisterInstance(T obj)
            {
                if (ReferenceEquals(instance, obj)) instance = null;
            }
        }
    }
}
