using UnityEngine;
namespace Soda
{
/// <summary>
/// 贴标+瓶盖的混合状态。
/// </summary>
public class GameMixStage : MonoBehaviour {
	/// <summary>
	/// Both stages are assigned in the Inspector.
	/// </summary>
	public StickMarkStageManager StickStage;  //贴标状态
	public SodaPutHatStageManager PutHatStage;  //瓶盖状态
	public void Start () {
	
	}
}
}
