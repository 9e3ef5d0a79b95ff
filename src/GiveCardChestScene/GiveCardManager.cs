/*
 * Scene entry that turns the stored chest giveaway into a queue of gift commands. Start reads
 * gold, armor and weapon gifts from the player's game progress and initializes the tap button,
 * card and chest controllers. It then adds one CommandController per gift to a
 * LiniarCommandManager: gold first if there is any, then each armor item, then each weapon. Each
 * command plays the chest opening and builds one card. It counts as done once the card controller
 * dispatches Process_End.
 */
using Database;
using Database.PlayerData;
using eSavca.Command.Liniar;
using eSavca.Reference;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using UnityEngine;


namespace GiveCardChestScene
{
    internal class GiveCardManager : MonoBehaviour
    {
        [SerializeField]
        private ChestManager.ChestController _chestController;

        [SerializeField]
        private CardManager.CardController _cardController;

        [SerializeField]
        private TapManager.TapBtnController _tapController;
        private void Start()
        {
            var armorDataGift = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempChestArmorGiveaway;
            var weaponDataGift = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempChestGiveaway;
            var skinData = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempSkinGiveaway;
            var chestBoxType = SingletonEObject<ProfManager>.Instance.DataGameProgress.LastChestOpenedType;
            var goldGive = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempChestGoldGiveaway;
            var linManager = new LiniarCommandManager<Utils.Command.CommandHelper>("Gifts", true);

            _tapController.Init();
            // The tap controller is initialized before it is handed to the card controller.
            _cardController.Init(_tapController);
            _chestController.Init(chestBoxType);

            // A gold amount of 0 or less adds no gold card.
            if (goldGive > 0)
            {
                linManager.Add(new CommandManager.CommandController(() =>
                {
                    _chestController.PlayOpenAnimation();
                    // The Ref wraps a getter over the manager's command count, not a number taken
                    // at this moment.
                    _cardController.BuildGoldCard(goldGive, new Ref<int>(() => linManager.GetCommandsCount));
                }, _cardController));
            }

            armorDataGift.Each((item, count) =>
            {
                linManager.Add(new CommandManager.CommandController(() =>
                {
                    _chestController.PlayOpenAnimation();
                    _cardController.BuildArmorCard(item.ArmorType, item.Quantity, item.NewCard, new Ref<int>(() => linManager.GetCommandsCount));
                }, _cardController));
            });
            weaponDataGift.Each((item, count) =>
            {
                linManager.Add(new CommandManager.CommandController(() =>
                {
                    _chestController.PlayOpenAnimation();
                    _cardController.BuildWeaponCard(item.WeaponType, item.RarType, item.Quantity, item.NewCard, new Ref<int>(() => linManager.GetCommandsCount));
                }, _cardController));
            });
        }
    }
}
