/*
 * Base for components that respond to two GNotify.GAME drag notifications through empty virtual
 * handlers. While IsBeginDetetct is set, it checks each frame whether the pointer is over a UI
 * object named in NameList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soda
{
    /// <summary>
    /// Base3DUIMediator
    /// </summary>
    public class Base3DUIMediator : MonoBehaviour
    {
        public GameObject Object;
        protected SolaUIBottleSelected SelectedItem;
        protected bool IsBeginDetetct;
        protected List<string> NameList;  //需检测的名字列表
        protected virtual void Start()
        {
            // An override of Start must call this base, or NameList and SelectedItem stay null
            // when Update uses them.
            NameList = new List<string>();
            SelectedItem = GetComponent<SolaUIBottleSelected>();
            GNotify.GAME.Watch("拖动3D", SetState, false);
            GNotify.GAME.Watch("拖到3D物体", SetHideState, false);
        }

        protected virtual void SetHideState(Notifier.Args value)
        {

        }

        protected virtual void OnDestroy()
        {
            // Unwatches the same two keys and handlers registered in Start.
            GNotify.GAME.Unwatch("拖动3D", SetState);
            GNotify.GAME.Unwatch("拖到3D物体", SetHideState);
        }

        public virtual void SetState(Notifier.Args value)
        {
        }
        protected virtual void Update()
        {
            if (IsBeginDetetct)
            {
                if (!Utility.IsPointerOverUIObject(NameList))
                {
                    // The icon is hidden when the pointer is off the listed UI; the 3D camera and
                    // Object are switched on every frame either way.
                    SelectedItem.ShowIcon(false);
                }
                Singleton<SodaMainManager>.Instance.Main3DCamera.gameObject.SetActive(true);
                Object.SetActive(true);
            }
        }
    }
}
