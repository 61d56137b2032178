/*
 * Sends analytics events for gameplay steps and, in debug builds, also prints them to the
 * on-screen and Unity logs. Each event is named by a DataCollectionConfig member. The static Send
 * methods turn that member into a name with GetEnumDescription and pass it to Analytics as a plain
 * or labelled event, a level start, fail or finish, or a begin/end pair. The helpers in the region
 * below each fix one member, and some build the label from a count, an id or a fruit type.
 * SendLastLock reads and updates a purchase counter through PlayerStorageData and reports once
 * when that counter reaches 32.
 */
using System.Collections.Generic;
using Talmenix.Product;
using Talmenix.Uno;
using UnityEngine;

namespace Soda
{
    public class DataCollection : HelperSingleton<DataCollection>
    {
        /// <summary>
        /// Analytics receives eventId.GetEnumDescription() as the event name, while the debug logs
        /// print the member name from ToString. Within this class, no helper uses the last three
        /// members, so they reach Analytics only through the generic Send methods.
        /// </summary>
        public enum DataCollectionConfig
        {
            [System.ComponentModel.Description("bbgzsd001")]
                点击Play键,
            [System.ComponentModel.Description("bbgzsd002")]
                开场动画结束播放,
            [System.ComponentModel.Description("bbgzsd003")]
                loading结束播放,
            [System.ComponentModel.Description("bbgzsd004")]
                进入化糖,
            [System.ComponentModel.Description("bbgzsd005")]
                完成化糖,
            [System.ComponentModel.Description("bbgzsd006")]
                完成添加配料,
            [System.ComponentModel.Description("bbgzsd007")]
                完成搅拌机搅拌,
            [System.ComponentModel.Description("bbgzsd008")]
                完成水车加水,
            [System.ComponentModel.Description("bbgzsd009")]
                完成手动搅拌,
            [System.ComponentModel.Description("bbgzsd010")]
                完成过滤,
            [System.ComponentModel.Description("bbgzsd011")]
                完成冷却,
            [System.ComponentModel.Description("bbgzsd012")]
                完成打气,
            [System.ComponentModel.Description("bbgzsd013")]
                完成管道疏通,
            [System.ComponentModel.Description("bbgzsd014")]
                完成装罐,
            [System.ComponentModel.Description("bbgzsd015")]
                完成水果添加,
            [System.ComponentModel.Description("bbgzsd016")]
                完成罐子组装,
            [System.ComponentModel.Description("bbgzsd017")]
                完成灌装玻璃杯,
            [System.ComponentModel.Description("bbgzsd018")]
                完成包装,
            [System.ComponentModel.Description("bbgzsd019")]
                完成放入冰柜,
            [System.ComponentModel.Description("bbgzsd020")]
                完成售卖,
            [System.ComponentModel.Description("bbgzsd021")]
                水果添加数量,
            [System.ComponentModel.Description("bbgzsd022")]
                灌装玻璃杯混合数量,
            [System.ComponentModel.Description("bbgzsd023")]
                水果使用明细,
            [System.ComponentModel.Description("bbgzsd024")]
                玻璃杯使用明细,
            [System.ComponentModel.Description("bbgzsd025")]
                瓶盖使用明细,
            [System.ComponentModel.Description("bbgzsd026")]
                贴纸使用明细,
            [System.ComponentModel.Description("bbgzsd027")]
                全部道具解锁游戏次数,
            [System.ComponentModel.Description("场景时长-宝宝果汁商店-play页面")]
                场景时长宝宝果汁商店play页面,
            [System.ComponentModel.Description("场景时长-宝宝果汁商店-开场动画")]
                场景时长宝宝果汁商店开场动画,
            [System.ComponentModel.Description("场景时长-宝宝果汁商店")]
                场景时长宝宝果汁商店,
        }

        void Start()
        {
            // Keeps this component's object alive across scene loads instead of letting it be
            // destroyed with the scene.
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
        }

        public void Init()
        {
        }

        /// <summary>
        /// 发送玩家行为数据
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="label">Label.</param>
        public static void SendEvent(DataCollectionConfig eventId, string label)
        {
            // The Analytics name comes from the description, but the debug lines below print the
            // member name, so the two outputs show different text for the same event.
            string eventName = eventId.GetEnumDescription();
            // A new dictionary is built on every call and holds exactly one entry, so the single
            // Add cannot hit a duplicate key. The label is the entry's value and GetAgeData
            // supplies its key.
            var attribute = new Dictionary<string, string>();
            attribute.Add(GetAgeData(), label);
            Analytics.Event(eventName, attribute);
            // Logging runs only when IsDebugBuild is true; the Analytics call above is made in
            // every build.
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log(eventId.ToString() + " " + GetAgeData() + " " + label);
                Debug.Log(eventId + " " + GetAgeData() + " " + label);
            }
        }

