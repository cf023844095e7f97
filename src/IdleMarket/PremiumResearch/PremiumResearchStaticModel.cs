namespace Zaltanix.IdleMarket.PremiumResearch
{
    /// <summary>
    /// Static data of a premium research. The applicator of its type turns level × bonus_per_level
    /// into the runtime multipliers; shop is a generator id, or "none" for a market-wide research.
    /// prices[0][level] is the premium resource price of the next level.
    /// </summary>
    public class PremiumResearchStaticModel
    {
        public enum eResearchType
        {
            FAMILY_MULT,
            CLIENTS_SPEED,
            SHOP_SPEED_MULT,
            CASHIER_SPEED_MULT,
            SALARY_COST_MULT,
            CASHIER_COST_MULT,
            EVOLUTION_MULT,
            MAX_VIDEO_POWER_UP,
            SHOP_COST_MULT,
            VIP_REWARD_BONUS_MULT,
            GENERAL_MANAGER,
            QUALITY_SEAL,
            MONEY_VAN_MULT
        }

        public string id;
        public eResearchType type;
        public string shop;
        public int max_level;
        public float bonus_per_level;
        public double[][] prices;
        public bool is_in_app;
        public string in_app;
        public string icon;
    }
}
