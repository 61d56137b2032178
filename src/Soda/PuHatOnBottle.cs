using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Referenced by StickMarkStageManager.PutHatBottles and never called; the cap work is done by
    /// StageOfHatManage and its Mediator.
    /// </summary>
    public class PuHatOnBottle : MonoBehaviour
    {
    }
}
