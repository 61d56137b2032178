/*
 * Drives one draggable item button in a soda stage's selection list. It shows or hides the price
 * text, price plane and lock icon from the player's coins and purchases. It also restores the
 * button's anchored position after a drag, by snapping or tweening. It reads the current SodaStage
 * from SodaMainManager, sets SolaSubManager's drag flag and block plane, and sends "榨汁阶段引导"
 * notifications during stage 榨汁阶段. A "刷新" notification re-runs the lock check.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soda
{
    public class SolaUIBottleSelected : MonoBehaviour
    {
        public void Start()
        {
            // Any "刷新" notification re-evaluates the lock and price UI, e.g. after coins or
            // purchases change.
            GNotify.GAME.Watch("刷新", RefreshUI, false);
        }

        /// <summary>
        /// Reads MeshText, so MeshText must be assigned, in the inspector or by OnitialMoneyUI,
        /// before this runs.
        /// </summary>
        public void OnBgeinInitial()
        {
            this.MeshText.text = this.money.ToString();
            // This rest position is where DragBottleEnd snaps back to and ReturnToUI tweens back
            // to.
            this.OriginRectPosition = base.GetComponent<RectTransform>().anchoredPosition;
            this.BottleRectTransform = base.GetComponent<RectTransform>();
            this.ShowOrHideLockItem();
            this.SelectedIcon = this.GetComponent<Image>();
        }

        public void OnitialMoneyUI(MoneyUI MoneyUiItem)
        {
            this.MeshText = MoneyUiItem.MoneyText;
            this.IockIcon = MoneyUiItem.LockUI;
            this.MoneyUIPlane = MoneyUiItem.MoneyUIPlane;
        }

        public void RefreshUI()
        {
            this.ShowOrHideLockItem();
        }

        public bool IsCanDragRange()
        {
            // Compares world-space y and is true only strictly between -250 and 228.
            return base.gameObject.transform.position.y > -250f && base.gameObject.transform.position.y < 228f;
        }

        public void ShakeLockIcon()
        {
            IockIcon.transform.DOShakePosition(0.3f, new Vector3(1f, 1f, 0f) * 2f, 10, 90f, false);
        }

        public void DragBottleBegin()
        {
            if (SodaMainManager.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
            {
                GuideSound.Instance.PlayGuideSound(fruitType.ToString());
                GNotify.GAME.Send("榨汁阶段引导", "榨汁");
            }
            this.MeshText.gameObject.SetActive(false);
            this.MoneyUIPlane.SetActive(false);
            this.IockIcon.SetActive(false);
            // ReturnToUI's tween completion clears this flag; DragBottleEnd does not.
            SolaSubManager.Instance.IsDragStage = true;
        }

        public void DragBottleEnd()
        {
            this.ShowOrHideLockItem();
            SolaSubManager.Instance.BlockPlane.SetActive(true);
            // The object is deactivated while its anchored position is snapped back, then
            // reactivated. This is an instant return, unlike ReturnToUI's 0.2 s tween.
            base.gameObject.SetActive(false);
            this.BottleRectTransform.anchoredPosition = this.OriginRectPosition;
            base.gameObject.SetActive(true);
            if (SodaMainManager.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
            {
                GNotify.GAME.Send("榨汁阶段引导", "引导成功");
            }
        }

        public void ReturnToUI()
        {
            this.ShowOrHideLockItem();
            this.BottleRectTransform.DOAnchorPos(this.OriginRectPosition, 0.2f, false).SetEase(Ease.Linear).OnComplete(delegate
            {
                SolaSubManager.Instance.IsDragStage = false;
            });
            if (SodaMainManager.Instance.CurrentSodaStage == SodaStage.榨汁阶段)
            {
                GNotify.GAME.Send("榨汁阶段引导", "引导失败");
            }
        }

        private void ShowOrHideLockItem()
        {
            // A price of 0 marks a free item: all price and lock UI is hidden, and itemName is
            // never built.
            if (this.money == 0)
            {
                if (this.IockIcon != null)
                {
                    this.IockIcon.SetActive(false);
                }
                if (this.MoneyUIPlane != null)
                {
                    this.MoneyUIPlane.SetActive(false);
                }
                if (MeshText != null)
                {
                    this.MeshText.gameObject.SetActive(false);
                }
                return;
            }
            // itemName is built once, as the current stage's name followed by the matching enum
            // value's name, then cached. A later stage change keeps the old key. A stage not
            // listed leaves it null.
            if(itemName==null)
            switch (SodaMainManager.Instance.CurrentSodaStage)
            {
                case SodaStage.压盖阶段:
                    itemName = SodaStage.压盖阶段.ToString() + hatType.ToString();
                    break;
                case SodaStage.榨汁阶段:
                    itemName = SodaStage.榨汁阶段.ToString() + fruitType.ToString();
                    break;
                case SodaStage.灌溉阶段:
                    itemName = SodaStage.灌溉阶段.ToString() + bottletype.ToString();
                    break;
                case SodaStage.贴标阶段:
                    itemName = SodaStage.贴标阶段.ToString() + brangTag.ToString();
                    break;
                case SodaStage.上商标阶段:
                    itemName = SodaStage.上商标阶段.ToString() + upponTagType.ToString();
                    break;
                default:
                    break;
            }
            if (this.IockIcon != null)
            {
                // The lock stays visible only for an unbought item the player can't afford. E.g.
                // price 100 shows it with 80 coins and hides it with 120, while the price plane
                // and text stay visible either way.
                this.IockIcon.SetActive(!PlayerStorageData.HasPuchaseItem(itemName));
                if (IockIcon.activeSelf)
                    this.IockIcon.SetActive(PlayerStorageData.Coin < money);
            }
            if (this.MoneyUIPlane != null)
            {
                this.MoneyUIPlane.SetActive(!PlayerStorageData.HasPuchaseItem(itemName));
            }
            if (this.MeshText != null)
            {
                this.MeshText.gameObject.SetActive(!PlayerStorageData.HasPuchaseItem(itemName));
            }
        }

        public bool HasPurchase()
        {
            // Uses the cached itemName, which stays null for free items or before
            // ShowOrHideLockItem has built it.
            return PlayerStorageData.HasPuchaseItem(itemName);
        }
        public void ShowIcon(bool state)
        {
            SelectedIcon.enabled = state;
        }

        public Text MeshText;

        public GameObject MoneyUIPlane;

        public SodaBottleType bottletype;

        public SodaBottleBrandTag brangTag;

        public SodaBottleHatType hatType;

        public SodaFruitType fruitType;

        public SodaBottleUpponTag upponTagType;

        /// <summary>
        /// The price compared against PlayerStorageData.Coin; 0 means free.
        /// </summary>
        public int money;

        public GameObject IockIcon;
        public GameObject bottle;
        public Image SelectedIcon;

        /// <summary>
        /// Set from the RectTransform in OnBgeinInitial.
        /// </summary>
        public Vector2 OriginRectPosition;

        public RectTransform BottleRectTransform;
        private string itemName;
    }
}
