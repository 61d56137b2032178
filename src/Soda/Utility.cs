using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Soda
{
    /// <summary>
    /// Small shared helpers: spawning prefabs under a parent, setting a hierarchy's layer, asking
    /// the UI what lies under the pointer, and shuffled enum orders.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Instantiates prefab under parent, keeping the prefab's local position, rotation and
        /// scale, and returns the copy active.
        /// </summary>
        public static GameObject InstantiateGO(GameObject prefab, Transform parent)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab, parent, false);
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Instantiates prefab under parent with the default local transform (zero position, no
        /// rotation, unit scale) and returns the copy active.
        /// </summary>
        public static GameObject InstantiateDefaultGO(GameObject prefab, GameObject parent)
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab, parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// Sets layer on go and on every object below it.
        /// </summary>
        public static void ChangeLayer(GameObject go, int layer)
        {
            go.layer = layer;
            Transform transform = go.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                ChangeLayer(transform.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// True when a UI element named in names lies under the mouse position, as the current
        /// EventSystem's raycast finds it.
        /// </summary>
        public static bool IsPointerOverUIObject(List<string> names)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            for (int i = 0; i < results.Count; i++)
            {
                if (names.Contains(results[i].gameObject.name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A list of count values of T: every value of T once in a shuffled order, that order
        /// repeated until count is reached (cut short when count is smaller).
        /// </summary>
        public static List<T> MultiRangeEnum<T>(int count) where T : struct, System.Enum
        {
            T[] values = (T[])System.Enum.GetValues(typeof(T));
            for (int i = values.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = values[i];
                values[i] = values[j];
                values[j] = swap;
            }
            List<T> list = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add(values[i % values.Length]);
            }
            return list;
        }
    }
}
