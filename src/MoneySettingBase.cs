/*
 * Tracks player money as an int in PlayerPrefs, and subclasses may override the key, the default
 * or how saving works.
 */
using UnityEngine;

public abstract class MoneySettingBase  {

    protected virtual string PlayerMoneyKey{
        get {
            return "PLAYERMONEYDATA";
        }
    }

    protected virtual int DefalutValue{
        get{
            return 0;
        }
    }

    public virtual int PlayerMoney{
        get {
            return PlayerPrefs.GetInt(PlayerMoneyKey, DefalutValue);
        }
        set{
            PlayerPrefs.SetInt(PlayerMoneyKey, value);
        }
    }

    /// <summary>
    /// The balance floors at zero: 5 minus 8 gives -3, which is saved as 0.
    /// </summary>
    public virtual void SpendMoney(int moneyNum){
        int newNum = PlayerMoney - moneyNum;
        if (newNum <= 0) newNum = 0;

        Save(newNum);
    }

    /// <summary>
    /// The balance caps at 999: 990 plus 20 gives 1010, which is saved as 999.
    /// </summary>
    public virtual void AddMoney(int moneyNum){
        int newNum = PlayerMoney + moneyNum;
        if (newNum >= 999) newNum = 999;

        Save(newNum);
    }

    protected virtual void Save(int num){
        PlayerPrefs.SetInt(PlayerMoneyKey, num);
    }

}
