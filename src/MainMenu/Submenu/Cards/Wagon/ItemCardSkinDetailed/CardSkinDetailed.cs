/*
 * Shows a detailed view of one weapon skin: a spinning preview, the localized skin name, a
 * selector and a close button. InitSkinCard gives the selector an action only when the skin
 * differs from the one currently set for that weapon. That action stores the new skin and
 * broadcasts a reset-all event so other views can refresh. Closing sends a remove request up as a
 * child action event.
 */
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed.Components;
using UnityEngine;
using UnityEngine.UI;
using static Database.WeaponSkinsDatabase;
using Database.PlayerData;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed
{
    using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker;

    using eSavca.EventSystem.Streams;
    using eSavca.Observer;

    public class CardSkinDetailed : AElementalObj
    {
        #region EDITOR
        [SerializeField]
        private Button _closeBtn;
        [SerializeField]
        private ACheckerObj _selector;
        [SerializeField]
        private Text _skinNameField;
        [SerializeField]
        private WeaponRotation _weaponRotationView;
        #endregion

        /// <summary>
        /// Example: if the set skin for the weapon already equals skinStruct.SkinType, act stays
        /// null and the selector is initialized without an action.
        /// </summary>
        internal void InitSkinCard(WeaponType weaponType, SkinsStruct skinStruct)
        {
            _weaponRotationView.Init(skinStruct.Sprite);
            _skinNameField.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][skinStruct.SkinNameID];
            System.Action act = null;
            if (ProfManager.Instance.DataGameProgress.CurrentSettedSkins[weaponType] != skinStruct.SkinType)
                act = (() => {
                    ProfManager.Instance.DataGameProgress.ChangeWeaponSkin(weaponType, skinStruct.SkinType);
                    // Broadcasts with an empty Pack after the profile change, so listeners that
                    // reset read the new skin.
                    GameStream<DispatchedType>.DispatchEvent(DispatchedType.CompositeCall_ResetAll, default(Pack));
                });
            _selector.Init(act);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The listener is added on enable and removed on disable, so repeated enable cycles
            // never stack duplicate CloseMe handlers.
            _closeBtn.onClick.AddListener(CloseMe);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            _closeBtn.onClick.RemoveListener(CloseMe);
        }

        private void CloseMe()
        {
            // The card does not close itself; it sends RemoveMe as the first parameter of a child
            // action for its owner to handle.
            base.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction, new Pack { Parameters = new object[] { WagonItemEventTypes.RemoveMe } }));
        }
    }
}

namespace MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed.Components
{
    using eSavca.Utils;
    using System;
    using UnityEngine.UI;

    internal class WeaponRotation : MonoBehaviour
    {
        [SerializeField]
        private Image[] _weaponImgs;

        /// <summary>
        /// Every image in the array gets the same sprite, so multiple layered images show one skin.
        /// </summary>
        public void Init(Sprite imgSprite)
        {
            _weaponImgs.Each((weapon, count) =>
            {
                weapon.sprite = imgSprite;
            });
        }

        private void Update()
        {
            // Spins about the Y axis at 150 degrees per second in the negative direction, scaled
            // by frame time; a full turn takes 2.4 seconds.
            transform.Rotate(0, -150f * Time.deltaTime, 0);
        }
    }
}
