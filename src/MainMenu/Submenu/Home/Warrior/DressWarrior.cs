/*
 * Dresses the menu's warrior figure in two steps. The Bull armour set chosen by the main wagon
 * armour card is attached slot by slot to the DragonBones body. Then the weapon of the player's
 * current card is installed through an AttackController that Awake adds. RefreshEquip is the
 * public entry and can be called again to redress the figure.
 */
using System;
using System.Collections;
using System.Linq;
using DragonBones;
using Database.PlayerData;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Warrior.AttackSystem;
using Utils;
using UnityEngine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using eSavca.EventSystem;

namespace MainMenu.Submenu.Home.Warrior
{
    /// <summary>
    /// Dress up logic
    /// </summary>
    public class DressWarrior : MonoBehaviour
    {
        [Tooltip("The body to manipulate with")] [SerializeField]
        private UnityArmatureComponent _bodyWarrior;

        [SerializeField] private Transform _weaponContainer;
        private AttackController _attackController;

        public void RefreshEquip()
        {
            // The armour set name comes from the Bull's set table, indexed by the main wagon
            // card's type.
            DressUpArmor(Settings.DragonWarriorSlots[WarriorType.Bull],
                Settings.DragonWarriorArmorSet[WarriorType.Bull][
                    SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.Type],
                SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.Type,
                SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.CurrentLevel);

            UserData userData = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            var currFirebaseInstance = SingletonEMonoBehaviour<FirebaseRDB>.Instance;

            // FirstOrDefault gives null when no card has this ID, and the first match when more
            // than one card has it.
            UserCard_WEAPONS usedWeapon = currFirebaseInstance.AllCardsWeapon.Where(card =>
                card.ID == userData.CardWeaponSlot[userData.CurrentUsedCardIndex]).FirstOrDefault();

            // The weapon is installed with the skin the player set for that weapon type, its
            // rarity, and the user's critical chance and critical damage attributes.
            if (usedWeapon != null)
            {
                InstallWeapon(userData.CurrentSettedSkins[usedWeapon.Type],
                    usedWeapon.RarityType,
                    currFirebaseInstance.UserAttr[PlayerAdditionalAttr.CriticalChance],
                    currFirebaseInstance.UserAttr[PlayerAdditionalAttr.CriticalDamage]);
            }
        }

        void Awake()
        {
            _attackController = gameObject.AddComponent<AttackController>();
        }

        private void InstallWeapon(WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarity, float critCh,
            float critDmg)
        {
            // Skips the install when Awake has not yet added the controller.
            if (_attackController != null)
            {
                _attackController.InstallWeapon(_weaponContainer, weaponSkinType, weaponRarity, 0, 0, false,
                    critCh, critDmg, AmmoType.None);
            }
        }

        private void DressUpArmor(string[] slotsName, string armorSetName, DragonArmorType dragonArmorType, int level)
        {
            UnityArmatureComponent refComponent = _bodyWarrior;

            // The part of each slot name before "(c)" is split on "_", and the first letters of
            // the pieces are joined into an abbreviation. Example: "left_arm(c)" gives "la", so
            // the armature built is armorSetName + "_la", attached as that slot's child armature.
            slotsName.Each((slot, count) =>
            {
                string abbr = string.Empty;
                slot.SplitString("(c)")[0].SplitString("_").Each((splittedItem, countNr) =>
                {
                    abbr += splittedItem[0];
                });

                Armature currArmature = UnityFactory.factory.BuildArmature(armorSetName + "_" + abbr);
                refComponent.armature.GetSlot(slot).childArmature = currArmature;
            });

            StartCoroutine(AdjustZSpace());
        }

        /// <summary>
        /// Sets zSpace to 0.2, waits for the end of the frame, then sets it to 0.1.
        /// </summary>
        private IEnumerator AdjustZSpace()
        {
            _bodyWarrior.zSpace = 0.2f;
            yield return new WaitForEndOfFrame();
            _bodyWarrior.zSpace = 0.1f;
        }
    }
}
