using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Places the filled bottles (the children of the bottle node) for the cap and label stage
    /// and for packing, and carries them along the conveyor to the work spot.
    /// </summary>
    public class MoveBottle : MonoBehaviour
    {
        /// <summary>
        /// Seconds the conveyor takes to bring the next bottle to the work spot.
        /// </summary>
        private const float MOVE_TIME = 1.2f;

        /// <summary>
        /// Where the row of bottles starts for the cap and label stage (the first bottle's spot).
        /// </summary>
        public Transform HatDefaultPosition;

        /// <summary>
        /// Offset, in the bottle node's space, from one bottle of the row to the one behind it.
        /// </summary>
        public Vector3 BottleSpacing = new Vector3(0.1f, 0f, 0f);

        /// <summary>
        /// World rotation (Euler angles) that turns a bottle's label side to the camera.
        /// </summary>
        public Vector3 BottleDirection;

        /// <summary>
        /// The work spot where the cap and label go on.
        /// </summary>
        public Transform MiddlePosition;

        /// <summary>
        /// Puts the bottle node at the start of the cap and label line.
        /// </summary>
        public void MoveToHatDefaultPosition(GameObject node)
        {
            node.transform.position = HatDefaultPosition.position;
        }

        /// <summary>
        /// Lines the bottles up in child order, the first at the node and each next one
        /// BottleSpacing further back.
        /// </summary>
        public void SetBottleToStickPosition(GameObject node)
        {
            for (int i = 0; i < node.transform.childCount; i++)
            {
                node.transform.GetChild(i).localPosition = BottleSpacing * i;
            }
        }

        /// <summary>
        /// Turns every bottle to BottleDirection.
        /// </summary>
        public void RotateToTargetDirection(GameObject node)
        {
            for (int i = 0; i < node.transform.childCount; i++)
            {
                node.transform.GetChild(i).eulerAngles = BottleDirection;
            }
        }

        /// <summary>
        /// Puts bottle i on crate-stage slot i (SodaPackBoxStage.BottlePosition), where the
        /// packing stage expects it.
        /// </summary>
        public void SetBottlePosition(GameObject node)
        {
            Transform[] slots = Singleton<SodaMainManager>.Instance.SodaPackBoxManager.BottlePosition;
            for (int i = 0; i < node.transform.childCount; i++)
            {
                node.transform.GetChild(i).position = slots[i].position;
            }
        }

        /// <summary>
        /// Moves the whole row (the bottle's parent) so that this bottle stops at the work spot,
        /// then starts callBack.
        /// </summary>
        public void MoveToMiddlePositon(GameObject bottle, IEnumerator callBack)
        {
            Transform row = bottle.transform.parent;
            Vector3 offset = MiddlePosition.position - bottle.transform.position;
            row.DOMove(row.position + offset, MOVE_TIME).SetEase(Ease.Linear).OnComplete(() =>
            {
                StartCoroutine(callBack);
            });
        }
    }
}
