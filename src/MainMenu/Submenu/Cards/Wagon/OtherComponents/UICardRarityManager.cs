/*
 * Shows a card frame sprite for a weapon rarity, taken from the rarity data, and makes it half
 * transparent when the card is not owned.
 */
using static Database.RarityPropsDatabase;
using Database.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.OtherComponents
{
    public class UICardRarityManager: MonoBehaviour
    {
        /// <summary>
        /// Taken from the same object in Awake, so ShowCard needs an Image there and must run after
        /// Awake.
        /// </summary>
        private Image _spriteContainer;

        private void Awake() {
            _spriteContainer = GetComponent<Image>();
        }

        /// <summary>
        /// Method set card rarity by enum cast.
        /// </summary>
        public void ShowCard(WeaponRariryType rarityType, bool iOwn = true)
        {
            RarityPropsStruct sprite = DataUtils.GetRarityProp(rarityType);
            _spriteContainer.sprite = sprite.CardSprite;
            if (!iOwn)
                _spriteContainer.color = new Color(1, 1, 1, 0.5f);
        }
    }
}
