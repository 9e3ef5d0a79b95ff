/*
 * Shows a card's rarity. It colours the strip with the rarity's colour from the rarity database.
 * It then activates each image entry whose rarity matches and deactivates all others. If several
 * entries share that rarity they all appear, and if none match, every image is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components
{   //==============================================================
    public class UIRarityImgManager : MonoBehaviour
    {
        /// <summary>
        /// Being serializable lets the rarity-to-image pairs be filled in the inspector.
        /// </summary>
        [Serializable]
        private struct RarityImgStruct
        {
            public WeaponRariryType RarityType;
            public GameObject ImageObj;
        }
        //----------------------------------------------------------
        [SerializeField] private RarityImgStruct[] _rarityImages;
        [SerializeField] private Image _rarityStrip;
        //----------------------------------------------------------
        public void SetRarityImg(WeaponRariryType rarityType)
        {
            // The strip colour comes from the rarity database, not from the images.
            Database.RarityPropsDatabase.RarityPropsStruct data = Database.Utils.DataUtils.GetRarityProp(rarityType);
            _rarityStrip.color = data.ColorRarity;

            _rarityImages.Each((rarImg, count) => {
                rarImg.ImageObj.SetActive(rarImg.RarityType == rarityType);
            });
        }
    }
    //==============================================================
}
