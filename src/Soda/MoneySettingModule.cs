namespace Soda
{
    /// <summary>
    /// The coin store the game uses: MoneySettingBase with its key and a start of 0 coins; a new
    /// total goes through AddMoney or SpendMoney, so it stays within 0..999.
    /// </summary>
    public class MoneySettingModule : MoneySettingBase
    {
        public override int PlayerMoney
        {
            get { return base.PlayerMoney; }
            set
            {
                int now = base.PlayerMoney;
                if (value >= now) AddMoney(value - now);
                else SpendMoney(now - value);
            }
        }
    }
}
