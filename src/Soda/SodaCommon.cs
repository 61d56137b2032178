/*
 * Keeps soda data shared across the program: static lists of bottle types, bottle hat types and
 * brand material sets, which start empty, plus string constants naming guide steps and UI
 * elements.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Soda
{
public static class SodaCommonData
{
	//所有可用的瓶子数据
	public static List<SodaBottleType> SodaBottleTypeList = new List<SodaBottleType>();
	//存储资源
	//所有可用的瓶盖类型
	public static List<SodaBottleHatType> SodaBottleHatTypeList = new List<SodaBottleHatType> ();
	//瓶子的材质列表
	public static List<MaterialStruct> SodaBottleBrandMaterialList = new List<MaterialStruct>();
}

public class SodaCommon:MonoBehaviour
{
	public const string  ZhaZhiGuide = "榨汁";
	public const string  ZhaZhiGuide1 = "榨汁次数引导";
	public const string  GuanGaiGuide = "灌溉";
	public const string  HatGuide = "瓶盖";
	public const string  StickTagGuide = "贴标";

	public const string  ButtonGuide = "按钮引导";
	public const string  ButtonChildGuide = "子按钮引导";
	public const string  OneButtonChildGuide = "一个按钮引导";

	public const string  MoneyUI = "金币";
	public const string  Return = "返回按钮";
	public const string  RightUI = "打钩按钮";
}

/// <summary>
/// Each instance gets its own three-slot Material array whose slots stay null until assigned.
/// </summary>
public class MaterialStruct
{
	public MaterialStruct()
	{
	
	}
	//瓶身三种材质
	public Material[] MaterialList = new Material[3];
}

}
