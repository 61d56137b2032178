/*
 * Hides its GameObject after DelayTime seconds, restarting the countdown every time the object is
 * enabled.
 */
using UnityEngine;

namespace Soda
{
/// <summary>
/// 生命周期。
/// </summary>
public class LifeTime : MonoBehaviour 
{
	public float DelayTime;
	private float WaitTime=0;
	public void OnEnable()
	{
		WaitTime=DelayTime;
	}
	public void Update () 
		{
			WaitTime-=Time.deltaTime;
			if(WaitTime<0)
			{
				this.gameObject.SetActive(false);
			}
		}
}
}
