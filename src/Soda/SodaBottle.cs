using UnityEngine;
namespace Soda
{
/// <summary>
/// 瓶子控制类，主要管理瓶子每层的材质
/// </summary>
public class SodaBottle : MonoBehaviour 
{
	//瓶子的材质三个
	public Material[] SB;
	
	// Update is called once per frame
	public void Update () 
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
		}
	}
	
}
}
