/*
 * Animates one sugar cube spawned in the pot. On Start it is placed at a random local point no
 * farther than 0.1 from its parent's origin, given a small random spin, and plays a brief effect.
 * On every physics step it receives a constant force of 2 along -y.
 */
using UnityEngine;

namespace Soda
{
    public class SodaFactorySugerWaterIngredientSuger : MonoBehaviour
    {
        public Rigidbody SugerRigibody;
        public SodaFactoryEffectItem SugerEffect;

        private Vector3 _gravity = new Vector3(0f, -2f, 0f);

        // Use this for initialization
        private void Start()
        {
            transform.localPosition = Random.insideUnitSphere * 0.1f;
            SugerRigibody.AddTorque(Random.onUnitSphere * 0.1f);
            SugerEffect.Play();
            SugerEffect.Stop(0.5f, 1f);
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            SugerRigibody.AddForce(_gravity);
        }
    }
}
