/*
 * A reward card view. It exposes its configured rarity so the right prefab can be found, and shows
 * a quantity such as "3x".
 */
using UnityEngine;
using UnityEngine.UI;
using Database;

namespace ChestBox.UI.Components.RewardsCards
{
    public class UICardItem : MonoBehaviour
    {
		[SerializeField]
		private WeaponRariryType _cardRarity;
		public WeaponRariryType Rarity => _cardRarity;
		[SerializeField]
		private Text _valueField;
		
		public void SetQuantity(int quantity)
		{
			_valueField.text = quantity + "x";
		}
    }
}
