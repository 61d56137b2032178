/*
 * Only holds Inspector references to the money text, the unlock UI and the header panel.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Soda
{
    public class MoneyUI : MonoBehaviour {
        public Text MoneyText;//金钱文本
        public GameObject LockUI;//解锁UI
        public GameObject MoneyUIPlane;//Hader总体UI
    }
}
