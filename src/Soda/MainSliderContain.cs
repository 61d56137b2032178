/*
 * Holds a recipe UI panel. Start caches its RectTransform, ScaleToZero hides the panel, and
 * CheckIsHasKey marks listed elements that match a name.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Soda
{
    /// <summary>
    /// UI框框配方
    /// </summary>
    public class MainSliderContain : MonoBehaviour
    {
        public List<Image> m_uiList;
        public List<GameObject> m_uiElement=new List<GameObject>();
        private int m_index;
        public RectTransform m_myTransform;
        public Image[] m_targetImage;
        public GameObject m_uiPrefab;    //配方预设
        public Transform m_parentTarget;//配方父节点
        public UnityAction m_callBack;    //回调函数
        void Start()
        {
            m_myTransform = GetComponent<RectTransform>();
        }
        /// <summary>
        /// 在使用动画时配方要取消激活状态
        /// </summary>
        public void ScaleToZero(bool isScaleToZero = true)
        {
            // The object is deactivated whatever argument is passed.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化配方UI
        /// </summary>
        public void InitialUISlider()
        {

        }

        /// <summary>
        /// 检测是否在List中存在名字
        /// </summary>
        /// <param name="elementName"></param>
        public void CheckIsHasKey(string elementName)
        {
            for (int i = 0; i < m_uiElement.Count; i++)
            {
                // Every element with a matching name has its first child shown and its name
                // cleared, so a repeat call with that name finds nothing. An element with no
                // children throws.
                if (m_uiElement[i].name==elementName)
                {
                    m_uiElement[i].transform.GetChild(0).gameObject.SetActive(true);
                    m_uiElement[i].name = null;
                }
            }
        }
    }
}
