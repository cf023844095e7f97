/*
 * Writes a generator's level, price and per-second production into three UI text fields,
 * formatting money values as currency.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI
{
	public class GeneratorWidget : MonoBehaviour
	{
		[SerializeField] private Text _textLevel = default;
		[SerializeField] private Text _textPrice = default;
		[SerializeField] private Text _textProduction = default;

		public void SetLevel(int level)
		{
			_textLevel.text = $"LVL: {level}";
		}

		public void SetPrice(double price)
		{
			// Convert.ToDecimal throws OverflowException for NaN, infinity or values beyond
			// decimal range; "C" formats with the current culture.
			_textPrice.text = string.Format("{0:C}",System.Convert.ToDecimal(price));
		}

		public void SetProduction(double production)
		{
			_textProduction.text = $"{string.Format("{0:C}",System.Convert.ToDecimal(production))}/s";
		}
	}
}
