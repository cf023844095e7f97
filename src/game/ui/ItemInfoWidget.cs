/*
 * A popup that describes one item. Callers set the item first and then call Enable, which fills
 * the labels. A later left-mouse press closes it.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using zaltanix.core;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
	public class ItemInfoWidget : MonoBehaviour
	{
		public TMP_Text nameLabel;
		public TMP_Text typeLabel;
		public TMP_Text categoriesLabel;
		public TMP_Text descriptionLabel;

		public Item item {get; private set;}

		public void SetItem(Item newItem)
		{
			item = newItem;
		}

		public void Enable()
		{
			gameObject.SetActive(true);
			// Requires a non-null item. The description label shows DescriptionKey exactly as it
			// is stored.
			nameLabel.text = item.Id;
			typeLabel.text = item.Type.ToString();
			categoriesLabel.text = string.Join(", ", new List<ItemCategory>(item.Categories).ConvertAll(i => i.ToString()).ToArray());
			descriptionLabel.text = item.DescriptionKey;
		}


		void Update()
		{
			// A pointer click fires on release while this check fires on press. So the click that
			// opened the panel does not close it, and the next press anywhere does.
			if (Input.GetMouseButtonDown(0))
			{
				Disable();
			}
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
