// BigOS helpers: per-frame easing, child clean-up, wrapping indexes and list shuffling.
using System.Collections.Generic;
using UnityEngine;

namespace BigOS
{
    public static class BIGosUtils
    {
        /// <summary>One frame of easing from current toward target; speed is the fraction per second.</summary>
        public static float SimpleTween(float target, float current, float speed)
        {
            return current + (target - current) * Mathf.Clamp01(speed * Time.deltaTime);
        }

        /// <summary>Destroys the active children; inactive ones (the templates callers hide) are kept.</summary>
        public static void DeleteAllChildren(GameObject parent)
        {
            Transform parentTransform = parent.transform;
            for (int i = parentTransform.childCount - 1; i >= 0; i--)
            {
                GameObject child = parentTransform.GetChild(i).gameObject;
                if (child.activeSelf)
                    Object.Destroy(child);
            }
        }

        public static void HideAllChildren(GameObject parent)
        {
            Transform parentTransform = parent.transform;
            for (int i = 0; i < parentTransform.childCount; i++)
                parentTransform.GetChild(i).gameObject.SetActive(false);
        }

        public static int GetNextWrapperIndex<T>(List<T> list, int index)
        {
            return index + 1 >= list.Count ? 0 : index + 1;
        }

        public static int GetPreviousWrapperIndex<T>(List<T> list, int index)
        {
            return index - 1 < 0 ? list.Count - 1 : index - 1;
        }
    }

    public static class ListExtensions
    {
        /// <summary>Shuffles the list in place (Fisher-Yates on UnityEngine.Random) and returns it.</summary>
        public static List<T> Randomize<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            return list;
        }
    }
}
