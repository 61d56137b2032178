/*
 * Adapts Base3DUIMediator to bottle-cap items. Start adds the money and return UI names to
 * NameList. Both notification handlers compare the sender string with SelectedItem's hatType name
 * to switch detection and the selected icon.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Custom;

namespace Soda
{
    public class UIMediator : Base3DUIMediator
    {
        protected override void Start()
        {
            base.Start();
            this.NameList.Add(SodaCommon.MoneyUI);
            this.NameList.Add(SodaCommon.Return);
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// A matching cap name starts detection and hides the icon; any other sender is ignored.
        /// </summary>
        protected override void SetHideState(Notifier.Args value)
        {
            string itemName = value.sender as string;
            if (itemName == this.SelectedItem.hatType.ToString())
            {
                this.IsBeginDetetct = true;
                this.SelectedItem.ShowIcon(false);
            }
        }

        /// <summary>
        /// A non-match ends detection, hides Object and shows the selected icon; a match only
        /// starts detection.
        /// </summary>
        public override void SetState(Notifier.Args value)
        {
            string itemName = value.sender as string;
            if (itemName == this.SelectedItem.hatType.ToString())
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
