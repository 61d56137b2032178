using System.Collections;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// The cap stage. A cap dropped from the panel onto the "PutHat" drop zone is handed to
    /// MediatorAgent (the Mediator on this object), which places it above the bottle at the work
    /// spot and lets the child screw it on; when it is on, CallBack is started.
    /// The scene adds this component as SodaPutHatStageManager, the name SodaMainManager and
    /// GameMixStage use for the same object.
    /// </summary>
    public class StageOfHatManage : Singleton<StageOfHatManage>
    {
        /// <summary>
        /// The Mediator on this object that screws the cap on; taken in Start.
        /// </summary>
        public Mediator MediatorAgent;

        /// <summary>
        /// Where a new cap is put: just above the bottle at the work spot.
        /// </summary>
        public GameObject MoveEndPosition;

        /// <summary>
        /// The "PutHat" drop zone; closed while a cap is being screwed on.
        /// </summary>
        public GameObject ColliderTarget;

        /// <summary>
        /// Hint effect shown to a child who has never screwed a cap on.
        /// </summary>
        public GameObject GuideEffect;

        /// <summary>
        /// Started (once) when a cap is on; null means nothing follows.
        /// </summary>
        public IEnumerator CallBack;

        private HatGuide _guide;

        /// <summary>
        /// Joins the Mediator and the hint here rather than in Awake, so the scene's fields and
        /// components are all in place. Protected so the engine finds it on the subclass too.
        /// </summary>
        protected void Start()
        {
            MediatorAgent = GetComponent<Mediator>();
            MediatorAgent.SetCallBack(OnHatOver);
            _guide = gameObject.AddComponent<HatGuide>();
            _guide.OnInitialized(GuideEffect);
        }

        /// <summary>
        /// Shows the hint if the cap guide has not been done yet.
        /// </summary>
        public void BeginGuide()
        {
            _guide.BeginGuide();
        }

        /// <summary>
        /// The bottle being worked on: the bottle manager's current bottle.
        /// </summary>
        public GameObject GetTargetBottle()
        {
            return Singleton<SodaMainManager>.Instance.SodaManage.GetBottle(false).gameObject;
        }

        /// <summary>
        /// Records the cap on the current bottle's data.
        /// </summary>
        public void SetProductHatType(SodaCapObject cap)
        {
            GetTargetBottle().GetComponent<SodaProductObject>().SodaData.BottleCap = cap.CapType;
        }

        /// <summary>
        /// Closes (true) or opens (false) the cap drop zone.
        /// </summary>
        public void CloseCollider(bool IsClose)
        {
            ColliderTarget.SetActive(!IsClose);
        }

        /// <summary>
        /// Marks the cap guide as done, so the hint is not shown again.
        /// </summary>
        public void SetKeyValueGuide()
        {
            _guide.SetKeyValue();
        }

        /// <summary>
        /// Shows or hides the hint effect.
        /// </summary>
        public void ShowEffect(bool state)
        {
            _guide.ShowEffect(state);
        }

        /// <summary>
        /// A cap has been chosen and handed on: the cap panel slides away.
        /// </summary>
        public void DragHatIntoRobot()
        {
            Singleton<SolaSubManager>.Instance.ShowOrHidePanel(false);
        }

        private void OnHatOver()
        {
            if (CallBack != null)
            {
                IEnumerator next = CallBack;
                CallBack = null;
                StartCoroutine(next);
            }
        }
    }
}
