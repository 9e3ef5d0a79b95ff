/*
 * Rebuilds the reward card list under this transform. The container is cleared first. Then, for
 * each reward entry, the first prefab with the same rarity is instantiated, parented here at unit
 * scale and given that entry's quantity.
 */
using System.Linq;
using UnityEngine;

using Database;
using eSavca.Utils;

namespace ChestBox.UI.Components.RewardsCards
{
    public class CardsRewardManager : MonoBehaviour
    {
		[SerializeField]
		private UICardItem[] _cardsPrefabs;

		public void ShowCardsReward(ChestBoxDatabase.ChestRewardCardStruct[] rewardCards)
		{
			Utils.Utils.ClearContainer(transform);
			
			rewardCards.Each((cardData, count) => {
				var findPrefab = _cardsPrefabs.Where(card => card.Rarity == cardData.CardRarityType).FirstOrDefault();
				var tmp = GameObject.Instantiate(findPrefab);
				tmp.transform.SetParent(transform);
				tmp.transform.localScale = Vector3.one;
				tmp.SetQuantity(cardData.CardQuantity);

			});
		}
    }
}
