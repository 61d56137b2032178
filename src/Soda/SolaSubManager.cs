/*
 * Holds the prefab arrays and strip controls for the soda selection UI, and fills a strip with
 * SolaBottleSelectItem cells when a stage picks a slider type. GeneratorSliderUiPrefabs records
 * the type and builds the matching control's two content nodes. It then initialises each child
 * cell with the prefab at the same index and with this manager's scroll forwarders. Those
 * forwarders route a cell's scroll gestures to the control chosen by TargetSliderType; every type
 * except the two tag types falls through to SliderControl, which the bottle, fruit and hat
 * branches reassign. A 面板引导 notice, sent after a bottle drop, hides the current SliderControl.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace Soda
{
    /// <summary>
    /// Scene singleton. SolaBottleSelectItem reaches it through
    /// Singleton&lt;SolaSubManager&gt;.Instance for the drag parent, the badge prefab and the block
    /// plane.
    /// </summary>
    public class SolaSubManager : Singleton<SolaSubManager>
    {

        #region field

        public GameObject BlockPlane;//防止防止药品后的遮罩
        /// <summary>
        /// Prefab arrays indexed by a cell's position in a strip. SolaBottles is also indexed by
        /// SodaBottleType value in AddBottleToTarget.
        /// </summary>
        public GameObject[] SolaBottles;
        public GameObject[] SodaHats;//机器人头上的盖子
        public GameObject[] SodaTag;//瓶子的贴纸
        public GameObject[] SodaUpperTag;
        public GameObject[] SodaFruitMix;
        /// <summary>
        /// Static, so it is shared by all instances; it starts at 10000 and is read by
        /// SolaBottleSelectItem.OnEndDrag.
        /// </summary>
        public static int monney = 10000;
        public GameObject parentNode;
        public GameObject Effect;
        public GameObject EventSystem;
        public bool IsDragStage;
        #region properties

        public GameObject CommonUIPrefabs;
        /// <summary>
        /// Cells reactivated by RefreshSolaUIItem.
        /// </summary>
        public SolaBottleSelectItem[] solaBottleItem;
        public GameObject Object;
        /// <summary>
        /// Current control for every type other than the two tag types. The bottle, fruit and hat
        /// branches overwrite it, and ShowPlane and HidePlane always use it.
        /// </summary>
        public ArrowLoopControl SliderControl;
        public ArrowUnLoopControl BottomTagControl;
        public ArrowLoopControl UpponTagControl;
        public ArrowLoopControl HatControl;
        public ArrowLoopControl FruitControl;
        public ArrowLoopControl BottleControl;
        public GameObject[] SliderPrefabs;
        public GameObject[] ContentParentNode;
        [Tooltip("向外拖拽的UI parent")]
        public GameObject DragParent;
        /// <summary>
        /// Selects which control the scroll forwarders and ShowOrHidePanel address;
        /// GeneratorSliderUiPrefabs and SetScrollType set it.
        /// </summary>
        SliderUIType TargetSliderType;
        /// <summary>
        /// First-time flags: the first build of each strip passes true to Generator, and later
        /// builds pass false.
        /// </summary>
        bool isFruitSliderScroll = false;//水果滚动
        bool isBottleSliderScroll = false;//瓶子滚动
        bool isHatSliderScroll = false;//盖子滚动
        bool isStickUpperSliderScroll = false;//瓶子上层商标
        #endregion

        #endregion


        protected override void Awake()
        {
            base.Awake();
            // Paired with the Unwatch in OnDestroy so the handler is removed along with this
            // object.
            GNotify.GAME.Watch("面板引导", HidePlane);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GNotify.GAME.Unwatch("面板引导", HidePlane);
        }
        #region method
        /// <summary>
        /// Both content nodes are filled from the same prefab array by child index. Each node's
        /// child count must therefore not exceed that array's length, and every child must carry
        /// SolaBottleSelectItem.
        /// </summary>
        public void GeneratorSliderUiPrefabs(SliderUIType type)
        {
            GameObject contentNode = null;
            GameObject secondContentNode = null;
            TargetSliderType = type;
            if (type == SliderUIType.贴标签)
            {
                // The bottom tag strip is always generated without the first-time flag and leaves
                // SliderControl unchanged.
                BottomTagControl.Generator();
                contentNode = BottomTagControl.GetContent();
                secondContentNode = BottomTagControl.GetContent1();
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().Init(SodaTag[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    // With a drag scale of 762 / Screen.height, a 1080 px tall screen gives about
                    // 0.706, so a 100 px pointer move shifts the dragged visual by about 70.6
                    // units.
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
                for (int i = 0; i < secondContentNode.transform.childCount; i++)
                {
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().Init(SodaTag[i],
                        ScrollControlBegin, ScrollControlDrag,
                        ScrollControlEnd);
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
            }
            else if (type == SliderUIType.上层商标)
            {
                // The upper tag strip uses its own control and also leaves SliderControl
                // unchanged.
                UpponTagControl.Generator(!isStickUpperSliderScroll);
                isStickUpperSliderScroll = true;
                contentNode = UpponTagControl.GetContent();
                secondContentNode = UpponTagControl.GetContent1();
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>()
                    .Init(SodaUpperTag[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
                for (int i = 0; i < secondContentNode.transform.childCount; i++)
                {
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().Init(SodaUpperTag[i],
                        ScrollControlBegin, ScrollControlDrag,
                        ScrollControlEnd);
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
            }
            else if (type == SliderUIType.瓶子)
            {
                // The bottle, fruit and hat strips share SliderControl by pointing it at their own
                // control before generating.
                SliderControl = BottleControl;
                SliderControl.Generator(!isBottleSliderScroll);
                isBottleSliderScroll = true;
                contentNode = SliderControl.GetContent();
                secondContentNode = SliderControl.GetContent1();
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().Init(SolaBottles[i],
                        ScrollControlBegin, ScrollControlDrag,
                        ScrollControlEnd);
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
                for (int i = 0; i < secondContentNode.transform.childCount; i++)
                {
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().Init(SolaBottles[i],
                        ScrollControlBegin, ScrollControlDrag,
                        ScrollControlEnd);
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }

            }
            else if (type == SliderUIType.水果混合汽水)
            {
                SliderControl = FruitControl;
                SliderControl.Generator(!isFruitSliderScroll);
                isFruitSliderScroll = true;
                contentNode = SliderControl.GetContent();
                secondContentNode = SliderControl.GetContent1();
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().
                        Init(SodaFruitMix[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
                for (int i = 0; i < secondContentNode.transform.childCount; i++)
                {
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().
                        Init(SodaFruitMix[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }

            }
            else if (type == SliderUIType.盖盖子)
            {
                SliderControl = HatControl;
                SliderControl.Generator(!isHatSliderScroll);
                isHatSliderScroll = true;
                contentNode = SliderControl.GetContent();
                secondContentNode = SliderControl.GetContent1();
                for (int i = 0; i < contentNode.transform.childCount; i++)
                {
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().
                         Init(SodaHats[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    contentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
                for (int i = 0; i < secondContentNode.transform.childCount; i++)
                {
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>()
                        .Init(SodaHats[i], ScrollControlBegin, ScrollControlDrag, ScrollControlEnd);
                    secondContentNode.transform.GetChild(i).GetComponent<SolaBottleSelectItem>().SetDragScale(762f / Screen.height);
                }
            }


        }

        /// <summary>
        /// Forwarder handed to each cell. The default case covers the bottle, fruit and hat types
        /// through SliderControl, which is the last of those three that was built.
        /// </summary>
        public void ScrollControlBegin(UnityEngine.EventSystems.PointerEventData Data)
        {
            switch (TargetSliderType)
            {
                case SliderUIType.贴标签:
                    BottomTagControl.DragUIPlane.OnBeginDrag(Data);
                    break;
                case SliderUIType.上层商标:
                    UpponTagControl.DragUIPlane.OnBeginDrag(Data);
                    break;
                default:
                    SliderControl.DragUIPlane.OnBeginDrag(Data);
                    break;
            }
        }

        public void ScrollControlDrag(UnityEngine.EventSystems.PointerEventData Data)
        {
            switch (TargetSliderType)
            {
                case SliderUIType.贴标签:
                    BottomTagControl.DragUIPlane.OnDrag(Data);
                    break;
                case SliderUIType.上层商标:
                    UpponTagControl.DragUIPlane.OnDrag(Data);
                    break;
                default:
                    SliderControl.DragUIPlane.OnDrag(Data);
                    break;
            }
        }

        public void ScrollControlEnd(UnityEngine.EventSystems.PointerEventData Data)
        {
            switch (TargetSliderType)
            {
                case SliderUIType.贴标签:
                    BottomTagControl.DragUIPlane.OnEndDrag(Data);
                    break;
                case SliderUIType.上层商标:
                    UpponTagControl.DragUIPlane.OnEndDrag(Data);
                    break;
                default:
                    SliderControl.DragUIPlane.OnEndDrag(Data);
                    break;
            }
        }


        /// <summary>
        /// Changes where scroll gestures and ShowOrHidePanel go, without rebuilding any strip.
        /// </summary>
        public void SetScrollType(SliderUIType TargetSliderType)
        {
            this.TargetSliderType = TargetSliderType;
        }

        public void RefreshSolaUIItem()
        {
            for (int i = 0; i < solaBottleItem.Length; i++)
            {
                solaBottleItem[i].OnValidateBottle();
            }
        }

        /// <summary>
        /// Unlike ShowPlane and HidePlane, this picks the control by TargetSliderType.
        /// </summary>
        public void ShowOrHidePanel(bool isShow)
        {
            switch (TargetSliderType)
            {
                case SliderUIType.贴标签:
                    BottomTagControl.ShowOrHideUiSlider(isShow);
                    break;
                case SliderUIType.上层商标:
                    UpponTagControl.ShowOrHideUiSlider(isShow);
                    break;
                default:
                    SliderControl.ShowOrHideUiSlider(isShow);
                    break;
            }
        }

        public void ShowPlane()
        {
            SliderControl.ShowOrHideUiSlider(true);
        }

        /// <summary>
        /// Watched on 面板引导. It always addresses SliderControl, whatever TargetSliderType is.
        /// </summary>
        public void HidePlane()
        {
            SliderControl.ShowOrHideUiSlider(false);
        }

        /// <summary>
        /// The enum value is the prefab index: a type with value 2 spawns SolaBottles[2] under
        /// parentNode and moves it to the given world position.
        /// </summary>
        public void AddBottleToTarget(SodaBottleType type, Vector3 position)
        {
            var item = Utility.InstantiateGO(SolaBottles[(int)type], parentNode.transform);
            item.transform.position = position;
        }



        #endregion
    }
}
