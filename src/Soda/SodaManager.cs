/*
 * Instantiates the chosen fruits, bottles and caps from prefab arrays under their parent nodes and
 * hands each new object to the stage singleton that works on it; the two tag choices are only
 * recorded on their stages. It also scales and clears the fruit mix node. GetBottle serves bottles
 * in order from ParentNode, using the BottleIndex cursor that ResetAllData rewinds.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Soda
{
    public class SodaManager : MonoBehaviour
    {
        public bool ISTest;
        [Tooltip ("ParentNode of Bottles")]
        public GameObject ParentNode;//瓶子的父节点
        public GameObject HatParentNode;//瓶子盖子的父节点
        public GameObject BrandTagNode;//瓶子标签的父节点
        public GameObject FruitMixNode;

        public GameObject[] SodaFruit;//对应的水果种类
        public SodaProductObject[] SodaBottles;//对应产品的瓶子
        public SodaCapObject[] SodaHatBottles;//产品对应盖子
        public GameObject[] SodaBrandTag;

        public GameObject TestNode;

        //计数
        public int BottleIndex = -1;
        public int BottleHatIndex = -1;


        public void Awake ()
        {

        }

        /// <summary>
        /// 产生水果
        /// </summary>
        public void GeneratorFruit (SodaFruitType type)
        {
            // SodaFruit is indexed by the enum's value, so its order must follow SodaFruitType.
            // Each fruit also goes into SodaFruitTypeList, which BeverageManager reads by squeeze
            // round.
            GameObject fruit = Utility.InstantiateGO (SodaFruit [(int)type],FruitMixNode.transform);
            // The new fruit becomes the squeeze stage's target, and its type goes both to that
            // stage's list and to the shared list.
            Singleton<SodaSqueezeJuiceStage>.Instance.TargetObject = fruit;
            Singleton<SodaSqueezeJuiceStage>.Instance.FruitType.Add (type);
            SodaMainManager.Instance.SodaFruitTypeList.Add (type);
        }
        /// <summary>
        /// 产生瓶子
        /// </summary>
        public void GerneratorBottle (SodaBottleType type, Vector3 position = new Vector3 ())
        {
            // Each requested type needs a prefab in SodaBottles; otherwise Array.Find yields null
            // and the next line throws.
            SodaProductObject bottlePrefab = Array.Find (SodaBottles, x => x.BottleType == type);
            GameObject bottle = Utility.InstantiateGO (bottlePrefab.gameObject, ParentNode.transform);
            // The new bottle becomes BeverageManager's target, the one the pour stage fills.
            Singleton<BeverageManager>.Instance.TargetObject = bottle.GetComponent<SodaProductObject> ();
        }
        /// <summary>
        /// 产生盖子
        /// </summary>
        public void GeneratorBottleHat (SodaBottleHatType type, Vector3 position = new Vector3 ())
		{
			SodaCapObject capPrefab = Array.Find (SodaHatBottles, x => x.CapType == type);
			GameObject cap = Utility.InstantiateGO (capPrefab.gameObject, HatParentNode.transform);
			// The cap's prefab scale is enlarged by 1.32 after instantiation.
			cap.transform.localScale *= 1.32f;
			Singleton<StageOfHatManage>.Instance.MediatorAgent.SetTargetCap (cap);
        }
        /// <summary>
        /// 商标1的产生
        /// </summary>
		public void GeneratorBottleTag (SodaBottleBrandTag type, Vector3 position = new Vector3 ())
		{
			// No object is created for tags; only the chosen type is stored on the stage.
			Singleton<StickMarkStageManager>.Instance.BrandType = type;
		}

        /// <summary>
        /// 产生瓶子的第二个标识
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="position">Position.</param>
        public void GeneratorBottleUpperTag (SodaBottleUpponTag type, Vector3 position = new Vector3 ())
        {
            Singleton<StageOfStickStage>.Instance.BrandType = type;
        }

        /// <summary>
        /// 重置索引数据
        /// </summary>
        public void ResetAllData ()
        {
            BottleIndex = -1;
        }

        /// <summary>
        /// 缩小果汁
        /// </summary>
        public void ScaleSmallFruit ()
        {
            FruitMixNode.transform.localScale *= 0.5f;
        }

        /// <summary>
        /// 碎水果块
        /// </summary>
        public void ScaleFruitNode (float scaleFactor)
        {
            Vector3 scale = FruitMixNode.transform.localScale;
            // Tweens from the scale at call time to that scale divided by scaleFactor over 0.25 s;
            // for example, 0.4 with factor 2 ends at 0.2. A call during a running tween starts
            // from the in-between scale.
            FruitMixNode.transform.DOScale (scale / scaleFactor, 0.25f).SetEase (Ease.Linear);
        }
        /// <summary>
        /// 清除果汁节点
        /// </summary>
        public void ClearFruitNode ()
        {
            FruitMixNode.transform.DOScale (0, 0.5f).SetEase (Ease.Linear).OnComplete (delegate
            {
                //移除水果
                for (int i = 0; i < FruitMixNode.transform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount stays constant
                    // and the index loop reaches every child.
                    Destroy (FruitMixNode.transform.GetChild (i).gameObject);
                }
                // Restores a fixed scale after emptying, so the next mix starts from the same size
                // regardless of earlier scaling.
                FruitMixNode.transform.localScale = new Vector3 (0.4451642f, 0.4451642f, 0.4451642f);
            });
        }
        
        /// <summary>
        /// 清楚所有的瓶子
        /// </summary>
        public void ClearAllDefaultBottle ()
        {
        }

        /// <summary>
        /// 获取水瓶
        /// </summary>
        /// <returns>The bottle.</returns>
        /// <param name="isAdd">If set to <c>true</c> is add.</param>
        public SodaProductObject GetBottle (bool isAdd = true)
        {
            // After a reset, GetBottle() returns child 0 and the next call returns child 1;
            // GetBottle(false) clamps -1 to 0. There is no upper check, so callers must not ask
            // for more bottles than ParentNode has children.
            if (isAdd)
            {
                BottleIndex++;
            }
            if (BottleIndex <= -1)
            {
                BottleIndex = 0;
            }
            return ParentNode.transform.GetChild (BottleIndex).GetComponent<SodaProductObject> ();
        }

        // 测试
        public void SetTest()
        {
            // Later bottle calls use TestNode's children instead.
            ParentNode = TestNode;
        }
    }
}
