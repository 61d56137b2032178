/*
 * Two static Ins accessors over the _instance field of LegitSingletonBase<T>. LazyMonoSingleton
 * adds T to a new GameObject when _instance is null and then returns _instance, so its result
 * depends on the base setting that field; MonoSingleton only returns the field, which may be null.
 */
using UnityEngine;
namespace Talmenix.Uno
{
    /// <summary>
    /// mono单例基类
    /// 
    /// 继承自Mono的单例类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class LazyMonoSingleton<T> : LegitSingletonBase<T> where T : MonoBehaviour
    {
        public static T Ins
        {
            get
            {

                if (_instance == null)
                {
                    var singletonObject = new GameObject(typeof(T).Name + "(LazyMonoSingleton)");
                    singletonObject.AddComponent<T>();
                }
                return _instance;
            }
        }
    }


    /// <summary>
    /// mono单例基类
    /// 
    /// 继承自Mono的单例类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class MonoSingleton<T> : LegitSingletonBase<T> where T : MonoBehaviour
    {
        public static T Ins
        {
            get
            {
                return _instance;
            }
        }
    }
}
