/*
 * Keeps a shadow under the character by following ReferenceTransform in x and z while holding the
 * height the character had at Awake.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactoryWelcomQiqi : MonoBehaviour
    {

        public GameObject ShadowObject;

        public Transform ReferenceTransform;

        float _characterY;

        void Awake()
        {
            _characterY = transform.position.y;
        }

        void Update()
        {
            ShadowObject.transform.position = new Vector3(ReferenceTransform.position.x, _characterY, ReferenceTransform.position.z);
        }
    }
}
