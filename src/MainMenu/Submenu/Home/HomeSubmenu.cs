/*
 * Runs the home screen submenu: it slides the chest holder and the warrior plate in and out, fills
 * the chest slots from saved progress, and switches between the chest panel and the step-reward
 * panel. Init builds the slot-refresh delegate and the in and out tween commands and hands them to
 * the base class. The box holder's in-tween is where chests are rebuilt and pending step rewards
 * are checked. Events from the fight and lobby buttons set up the match and start the scene
 * loader, and the step panel's Process_End event swaps the chest panel back in. While the submenu
 * is enabled, a global timing refresh event rebuilds the chest slots again.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using eSavca.Command;
using eSavca.Command.Liniar;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using GameplayCore;
using GameplayCore.BaseModels;
using GameplayCore.BaseModels.Warrior.AttackSystem;
using MainMenu.Submenu.CORE;
using MainMenu.Submenu.Home.Btns;
using MainMenu.Submenu.Home.Warrior;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.Command;

namespace MainMenu.Submenu.Home
{
    public class HomeSubmenu : ASubmenu
    {
        /// <summary>
        /// Slot i is filled from the saved chest at slot i, so the array order must match the saved
        /// slot numbers.
        /// </summary>
        [SerializeField] private ChestBox.ChestSlot[] _chestBoxSlots = new ChestBox.ChestSlot[4];
        /// <summary>
        /// Full-screen overlay that is turned on with a transparent colour while step rewards play,
        /// and turned off once the chest panel scales back in.
        /// </summary>
        [SerializeField] private GameObject _blockScreenGO;

        [SerializeField] private AnimStruct _boxHolder;
        [SerializeField] private AnimStruct _plate;
        [SerializeField] private AnimStruct _fightBtn;
        [SerializeField] private AnimStruct _lobbyBtn;
        [SerializeField] private DressWarrior _plateWarrior;

        [SerializeField] private GameObject _chestPanel;
        [SerializeField] private StepUpgrades _stepRewardPanel;

        /// <summary>
        /// Assigned only in Init; it rebuilds every chest slot from saved progress.
        /// </summary>
        private Action _updateChestPanel;

        public override void Init(LiniarCommandManager<CommandHelper> linManager)
        {
            base.Init(linManager);
            _updateChestPanel = () =>
            {
                // Each slot is reset first and gets a chest only when progress has one at its
                // index; count is the slot index used both for the lookup and for the chest's
                // Init.
                _chestBoxSlots.Each((slot, count) =>
                {
                    slot.Init();
                    Database.PlayerData.PlayersChestBox dataBoxChest =
                        SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress
                            .GetChestAtSlot(count);
                    if (dataBoxChest != null)
                    {
                        // The chest prefab is picked by type through GetChestGameObject, and its
                        // Chest component goes into the slot before Init receives the remaining
                        // open time, the current mode and the slot index.
                        GameObject chest = GetChestGameObject(dataBoxChest.ChestData.Type);
                        ChestBox.Chest realChest = chest.GetComponent<ChestBox.Chest>();
                        slot.AddChest(realChest);

                        realChest.Init(dataBoxChest.ChestData.TimeToOpen, dataBoxChest.CurrentMode, count);
                    }
                });
            };
            // Positions are computed once here and captured by the tween lambdas below, so the in
            // and out animations use the same targets.
            Vector3 leftAspBox = GetPosByAspect(_boxHolder.InPos4x3, _boxHolder.InPos16x9);
            Vector3 inPosPlate = GetPosByAspect(_plate.InPos4x3, _plate.InPos16x9);
            Vector3 inPosFightBtn = GetPosByAspect(_fightBtn.InPos4x3, _fightBtn.InPos16x9);

            // Two in-tweens: the box holder over 0.25 s with easeOutSine, and the plate over 0.35
            // s with easeOutBack. Each moves its object with Vector3.Lerp, where val 0 is OutPos
            // and 1 is the computed in-position.
            List<ABaseCommand> animList_in = new List<ABaseCommand>
            {
                new TweenFuncComm.TweenFuncCommand(_boxHolder.MovingObect, () =>
                {
                    // Runs as the box holder starts moving in: chests are rebuilt first, then
                    // pending step rewards decide which panel shows.
                    _updateChestPanel();

                    // Step rewarding is on when more than one step is queued, or when a single
                    // step's XP_to reaches CurrBarLength. Example: a single step with XP_to 100
                    // and bar length 100 plays the reward panel; with XP_to 80 it does not.
                    var currIsStepRewarding = false;
                    var stepList = SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress
                        .StepRewards;

                    if (stepList.Count > 0)
                    {
                        if (stepList.Count > 1)
                        {
                            currIsStepRewarding = true;
                        }
                        else
                        {
                            if (stepList[0].XP_to >= stepList[0].CurrBarLength)
                                currIsStepRewarding = true;
                        }
                    }

                    _chestPanel.SetActive(!currIsStepRewarding);
                    _stepRewardPanel.gameObject.SetActive(currIsStepRewarding);

                    // The transparent blocker stops input while StepUpgrades plays the steps;
                    // OnEventHandler turns it off on Process_End.
                    if (currIsStepRewarding)
                    {
                        _blockScreenGO.SetActive(true);
                        _blockScreenGO.GetComponent<Image>().color = Color.clear;
                        _stepRewardPanel.ShowData();
                    }
                    else
                    {
                        // A single step that does not fill the bar is copied into a new
                        // StepRewardData. The saved list is then emptied, so the next in-animation
                        // finds no steps, and only the XP bar animation and the reward hand-out
                        // run.
                        if (stepList.Count > 0)
                        {
                            Database.PlayerData.StepRewardData reward = new Database.PlayerData.StepRewardData
                            {
                                ArmorCards = stepList[0].ArmorCards,
                                CurrBarLength = stepList[0].CurrBarLength,
                                Reward_Crystels = stepList[0].Reward_Crystels,
                                Reward_Gold = stepList[0].Reward_Gold,
                                Reward_Life = stepList[0].Reward_Life,
                                WeaponCards = stepList[0].WeaponCards,
                                XP_from = stepList[0].XP_from,
                                XP_to = stepList[0].XP_to,
                            };
                            stepList.Clear();
                            _stepRewardPanel.XpBarUpdate(reward);
                        }
                    }
                }, val =>
                {
                    _boxHolder.MovingObect.transform.localPosition =
                        Vector3.Lerp(_boxHolder.OutPos, leftAspBox, val);
                }, () => { }, 0, 1f, 0.25f, iTween.EaseType.easeOutSine),
                new TweenFuncComm.TweenFuncCommand(_plate.MovingObect, () => { _plateWarrior.RefreshEquip(); },
                    val =>
                    {
                        _plate.MovingObect.transform.localPosition =
                            Vector3.Lerp(_plate.OutPos, inPosPlate, val);
                    }, () => { }, 0, 1f, 0.35f, iTween.EaseType.easeOutBack),
            };

            // One out-tween moves both the plate and the box holder from their in-positions back
            // to OutPos over 0.15 s with easeInBack.
            List<ABaseCommand> animList_out = new List<ABaseCommand>
            {
                new TweenFuncComm.TweenFuncCommand(_plate.MovingObect, () => { },
                    val =>
                    {
                        _plate.MovingObect.transform.localPosition =
                            Vector3.Lerp(inPosPlate, _plate.OutPos, val);
                        _boxHolder.MovingObect.transform.localPosition =
                            Vector3.Lerp(leftAspBox, _boxHolder.OutPos, val);
                    }, () => { }, 0, 1f, 0.15f, iTween.EaseType.easeInBack),
            };

            CommandsInit(animList_in, animList_out);
        }

        /// <summary>
        /// Maps each of the three chest types to its prefab path under the resources folder and
        /// returns the object the factory gives; any other type returns null.
        /// </summary>
        private GameObject GetChestGameObject(ChestBoxesType chestType)
        {
            switch (chestType)
            {
                case ChestBoxesType.TYPE1:
                {
                    return SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources(
                        "Others/Chests/ChestType1");
                }
                case ChestBoxesType.TYPE2:
                {
                    return SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources(
                        "Others/Chests/ChestType2");
                }
                case ChestBoxesType.TYPE3:
                {
                    return SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources(
                        "Others/Chests/ChestType3");
                }
                default:
                    return null;
            }
        }

        void OnEnable()
        {
            // The fight and lobby buttons both carry a FightBtn component and share
            // OnEventHandler. Each registration sits in its own try, so an exception in one still
            // lets the rest subscribe.
            try
            {
                _fightBtn.MovingObect.GetComponent<FightBtn>().AddEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                _lobbyBtn.MovingObect.GetComponent<FightBtn>().AddEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                _stepRewardPanel.AddEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_TimingRefresh, OnStreamEvent);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes the same four listeners that OnEnable adds, each in its own try.
        /// </summary>
        void OnDisable()
        {
            try
            {
                _fightBtn.MovingObect.GetComponent<FightBtn>().RemoveEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                _lobbyBtn.MovingObect.GetComponent<FightBtn>().RemoveEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                _stepRewardPanel.RemoveEventListener(OnEventHandler);
            }
            catch (Exception e)
            {
            }

            try
            {
                GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_TimingRefresh, OnStreamEvent);
            }
            catch (Exception e)
            {
            }
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            // QuickMode is the opposite of the button's UseLobby flag. Quick mode fixes the match
            // to single TDM with 5 bots and 240-second rounds on Aztec, and logs the fast-battle
            // event; lobby mode keeps the current settings. In both cases the event is
            // re-dispatched only from the loader's callback.
            if (sender is FightBtn)
            {
                Settings.QuickMode = !(sender as FightBtn).UseLobby;
                if (Settings.QuickMode)
                {
                    Settings.CurrentGameMode = SelectedGameType.SingleMode_TDM;
                    Settings.TotalBots = 5;
                    Settings.RoundSeconds = 240;
                    Settings.CurrentMap = MapGame.Aztec;
                    SingletonMonoBehaviour<FirebaseAnal>.Instance.LogEvent(FirebaseAnal.FBEventType.FastBattleBots);
                }

                SingletonMonoBehaviour<MySceneLoader>.Instance.ActivateLoader(() => { DispatchEvent(e); });
            }

            // Only a Process_End from StepUpgrades swaps the panels; a FightBtn sender is already
            // handled above.
            if (e.EnumType.Equals(DispatchedType.Process_End))
            {
                if (sender is StepUpgrades)
                {
                    // The chest panel's scale is saved, set to zero, and the panel is activated.
                    // After the step panel shrinks over 0.25 s, the chest panel grows back to the
                    // saved scale over 0.45 s and the blocker is removed.
                    Vector3 remScale = _chestPanel.transform.localScale;
                    _chestPanel.transform.localScale = Vector3.zero;
                    _chestPanel.gameObject.SetActive(true);
                    iTween.ScaleTo(_stepRewardPanel.gameObject, iTween.Hash(
                        "scale", Vector3.zero,
                        "time", 0.25f,
                        "easetype", iTween.EaseType.easeOutSine,
                        "oncomplete", new Action<object>(val =>
                        {
                            iTween.ScaleTo(_chestPanel.gameObject, iTween.Hash(
                                "scale", remScale,
                                "time", 0.45f,
                                "easetype", iTween.EaseType.easeOutBack));
                            _blockScreenGO.SetActive(false);
                        })));
                }
            }
        }

        void OnStreamEvent(BaseEvent e)
        {
            if (e.Type.Equals(DispatchedType.Global_TimingRefresh))
            {
                // The delegate exists only after Init, so a timing event that arrives before it is
                // ignored.
                if (_updateChestPanel != null)
                    _updateChestPanel();
            }
        }
    }
}
