/*
 * Saved state of one premium research: its template id and level.
 */
namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchDynamicModel
    {
        public string templateId;
        public int level;
    }
}
