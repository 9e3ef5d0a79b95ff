/*
 * Plays queued step rewards on the home screen. ShowData copies the saved step list and queues one
 * timed command per step on a linear command manager; each command shows the XP bar, and all but
 * the last also count gold, crystals and life up from zero. Each shown step is removed from the
 * saved list and progress is saved. XpBarUpdate puts the step's XP and currency into the temporary
 * reward and takes it. The final command dispatches Process_End, which the home submenu uses to
 * swap back to the chest panel.
 */
using System.Collections.Generic;
using Database.PlayerData;
using eSavca.Command.Liniar;
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.Utils.Singletons;
using UnityEngine;
using Utils.Command;

namespace MainMenu.Submenu.Home.Warrior
{
    class StepUpgrades : EMonoBehaviour
    {
        [SerializeField] private UIWarriorData _uiWarriorXP;
        [SerializeField] private TextMesh _goldTF;
        [SerializeField] private TextMesh _crystalTF;
        [SerializeField] private TextMesh _healthTF;

        /// <summary>
        /// Counters start at zero before the first step counts them up.
        /// </summary>
        private void Awake()
        {
            _goldTF.text = "0";
            _crystalTF.text = "0";
            _healthTF.text = "0";
        }

        public void ShowData()
        {
            List<StepRewardData> steps =
                SingletonEObject<ProfManager>.Instance.DataGameProgress.StepRewards;

            // The copy holds the field values, so the commands can keep reading steps after the
            // saved list shrinks.
            List<StepRewardData> stepsCopy = new List<StepRewardData>();
            for (int i = 0; i < steps.Count; i++)
            {
                stepsCopy.Add(new StepRewardData()
                {
                    ArmorCards = steps[i].ArmorCards,
                    CurrBarLength = steps[i].CurrBarLength,
                    Reward_Crystels = steps[i].Reward_Crystels,
                    Reward_Gold = steps[i].Reward_Gold,
                    Reward_Life = steps[i].Reward_Life,
                    WeaponCards = steps[i].WeaponCards,
                    XP_from = steps[i].XP_from,
                    XP_to = steps[i].XP_to,
                });
            }

            LiniarCommandManager<CommandHelper> commandManager = new LiniarCommandManager<CommandHelper>("StepRewarding", true);
            int gold=0, crystals=0, life=0;
            // Every step except the last gets a command. Each command reads the head of stepsCopy,
            // and its tween's onstart removes that head from both lists, so the next command reads
            // the next step. Example: with three steps, two such commands run, then the closing
            // command shows the third.
            for (int i = 0; i < stepsCopy.Count-1; i++)
            {
                commandManager.Add(new ActionCommand(() =>
                {
                    int index = 0;
                    gold = stepsCopy[index].Reward_Gold;
                    crystals = stepsCopy[index].Reward_Crystels;
                    life = stepsCopy[index].Reward_Life;
                    XpBarUpdate(stepsCopy[index]);
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", 0f,
                        "to", 1f,
                        "easetype", iTween.EaseType.linear,
                        "time", 1f,
                        "delay", 1.5f,
                        "onstart", new System.Action<object>(val =>
                        {
                            steps.RemoveAt(0);
                            SingletonEObject<ProfManager>.Instance.Save();
                            stepsCopy.RemoveAt(0);
                        }),
                        "onupdate", new System.Action<object>(val =>
                        {
                            // val runs from 0 to 1, so each label counts from 0 to its reward,
                            // floored; gold 250 at val 0.5 shows 125.
                            _goldTF.text = Mathf.FloorToInt(Mathf.Lerp(0, gold, (float) val)).ToString();
                            _crystalTF.text = Mathf.FloorToInt(Mathf.Lerp(0, crystals, (float) val)).ToString();
                            _healthTF.text = Mathf.FloorToInt(Mathf.Lerp(0, life, (float) val)).ToString();
                        }),
                        "oncomplete", new System.Action<object>(val =>
                        {
                            SingletonEObject<ProfManager>.Instance.DataGameProgress.ShareCurrency(CurrencyType.Gold);
                            SingletonEObject<ProfManager>.Instance.DataGameProgress.ShareCurrency(CurrencyType.Crystals);
                        })
                    ));
                }, 4f));
            }

            // The last step only updates the XP bar and removes one more entry from the saved
            // list; it has no counter tween. HomeSubmenu calls ShowData only when at least one
            // step is queued.
            commandManager.Add(new ActionCommand(() =>
            {
                XpBarUpdate(stepsCopy[stepsCopy.Count - 1]);
                steps.RemoveAt(0);
                SingletonEObject<ProfManager>.Instance.Save();
            }, 3f));
            commandManager.Add(new ActionCommand(Done));
        }

        public void XpBarUpdate(StepRewardData step)
        {
            Database.PlayerData.RewardData reward =
                SingletonEObject<ProfManager>.Instance.DataGameProgress.TempReward;

            // XP gained is XP_to minus XP_from, floored, so 40 to 100 gives 60. TakeReward(true)
            // then applies the reward filled here.
            reward.XP = Mathf.FloorToInt(step.XP_to - step.XP_from);
            reward.Currency[CurrencyType.Gold] = step.Reward_Gold;
            reward.Currency[CurrencyType.Crystals] = step.Reward_Crystels;

            _uiWarriorXP.AnimatedShow(Mathf.FloorToInt(step.XP_from), Mathf.FloorToInt(step.XP_to),
                step.CurrBarLength);
            SingletonEObject<ProfManager>.Instance.DataGameProgress.TakeReward(true);
        }

        private void Done()
        {
            DispatchEvent(new ERespond(DispatchedType.Process_End, null));
        }
    }
}
