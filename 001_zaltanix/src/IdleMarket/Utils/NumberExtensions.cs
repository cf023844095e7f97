using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.Utils
{
    public static class NumberExtensions
    {
        /// <summary>
        /// An amount of money as the market shows it, the unit after the number: 1234 is "1.23K".
        /// </summary>
        public static string ToShortUnitWithUnits(this double value)
        {
            string number = value.ToShortUnit(out string unit);
            return number + unit;
        }
    }
}
