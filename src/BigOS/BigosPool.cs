// BigOS object pool: hands out active copies of one prefab and takes them all back at once.
using System.Collections.Generic;
using UnityEngine;

namespace BigOS
{
    public class BigosPool : MonoBehaviour
    {
        [SerializeField] GameObject prefab;

        readonly List<GameObject> _free = new List<GameObject>();
        readonly List<GameObject> _held = new List<GameObject>();

        public GameObject GetObject()
        {
            GameObject obj;
            if (_free.Count > 0)
            {
                obj = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                obj = Instantiate(prefab, transform);
            }
            obj.SetActive(true);
            _held.Add(obj);
            return obj;
        }

        /// <summary>Deactivates every handed-out object and moves it back under the pool.</summary>
        public void ReleaseAllHeldObjects()
        {
            foreach (GameObject obj in _held)
            {
                if (!obj)
                    continue;
                obj.SetActive(false);
                obj.transform.SetParent(transform);
                _free.Add(obj);
            }
            _held.Clear();
        }

        public int HowManyUsedObjects()
        {
            return _held.Count;
        }
    }
}
