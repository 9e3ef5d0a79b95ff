/*
 * Improve button that, besides its title, shows the gold price with any crystal surcharge and
 * shows a disabled overlay when the player cannot pay. Prices come as the first parameter of the
 * data pack and are compared with the player's currency balances.
 */
using eSavca.Observer;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.OtherComponents
{
    using static Database.CardWeaponDatabase;
    using Database.PlayerData;
    using eSavca.Reference;
    using eSavca.Utils.Singletons;

    public class UIImproveButton : UISimpleButtonWithTitle
    {
        [SerializeField]
        private Text _currencyValue;
        [Tooltip("Used for partial inactive button")]
        [SerializeField]
        private Image _disabledSprite;

        public override void SetData(string title, Pack data)
        {
            base.SetData(title, data);

            // The first parameter must be an array of currency prices.
            CurrencyPriceStruct[] priceValues = (CurrencyPriceStruct[])((object[])data.Parameters)[0];

            // The first gold amount is used; with no gold entry FirstOrDefault yields 0, and the
            // same holds for crystals.
            int goldValue = priceValues.Where(fee => fee.Currency == CurrencyType.Gold).Select(fee => fee.Amount).FirstOrDefault();
            int cryValue = priceValues.Where(fee => fee.Currency == CurrencyType.Crystals).Select(fee => fee.Amount).FirstOrDefault();
            // Example: 100 gold and 5 crystals show as "100 (+5 crystals)"; with no crystals only
            // "100" is shown.
            _currencyValue.text = goldValue.ToString() + (cryValue > 0 ? " (+" + cryValue + " crystals)" : string.Empty);

            // The overlay is shown when either price is above the player's balance in that
            // currency.
            _disabledSprite.gameObject.SetActive((goldValue > ProfManager.Instance.DataGameProgress.GetCurrency(CurrencyType.Gold)) || (cryValue > ProfManager.Instance.DataGameProgress.GetCurrency(CurrencyType.Crystals)));
        }
    }
}
