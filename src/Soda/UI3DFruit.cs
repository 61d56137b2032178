/*
 * Adapts Base3DUIMediator to fruit items. Start adds the money, return and right UI names to
 * NameList. The two notification handlers compare the sender string with SelectedItem's fruitType
 * name to turn detection on or off and toggle the item's selected icon.
 */
using UnityEngine;
using Custom;
using DG.Tweening;

namespace Soda
{
    public class UI3DFruit : Base3DUIMediator
    {
        protected override void Start()
        {
            base.Start();
            this.NameList.Add(SodaCommon.MoneyUI);
            this.NameList.Add(SodaCommon.Return);
            this.NameList.Add(SodaCommon.RightUI);
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// A match starts detection and hides the selected icon; a non-match changes nothing.
        /// </summary>
        protected override void SetHideState(Notifier.Args value)
        {
            string itemName = value.sender as string;
            if (itemName == this.SelectedItem.fruitType.ToString())
            {
                this.IsBeginDetetct = true;
                this.SelectedItem.ShowIcon(false);
            }
        }

        /// <summary>
        /// Unlike SetHideState, a non-match here stops detection, deactivates Object and shows the
        /// icon again.
        /// </summary>
        public override void SetState(Notifier.Args value)
        {
            string itemName = value.sender as string;
            if (itemName == this.SelectedItem.fruitType.ToString())
            {
                this.IsBeginDetetct = true;
            }
            else
            {
                this.IsBeginDetetct = false;
                base.Object.SetActive(false);
                this.SelectedItem.ShowIcon(true);
            }
        }
    }
}
