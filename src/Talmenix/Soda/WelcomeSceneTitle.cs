/*
 * On Awake, picks the title sprite whose lang matches the current language and sets it on this
 * object's Image.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using Talmenix.Uno;

namespace Talmenix.Soda
{
    public class WelcomeSceneTitle : MonoBehaviour
    {
        [System.Serializable]
        public class TitleData
        {
            public string lang;
            public Sprite sprite;
        }

        [SerializeField] TitleData[] titleDataList;

        private void Awake()
        {
            Image image = GetComponent<Image>();
            string lang = Uno.LazyEasyAccess<Uno.BasicEntry>.Ins.GetLanguage();
            // If several entries match, the last one wins; with no match, the Image keeps its
            // existing sprite.
            foreach (var item in titleDataList)
            {
                if (item.lang == lang)
                    image.sprite = item.sprite;
            }
        }
    }
}