        public static void SendEvent(DataCollectionConfig eventId)
        {
            // This unlabelled variant passes the GetAgeData result directly as the second argument
            // instead of wrapping it in a one-entry dictionary.
            Analytics.Event(eventId.GetEnumDescription(), GetAgeData());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log(eventId + " " + GetAgeData());
                Debug.Log(eventId + " " + GetAgeData());
            }
        }

        /// <summary>
        /// 关卡开始
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        public static void SendStartLevel(DataCollectionConfig eventId)
        {
            // The level calls send the description as the level name with no label. Their debug
            // prefixes mark start, fail and finish respectively.
            Analytics.StartLevel(eventId.GetEnumDescription());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log("关卡开始：" + eventId.ToString());
                Debug.Log("关卡开始：" + eventId.ToString());
            }
        }

        /// <summary>
        /// 游戏失败
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        public static void SendFailLevel(DataCollectionConfig eventId)
        {
            Analytics.FailLevel(eventId.GetEnumDescription());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log("关卡失败：" + eventId.ToString());
                Debug.Log("关卡失败：" + eventId.ToString());
            }
        }

        /// <summary>
        /// 关卡结束
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        public static void SendFinishLevel(DataCollectionConfig eventId)
        {
            Analytics.FinishLevel(eventId.GetEnumDescription());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log("关卡结束：" + eventId.ToString());
                Debug.Log("关卡结束：" + eventId.ToString());
            }
        }

        public static void SendEventBegin(DataCollectionConfig eventId)
        {
            // Opens a timed event and a page under the same description name. SendEventEnd closes
            // both under that same name, so one span needs the same member passed to begin and
            // end.
            Analytics.EventBegin(eventId.GetEnumDescription(), false, "null", "null");
            Analytics.PageBegin(eventId.GetEnumDescription());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log("场景进入：" + eventId.ToString());
                Debug.Log("场景进入：" + eventId.ToString());
            }
        }

        public static void SendEventEnd(DataCollectionConfig eventId)
        {
            // Mirrors SendEventBegin in the same order, event first and then page.
            Analytics.EventEnd(eventId.GetEnumDescription(), false, "null", "null");
            Analytics.PageEnd(eventId.GetEnumDescription());
            if (LazyEasyAccess<BasicEntry>.Ins.IsDebugBuild())
            {
                ScreenDebug.Log("场景结束：" + eventId.ToString());
                Debug.Log("场景结束：" + eventId.ToString());
            }
        }

        private static string GetAgeData()
        {
            return string.Empty;
        }
        #region 各种事件统计

        /// <summary>
        /// Each helper from here fixes one event member, so callers need no DataCollectionConfig
        /// reference. The unlabelled ones all go through SendEvent(eventId).
        /// </summary>
        public static void SendClickStartButton()
        {
            SendEvent(DataCollectionConfig.点击Play键);
        }

        public static void SendPlayWelcomeAnimationEnd()
        {
            SendEvent(DataCollectionConfig.开场动画结束播放);
        }

        public static void SendLoadingEnd()
        {
            SendEvent(DataCollectionConfig.loading结束播放);
        }

        public static void SendEnterSugerWaterMachine()
        {
            SendEvent(DataCollectionConfig.进入化糖);
        }

        public static void SendCompleteSugerWaterMachine()
        {
            SendEvent(DataCollectionConfig.完成化糖);
        }
        public static void SendCompleteAddSeasoning()
        {
            SendEvent(DataCollectionConfig.完成添加配料);
        }

        public static void SendCompleteStirMachine()
        {
            SendEvent(DataCollectionConfig.完成搅拌机搅拌);
        }

        public static void SendCompleteAddWater()
        {
            SendEvent(DataCollectionConfig.完成水车加水);
        }

        public static void SendCompleteStirWater()
        {
            SendEvent(DataCollectionConfig.完成手动搅拌);
        }

        public static void SendCompleteFiltration()
        {
            SendEvent(DataCollectionConfig.完成过滤);
        }

        public static void SendCompleteCool()
        {
            SendEvent(DataCollectionConfig.完成冷却);
        }

        public static void SendCompltetPress()
        {
            SendEvent(DataCollectionConfig.完成打气);
        }

        public static void SendCompltetOpenValve()
        {
            SendEvent(DataCollectionConfig.完成管道疏通);
        }

        public static void SendCompleteMixWater()
        {
            SendEvent(DataCollectionConfig.完成装罐);
        }

        public static void SendCompleteSell()
        {
            SendEvent(DataCollectionConfig.完成售卖);
        }
         
        public static void SendSqueezeComplete()
        {
            SendEvent(DataCollectionConfig.完成水果添加);
        }

        public static void SendPutCansOnDesk()
        {
            SendEvent(DataCollectionConfig.完成罐子组装);
        }

        public static void SendPourJuiceComplete()
        {
            SendEvent(DataCollectionConfig.完成灌装玻璃杯);
        }

        public static void SendPackBottleIntoCar()
        {
            SendEvent(DataCollectionConfig.完成放入冰柜);
        }

        public static void SendCompletePutTagOnBottle()
        {
            SendEvent(DataCollectionConfig.完成包装);
        }

        public static void SendCompeteFruitNum(int num)
        {
            // The count is sent as its decimal text in the label; for example, 3 is sent as "3".
            SendEvent(DataCollectionConfig.水果添加数量, num.ToString());
        }

        public static void SendCompleteBottleMixNun(int mixNum)
        {
            SendEvent(DataCollectionConfig.灌装玻璃杯混合数量, mixNum.ToString());
        }

        public static void SendCompleteFruit(SodaFruitType type)
        {
            // The member 橙子 is reported with the fixed label "橘子". Every other fruit type is
            // reported by its member name from ToString.
            if (type == SodaFruitType.橙子)
            {
                SendEvent(DataCollectionConfig.水果使用明细, "橘子");
            }
            else
            {
                SendEvent(DataCollectionConfig.水果使用明细, type.ToString());
            }
        }

        public static void SendCompleteBottleDetail(int id)
        {
            // C# evaluates left to right, so id + 1 is integer addition done before the
            // concatenation: id 0 gives "1号" and id 4 gives "5号".
            SendEvent(DataCollectionConfig.玻璃杯使用明细, id + 1 + "号");
        }

        public static void SendBottleHat(int id)
        {
            string name = null;
            // Ids 0 to 9 map to fixed labels. Any other id leaves name null, and the event is
            // still sent with that null label.
            switch (id)
            {
                case 0:
                    name = "小熊瓶盖";
                    break;
                case 1:
                    name = "蓝瓶盖";
                    break;
                case 2:
                    name = "小草瓶盖";
                    break;
                case 3:
                    name = "黄瓶盖";
                    break;
                case 4:
                    name = "爱心瓶盖";
                    break;
                case 5:
                    name = "星星瓶盖";
                    break;
                case 6:
                    name = "仙人掌瓶盖";
                    break;
                case 7:
                    name = "小兔瓶盖";
                    break;
                case 8:
                    name = "胡萝卜瓶盖";
                    break;
                case 9:
                    name = "飞机瓶盖";
                    break;
            }
            SendEvent(DataCollectionConfig.瓶盖使用明细, name);
        }

        public static void SendTag(int id)
        {
            string name = null;
            // Same scheme as SendBottleHat: ids 0 to 9 pick a label and any other id sends null.
            switch (id)
            {
                case 0:
                    name = "爱心";
                    break;
                case 1:
                    name = "蝴蝶结";
                    break;
                case 2:
                    name = "星星";
                    break;
                case 3:
                    name = "小鱼";
                    break;
                case 4:
                    name = "小树";
                    break;
                case 5:
                    name = "太阳";
                    break;
                case 6:
                    name = "铃铛";
                    break;
                case 7:
                    name = "皇冠";
                    break;
                case 8:
                    name = "三叶草";
                    break;
                case 9:
                    name = "粉柠檬片";
                    break;
            }
            SendEvent(DataCollectionConfig.贴纸使用明细, name);
        }

        /// <summary>
        /// Counts unlocks into the stored SodaHasPurchase total only while key is not yet marked
        /// purchased, and it never marks the key itself. It therefore has to run before
        /// PlayerStorageData.SetPuchaseItem(key), and a second call for the same still-unmarked key
        /// counts again.
        /// </summary>
        public static void SendLastLock(string key)
        {
            int purchaseCount = 1;
            if (!PlayerStorageData.HasPuchaseItem(key))
            { 
                // On the first unlock the counter is stored as 1 and purchaseCount keeps its initial 1.
                if (!PlayerStorageData.HasKey("SodaHasPurchase"))
                {
                    PlayerStorageData.SetHasPuchaseKey("SodaHasPurchase", 1);
                }
                else
                {
                    // HasKey is checked first because GetKeyValue returns 0 for both a missing key
                    // and a stored 0. For example, a stored 31 becomes 32 here and triggers the
                    // event below.
                    purchaseCount = PlayerStorageData.GetKeyValue("SodaHasPurchase") + 1;
                    PlayerStorageData.SetHasPuchaseKey("SodaHasPurchase", purchaseCount);
                }
                // The test is equality, so the event fires only on the increment that lands
                // exactly on 32; later unlocks give 33 and up and send nothing. The label is the
                // current CompleteGameTime as text.
                if (purchaseCount == 32)
                {
                    SendEvent(DataCollectionConfig.全部道具解锁游戏次数, PlayerStorageData.CompleteGameTime.ToString());
                }
            }
        }

        #endregion
    }
}
