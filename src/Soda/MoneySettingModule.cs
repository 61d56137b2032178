namespace Soda
{
    /// <summary>
    /// The coin store the game uses: MoneySettingBase as it is, with its key and a start of 0 coins.
    /// </summary>
    public class MoneySettingModule : MoneySettingBase
    {
    }
}
