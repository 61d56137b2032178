/*
 * Each physics step casts a ray from the first touch or the mouse onto the dynamic water plane
 * and, while the pointer is held, splashes the water along the segment from the previous hit to
 * the current one. The last hit point, or zero when nothing was hit, is kept in _prevPoint and
 * also positions the water effect.
 */
using UnityEngine;

namespace Soda {
    //道具碰撞检测
    public class SodaFactoryPotInput : MonoBehaviour {
        //动态水控制
        public DynamicWater Water;
        //相机
        public Camera InputCamera;
        //水花特效
        public SodaFactoryEffectItem WaterEffect;
        //溅起的水花力度
        public float SplashForce = 10f;
        //溅起的水花大小
        public float SplashRadius = 0.25f;

        /// <summary>
        /// Vector3.zero means no previous hit, so a genuine hit at the world origin is treated as
        /// none.
        /// </summary>
        private Vector3 _prevPoint = Vector3.zero;
        private RaycastHit _hitInfo;

        private void Start() {
        }

        void FixedUpdate() {
            if (Water == null) {
                return;
            }

            Ray ray;

            if (Application.isMobilePlatform) {
                ray = Input.touchCount == 0 ? InputCamera.ScreenPointToRay(Vector2.zero) : InputCamera.ScreenPointToRay(Input.touches[0].position);
            }
            else {
                ray = InputCamera.ScreenPointToRay(Input.mousePosition);
            }

            // Only the water plane collider layer is tested; on a miss the hit's transform is
            // null, which the checks below rely on.
            Physics.Raycast(ray, out _hitInfo, Mathf.Infinity, 1 << ProjectLayers.DynamicWaterPlaneCollider);

            //碰撞检测
            if (UnityEngine.GUIUtility.hotControl == 0) {
                if (Input.GetMouseButton(0) || Input.touchCount > 0) {
                    //创建Ripper

                    if (_hitInfo.transform != null && Water != null && _prevPoint != Vector3.zero) {
                        // The force is negative and scaled by the step time. Inside FixedUpdate,
                        // Time.deltaTime is the fixed step, so a force of 10 at a 0.02 s step
                        // gives -0.2.
                        Water.CreateSplash(_prevPoint, _hitInfo.point, SplashRadius, -SplashForce * Time.deltaTime);
                    }
                }
            }

            _prevPoint = _hitInfo.transform != null ? _hitInfo.point : Vector3.zero;
            //特效
            if (!WaterEffect.gameObject.activeSelf) {
                if (Input.touchCount > 0) {
                    WaterEffect.Play(0f);
                }
            }

            WaterEffect.transform.position = _prevPoint;
        }
    }
}
