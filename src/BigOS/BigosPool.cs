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
            GameObject pooled;
            if (_free.Count > 0)
            {
                pooled = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                pooled = Instantiate(prefab, transform);
            }
            pooled.SetActive(true);
            _held.Add(pooled);
            return pooled;
        }

        /// <summary>Deactivates every handed-out object and moves it back under the pool.</summary>
        public void ReleaseAllHeldObjects()
        {
            foreach (GameObject held in _held)
            {
                if (!held)
                    continue;
                held.SetActive(false);
                held.transform.SetParent(transform);
                _free.Add(held);
            }
            _held.Clear();
        }

        public int HowManyUsedObjects()
        {
            return _held.Count;
        }
    }
}
