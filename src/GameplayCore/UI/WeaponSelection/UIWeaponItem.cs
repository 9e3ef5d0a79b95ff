/*
 * One selectable weapon entry. Init shows the skin sprite and stores the card's slot index,
 * switching the item's Toggle on when that index matches CurrentUsedCardIndex; OnSelection writes
 * the index back there.
 */
using UnityEngine;
using UnityEngine.UI;

using Database.PlayerData;
using eSavca.Utils.Singletons;

namespace GameplayCore.UI.WeaponSelection
{
    public class UIWeaponItem : MonoBehaviour
    {
        [SerializeField]
        private Image _weaponImg;

        private int _cardIndex;

        public void Init(Sprite weaponSprite, int userCardIndex)
        {
            _weaponImg.sprite = weaponSprite;

            _cardIndex = userCardIndex;

            var toggle = GetComponent<Toggle>();
            if(toggle != null)
            {
                if(SingletonEObject<ProfManager>.Instance.DataGameProgress.CurrentUsedCardIndex == _cardIndex)
                {
                    // The Toggle is only ever switched on here; items that don't match keep
                    // whatever state their Toggle already had.
                    toggle.isOn = true;
                }
            }
        }

        public void OnSelection()
        {
            SingletonEObject<ProfManager>.Instance.DataGameProgress.CurrentUsedCardIndex = _cardIndex;
        }
    }
}
