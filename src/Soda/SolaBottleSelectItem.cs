/*
 * Lets the player either scroll a selection strip or drag one priced item out of it onto a 3D
 * target, depending on the direction of the first drag movement. Init spawns the item's visual
 * prefab under this object, wires in the strip's scroll callbacks and remembers the parent to
 * return to. Pointer down starts a 0.3 s long-press timer. Pointer up or a drag start cancels that
 * timer through DOKill on the transform id. A horizontal drag re-parents the item under a shared
 * drag parent and moves the visual with the pointer. On release, SelectBottle raycasts into the 3D
 * scene to place the object and charges coins once per stage and type.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Soda
{

    /// <summary>
    /// Each instance is one cell of a strip. Its SolaUIBottleSelected child supplies the type,
    /// price and purchase state that the handlers below read.
    /// </summary>
    public class SolaBottleSelectItem : MonoBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// OnBeginDrag only starts an item drag while this is false.
        /// </summary>
        public bool IsSelected { get; protected set; }
        /// <summary>
        /// Parent captured at the end of Init. OnEndDrag puts the cell back under it after the drag
        /// parent has held it.
        /// </summary>
        public Transform ParentNode;

        /// <summary>
        /// The five type properties read straight from the spawned bottle component, so they throw
        /// a NullReferenceException until Init has run.
        /// </summary>
        public SodaBottleType BottleType
        {
            get
            {
                return bottle.bottletype;
            }
        }

        public SodaBottleHatType HatType
        {
            get
            {
                return bottle.hatType;
            }
        }

        public SodaBottleBrandTag BrandType
        {
            get
            {
                return bottle.brangTag;
            }
        }

        public SodaFruitType FruitType
        {
            get
            {
                return bottle.fruitType;
            }
        }

        public SodaBottleUpponTag SodaUpperTagType
        {
            get
            {
                return bottle.upponTagType;
            }
        }

        public Transform BackGroudItem;
        /// <summary>
        /// Component on the instance spawned by Init; it holds the price, the purchase state and
        /// the drag and return behaviour.
        /// </summary>
        protected SolaUIBottleSelected bottle;
        /// <summary>
        /// RectTransform of the spawned visual. Item drags move and scale this child, not the cell
        /// itself.
        /// </summary>
        protected RectTransform characterTransform;
        /// <summary>
        /// Optional hooks from SetCallBack, each checked for null before use, unlike the Slider
        /// actions, which are invoked without a check.
        /// </summary>
        private Action<PointerEventData> dragCharacterStart;
        private Action<PointerEventData> dragCharacter;
        private Action<PointerEventData> dragCharacterEnd;

        protected Action<SolaBottleSelectItem> selectEndCallback;

        /// <summary>
        /// Scroll callbacks from Init, forwarded to the strip whenever the gesture is not an item
        /// drag.
        /// </summary>
        protected Action<PointerEventData> SliderControlBegin;
        protected Action<PointerEventData> SliderControlDrag;
        protected Action<PointerEventData> SliderControlEnd;
        /// <summary>
        /// True while the current gesture moves this item rather than scrolling the strip; OnDrag
        /// and OnEndDrag branch on it.
        /// </summary>
        protected bool isDragTarget = false;

        /// <summary>
        /// Converts pointer pixels to anchored units. SolaSubManager sets it to 762 /
        /// Screen.height, so on a 1524 px tall screen a 20 px move shifts the visual by 10.
        /// </summary>
        private float dragScale;
        protected bool isDrag = false;
        protected Transform selectIconFromPosition;
        /// <summary>
        /// The raycast image is searched after the visual is spawned and before the money badge
        /// exists, so the badge's images are never candidates.
        /// </summary>
        public void Init(GameObject item, Action<PointerEventData> SliderControlBegin,
            Action<PointerEventData> SliderControlDrag,
            Action<PointerEventData> SliderControlEnd, bool isGnerator = true)
        {
            BackGroudItem = transform;
            this.SliderControlBegin = SliderControlBegin;
            this.SliderControlDrag = SliderControlDrag;
            this.SliderControlEnd = SliderControlEnd;
            var spawnedItem = Utility.InstantiateGO(item, BackGroudItem);

            bottle = spawnedItem.GetComponent<SolaUIBottleSelected>();
            // Finds the first Image in this cell or its children that has raycastTarget on.
            // CanInteractive depends on one being found here.
            RayCastImage = Array.Find<Image>(GetComponentsInChildren<Image>(), (x) =>
            {
                return x.raycastTarget == true;
            });
            var moneyBadge = Utility.InstantiateGO(Singleton<SolaSubManager>.Instance.CommonUIPrefabs, transform);
            bottle.OnitialMoneyUI(moneyBadge.GetComponent<MoneyUI>());
            bottle.OnBgeinInitial();
            characterTransform = spawnedItem.GetComponent<RectTransform>();
            ParentNode = transform.parent;
        }

        /// <summary>
        /// Hooks for the character drag, set separately from Init. They may be left unset.
        /// </summary>
        public void SetCallBack(Action<PointerEventData> DragStartCallBack,
            Action<PointerEventData> DraggingCallBack,
            Action<PointerEventData> DragEndCallBack)
        {
            dragCharacterStart = DragStartCallBack;
            dragCharacter = DraggingCallBack;
            dragCharacterEnd = DragEndCallBack;
        }

        /// <summary>
        /// Re-shows the spawned visual. SolaSubManager.RefreshSolaUIItem calls it for each
        /// registered item.
        /// </summary>
        public void OnValidateBottle()
        {
            bottle.gameObject.SetActive(true);
        }

        public void SetDragScale(float scale)
        {
            dragScale = scale;
        }

        //开始拖拽  
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Cancels the long-press call from OnPointerDown, which was registered with this
            // transform as its id, along with any scale tween, then restores the cell's scale.
            transform.DOKill();
            transform.localScale = Vector3.one;
            // Disables multi-touch globally, then classifies the gesture. Vertical wins only when
            // |dy| exceeds 2.5 × |dx|: a first delta of (4, 12) gives 10 < 12 and scrolls the
            // strip, while (6, 12) gives 15 ≥ 12 and becomes an item drag.
            Input.multiTouchEnabled = false;
            //向上拉滑动条去更换瓶子药物
            if (Mathf.Abs(eventData.delta.x * 2.5f) < Mathf.Abs(eventData.delta.y))
            {
                // If the long press already fired and told the 3D side about this hat or fruit,
                // that notice is withdrawn with "0" and the cell takes raycasts again.
                if (IsStillClick)
                {
                    if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.压盖阶段)
                    {
                        GNotify.GAME.Send("拖动3D", "0");
                        CanInteractive(true);
                    }
                    if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
                    {

                        GNotify.GAME.Send("拖动3D", "0");
                        CanInteractive(true);
                    }
                }
                isDragTarget = false;
                SliderControlBegin.Invoke(eventData);
            }
            //or横向拖拽去防止瓶子
            else
            {
                // Locked and unaffordable: the lock shakes and the method returns, leaving
                // isDragTarget and isDrag untouched.
                if (PlayerStorageData.Coin < bottle.money
                        && !bottle.HasPurchase())
                {
                    bottle.ShakeLockIcon();
                    return;
                }
                // The event is stored so OnApplicationFocus or Reset can end this drag later.
                if (!IsSelected && bottle.IsCanDragRange())
                {
                    _lastEventData = eventData;
                    isDragTarget = true;
                    bottle.DragBottleBegin();
                    isDragTarget = bottle.transform;
                    // Moves the cell under the shared DragParent for the length of the drag;
                    // OnEndDrag moves it back to ParentNode.
                    transform.SetParent(null);
                    transform.SetParent(Singleton<SolaSubManager>.Instance.DragParent.transform);
                    // The hat and fruit stages send the dragged type and stop this cell from
                    // blocking raycasts. The 灌溉阶段 stage turns on a guide effect that OnEndDrag
                    // turns off.
                    if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.压盖阶段)
                    {
                        GNotify.GAME.Send("拖到3D物体", bottle.hatType.ToString());
                        CanInteractive(false);
                    }
                    if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.灌溉阶段)
                    {
                        Singleton<BeverageManager>.Instance.PutGuidePositionEffect(true);
                    }
                    if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
                    {
                        GNotify.GAME.Send("拖到3D物体", bottle.fruitType.ToString());
                        CanInteractive(false);
                    }
                }

                isDrag = true;
            }
        }
        //拖拽中   
        public void OnDrag(PointerEventData eventData)
        {


            // A scroll gesture goes to the strip and also to the optional dragCharacter hook.
            if (!isDragTarget)
            {
                SliderControlDrag.Invoke(eventData);
            }
            if (!isDragTarget && dragCharacter != null)
            {
                dragCharacter(eventData);
            }
            else if (isDragTarget)
            {
                // Each frame adds the scaled pointer delta to the visual's position and starts a
                // 0.02 s tween toward 1.1× scale.
                _lastEventData = eventData;
                characterTransform.anchoredPosition += eventData.delta * dragScale;
                characterTransform.DOScale(1.1f, 0.02f);
                // Sends the guide hint an empty payload on every item-drag frame.
                GNotify.GAME.Send("引导提示", string.Empty);
            }

        }
        //结束拖拽   
        public void OnEndDrag(PointerEventData eventData)
        {
            // These stage notices run on every drag end, whether it was a scroll or an item drag,
            // matching the ones in OnBeginDrag and OnPointerUp.
            if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.压盖阶段)
            {
                GNotify.GAME.Send("拖动3D", "0");
                CanInteractive(true);
            }
            if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.灌溉阶段)
            {
                Singleton<BeverageManager>.Instance.PutGuidePositionEffect(false);
            }
            if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
            {

                GNotify.GAME.Send("拖动3D", "0");
                CanInteractive(true);
            }
            if (!isDragTarget)
            {
                SliderControlEnd.Invoke(eventData);
            }
            // An item that is neither affordable nor bought never began an item drag, so there is
            // no drop to handle.
            if (SolaSubManager.monney < bottle.money && !bottle.HasPurchase())
            {
                return;
            }
            // On drop, the cell returns to its parent and the visual goes back to zero offset and
            // scale 1 before the 3D raycast decides where the item lands.
            if (isDragTarget)
            {
                _lastEventData = eventData;
                transform.SetParent(ParentNode);
                characterTransform.anchoredPosition = Vector2.zero;
                characterTransform.DOScale(1f, 0.02f);
                SelectBottle(eventData.position);
            }
            isDragTarget = false;
            isDrag = false;
        }

        /// <summary>
        /// OnPointerDown does not store the event, so a focus loss during a plain press replays
        /// OnPointerUp with whichever event was stored last.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (dragCharacterStart != null)
            {
                dragCharacterStart(eventData);
            }
            isDown = true;
            // This coin check only picks the sounds; OnBeginDrag repeats the check to stop the
            // drag.
            if (PlayerStorageData.Coin < bottle.money
                 && !bottle.HasPurchase())
            {
                SoundPlayManager.PlayGuideSound(SodaGuideSounds.哦啊你的金币不够哦);
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击ui锁头);
            }
            else
            {
                SoundPlayManager.PlayEffectSound(SodaEffectSounds.点击右侧水果);
            }
            // If the pointer stays down 0.3 s with no drag start or release, IsStillClick turns
            // on; both of those call transform.DOKill, which removes this call by its id. In the
            // hat or fruit stage with a draggable item, the 3D side is then told the type and this
            // cell's raycast image is switched off.
            DOVirtual.DelayedCall(0.3f, () =>
             {
                 IsStillClick = true;
                 if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.压盖阶段 && bottle.IsCanDragRange())
                 {
                     GNotify.GAME.Send("拖动3D", bottle.hatType.ToString());
                     CanInteractive(false);
                 }
                 if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.榨汁阶段 && bottle.IsCanDragRange())
                 {
                     GNotify.GAME.Send("拖动3D", bottle.fruitType.ToString());
                     CanInteractive(false);
                 }
             }).SetId(transform);
        }
        /// <summary>
        /// Undoes the long press: kills a pending timer and clears the flags. In the hat and fruit
        /// stages it also sends "0" and restores raycasts.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (dragCharacterEnd != null)
            {
                dragCharacterEnd(eventData);
            }
            transform.DOKill();
            IsStillClick = false;
            isDown = false;
            if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.压盖阶段)
            {
                GNotify.GAME.Send("拖动3D", "0");
                CanInteractive(true);
            }
            if (Singleton<SodaMainManager>.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
            {

                GNotify.GAME.Send("拖动3D", "0");
                CanInteractive(true);
            }
        }

        //选中瓶子
        public void SelectBottle(Vector2 screenPos)
        {
            // Casts a ray from the main camera through the drop point. It handles the first hit,
            // in the order Physics.RaycastAll returns them, whose collider name is one of five
            // targets. If none matches, the item goes back to the UI through ReturnToUI.
            Ray ray = Camera.main.ScreenPointToRay(screenPos);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            // Stays Vector3.zero; every generator call below receives it as the position.
            Vector3 TargetPosition = Vector3.zero;
            foreach (var hit in hits)
            {
                // Each branch logs, plays a sound, spawns the 3D object, hides a block plane, ends
                // the bottle's drag, charges the price at most once and then returns.
                if (hit.collider.name == "Bottle")
                {
                    DataCollection.SendCompleteBottleDetail((int)BottleType);

                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.释放瓶子);
                    Singleton<BeverageManager>.Instance.SodaManage.GerneratorBottle(BottleType, TargetPosition);
                    Singleton<BeverageManager>.Instance.BlockPlane.SetActive(false);
                    bottle.DragBottleEnd();
                    SodaCommonData.SodaBottleTypeList.Add(BottleType);
                    GNotify.GAME.Send("面板引导", string.Empty);
                    // Only a priced item whose key is not yet recorded costs coins; the key is the
                    // current stage's name followed by the type's name. The key is then recorded,
                    // so later drops of the same type in that stage are free.
                    if (bottle.money > 0 && !PlayerStorageData.HasPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + BottleType.ToString()))
                    {
                        DataCollection.SendLastLock(BottleType.ToString());
                        Singleton<SodaFactoryUIManager>.Instance.SubCoin(bottle.money);
                        PlayerStorageData.SetPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + BottleType.ToString());
                    }
                    // 刷新 is sent after every successful drop, charged or not.
                    GNotify.GAME.Send("刷新", string.Empty);
                    return;
                }
                if (hit.collider.name == "PutHat")
                {
                    DataCollection.SendBottleHat((int)HatType);


                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.按下瓶塞);
                    Singleton<SodaMainManager>.Instance.SodaManage.GeneratorBottleHat(HatType, TargetPosition);
                    Singleton<StageOfHatManage>.Instance.DragHatIntoRobot();
                    Singleton<BeverageManager>.Instance.BlockPlane.SetActive(false);
                    // The hat branch records the hat and also this cell's bottle type.
                    SodaCommonData.SodaBottleHatTypeList.Add(HatType);
                    SodaCommonData.SodaBottleTypeList.Add(BottleType);
                    bottle.DragBottleEnd();
                    if (bottle.money > 0 && !PlayerStorageData.HasPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + HatType.ToString()))
                    {
                        DataCollection.SendLastLock(HatType.ToString());
                        Singleton<SodaFactoryUIManager>.Instance.SubCoin(bottle.money);
                        PlayerStorageData.SetPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + HatType.ToString());
                    }
                    GNotify.GAME.Send("刷新", string.Empty);
                    return;
                }
                if (hit.collider.name == "StickTag")
                {

                    Singleton<SodaMainManager>.Instance.SodaManage.GeneratorBottleTag(BrandType, TargetPosition);
                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.粘贴贴纸);
                    Singleton<StickMarkStageManager>.Instance.PutTagOnBottle();
                    Singleton<BeverageManager>.Instance.BlockPlane.SetActive(false);
                    bottle.DragBottleEnd();
                    if (bottle.money > 0 && !PlayerStorageData.HasPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + BrandType.ToString()))
                    {
                        DataCollection.SendLastLock(BrandType.ToString());
                        Singleton<SodaFactoryUIManager>.Instance.SubCoin(bottle.money);
                        PlayerStorageData.SetPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + BrandType.ToString());
                    }
                    GNotify.GAME.Send("刷新", string.Empty);
                    return;
                }
                if (hit.collider.name == "StickUpperTag")
                {
                    DataCollection.SendTag((int)SodaUpperTagType);
                    Singleton<SodaMainManager>.Instance.SodaManage.GeneratorBottleUpperTag(SodaUpperTagType, TargetPosition);
                    Singleton<StageOfStickStage>.Instance.SetTextureOnBottle();
                    Singleton<BeverageManager>.Instance.BlockPlane.SetActive(false);
                    bottle.DragBottleEnd();
                    if (bottle.money > 0 && !PlayerStorageData.HasPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + SodaUpperTagType.ToString()))
                    {
                        Singleton<SodaFactoryUIManager>.Instance.SubCoin(bottle.money);
                        DataCollection.SendLastLock(SodaUpperTagType.ToString());
                        PlayerStorageData.SetPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + SodaUpperTagType.ToString());
                    }
                    GNotify.GAME.Send("刷新", string.Empty);
                    return;
                }
                if (hit.collider.name == "FruitMix")
                {
                    DataCollection.SendCompleteFruit(FruitType);


                    SoundPlayManager.PlayEffectSound(SodaEffectSounds.拖放水果);
                    Singleton<SodaMainManager>.Instance.SodaManage.GeneratorFruit(FruitType);
                    Singleton<SolaSubManager>.Instance.BlockPlane.SetActive(false);
                    Singleton<SodaSqueezeJuiceStage>.Instance.PutOnFruitInSodaBin();
                    bottle.DragBottleEnd();
                    if (bottle.money > 0 && !PlayerStorageData.HasPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + FruitType.ToString()))
                    {
                        DataCollection.SendLastLock(FruitType.ToString());
                        Singleton<SodaFactoryUIManager>.Instance.SubCoin(bottle.money);
                        PlayerStorageData.SetPuchaseItem(Singleton<SodaMainManager>.Instance.CurrentSodaStage.ToString() + FruitType.ToString());
                    }
                    GNotify.GAME.Send("刷新", string.Empty);
                    return;
                }
            }
            bottle.ReturnToUI();
        }

        /// <summary>
        /// When the app loses focus in the middle of a gesture, the pending press and item drag are
        /// closed with the last stored event.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                if (isDown)
                {
                    OnPointerUp(_lastEventData);
                }

                if (isDragTarget)
                {
                    OnEndDrag(_lastEventData);
                }
            }
        }

        /// <summary>
        /// Runs the same clean-up as focus loss whenever it is called.
        /// </summary>
        public void Reset()
        {
            if (isDown)
            {
                OnPointerUp(_lastEventData);
            }

            if (isDragTarget)
            {
                OnEndDrag(_lastEventData);
            }
        }
        private Image RayCastImage;
        /// <summary>
        /// Passing false makes UI raycasts skip this cell's image; passing true restores it.
        /// </summary>
        public void CanInteractive(bool canInteractive)
        {
            RayCastImage.raycastTarget = canInteractive;
        }
        /// <summary>
        /// Set by the 0.3 s timer and cleared on pointer up; OnBeginDrag reads it.
        /// </summary>
        private bool IsStillClick = false;
        /// <summary>
        /// True between pointer down and pointer up. It tells focus loss and Reset to replay
        /// OnPointerUp.
        /// </summary>
        private bool isDown = false;
        /// <summary>
        /// Last event from an item drag, replayed by OnApplicationFocus and Reset.
        /// </summary>
        private PointerEventData _lastEventData;
    }
}
