/*
 * Turns PathPoints into a DOTween path of their current world positions, in array order, reading
 * them afresh on each call so moved points take effect.
 */
using UnityEngine;

namespace Soda {
    public class SodaFactoryPotPath : MonoBehaviour {
        public Transform[] PathPoints;

        public Vector3[] GetPath() {
            Vector3[] path = new Vector3[PathPoints.Length];

            for (int i = 0; i < PathPoints.Length; i++) {
                path[i] = PathPoints[i].transform.position;
            }

            return path;
        }
    }
}
