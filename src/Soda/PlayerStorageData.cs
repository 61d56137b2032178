/*
 * Persists player state in static members. Coins go through a MoneySettingModule, and every other
 * value is an int, bool or object stored by SodaDataTool under a string key, defaulting to 0 or
 * false when absent. The created-soda list is loaded once into a static cache and rewritten in
 * full after each change.
 */
using System.Collections.Generic;

namespace Soda
{
public class PlayerStorageData
{
    static MoneySettingBase moneySetting = new MoneySettingModule();

    public static int Coin
    {
        get
        {
            return moneySetting.PlayerMoney;
        }
        set
        {
            moneySetting.PlayerMoney = value;
        }
    }

    public static int CompleteGameTime
    {
        get
        {
            return SodaDataTool.GetInt("CompleteGameTime",0);
        }
        set
        {
            SodaDataTool.SetInt("CompleteGameTime", value);
        }
    }

    /// <summary>
    /// The item name itself is the storage key, and SetPuchaseItem writes it as true.
    /// </summary>
    public static bool HasPuchaseItem(string itemName)
    {
        if (SodaDataTool.GetBool(itemName, false))
        {
            return true;
        }
        return false;
    }

    static List<SodaConfigData> createdSoda;

	/// <summary>
	/// Returns the cached list itself, so any change a caller makes is not saved until
	/// AddCreatedSoda or RemoveCreatedSoda writes the list.
	/// </summary>
	public static List<SodaConfigData> GetCreatedSoda()
    {
        if (createdSoda == null)
        {
            createdSoda = SodaDataTool.GetObject("CreatedSoda", new List<SodaConfigData>()) as List<SodaConfigData>;
        }
        return createdSoda;
    }

    public static void AddCreatedSoda(SodaConfigData soda)
    {
        if (createdSoda == null)
        {
            createdSoda = SodaDataTool.GetObject("CreatedSoda", new List<SodaConfigData>()) as List<SodaConfigData>;
        }
        createdSoda.Add(soda);
        // Keeps at most six entries: adding a seventh drops the oldest, at index 0.
        if (createdSoda.Count > 6)
        {
            createdSoda.RemoveAt(0);
        }
        SodaDataTool.SetObject("CreatedSoda", createdSoda);
    }

    public static void RemoveCreatedSoda(SodaConfigData soda)
    {
        if (createdSoda == null)
        {
            createdSoda = SodaDataTool.GetObject("CreatedSoda", new List<SodaConfigData>()) as List<SodaConfigData>;
        }
        // Only the first matching entry is removed, and the list is saved even when nothing
        // matched.
        if (createdSoda.Contains(soda))
        {
            createdSoda.Remove(soda);
        }
        SodaDataTool.SetObject("CreatedSoda", createdSoda);
    }
    public static bool HasShowDoctorialHat
    {
        get
        {
            return SodaDataTool.GetBool("HasShowDoctorialHat",false);
        }
        set
        {
            SodaDataTool.SetBool("HasShowDoctorialHat", value);
        }
    }

    public static void SetPuchaseItem(string itemName)
    {
        SodaDataTool.SetBool(itemName, true);
    }

    public static bool GetHasGuide(string guide)
    {
        // Any nonzero stored value counts as seen; SetGuideKey writes 1.
        if (SodaDataTool.GetInt(guide, 0) == 0)
        {
            return false;
        }
        return true;
    }

    public static void SetGuideKey(string guide)
    {
        SodaDataTool.SetInt(guide, 1);
    }

    public static bool HasKey(string name)
    {
        return SodaDataTool.HasKey(name);
    }

    public static void SetHasPuchaseKey(string name,int num)
    {
        SodaDataTool.SetInt(name, num);
    }

    public static int GetKeyValue(string name)
    {
        return SodaDataTool.GetInt(name, 0);
    }
}
}
