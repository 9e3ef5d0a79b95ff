/*
 * Shows the win reward after a battle. On Start it reads the pending reward from the profile's
 * game progress and adds up the XP across the stored level-step records. It then either pops in
 * the chest that was won or fades in a no-slot notice. Update counts the gold, XP and reputation
 * text up from zero, each one starting a little later than the one before. The same gold and XP
 * values are passed to the additional-reward controller, and GetAddRewird packs that controller's
 * values for the scene controller's video bonus.
 */
using Database;
using Database.PlayerData;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Database.Utils;
using static Database.ChestBoxDatabase;
using eSavca.Utils;
using EndScene.Reward.AdditionalReward;
using EndScene.Reward;

namespace EndScene.Reward
{
    public class WinRewardPanel : MonoBehaviour, IAddReward
    {
        [SerializeField] private Text _goldReward;
        [SerializeField] private Text _expReward;
        [SerializeField] private Text _raitingReward;
        [SerializeField] private Image _chestContainerIMG;
        [SerializeField] private Image _chestNoSlotIMG;
        [SerializeField] private Text _chestMsg;
        [SerializeField] private AddReward_GoldExp _addRewardController;
        /// <summary>
        /// Target values that Update counts up to, fixed once in Start.
        /// </summary>
        private int _gold;
        private int _xp;
        private int _reputation;

        /// <summary>
        /// Elapsed seconds used as the Lerp factor. Mathf.Lerp clamps this factor to 0..1, so a
        /// negative start keeps the shown number at 0 until the timer passes zero, then reaches the
        /// target one second later.
        /// </summary>
        private float _timeGold;
        private float _timeXp;
        private float _timeRep;

        /// <summary>
        /// The Parameters order must stay gold, XP, chest, because SceneController casts index 0
        /// and 1 to int and index 2 to ChestBoxesType. This panel always offers no extra chest.
        /// </summary>
        public Pack GetAddRewird()
        {
            return new Pack
            {
                Parameters = new object[] { _addRewardController.Gold, _addRewardController.Xp, ChestBoxesType.None }
            };
        }

        void Start()
        {
            RewardData data = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempReward;
            int addXp = 0;
            var stepReward = SingletonEObject<ProfManager>.Instance.DataGameProgress.StepRewards;

            // Each step adds XP_to - XP_from. For example, steps 40→100 and 0→30 give 60 + 30 = 90
            // XP gained.
            Utilities.Each(stepReward, (StepRewardData step,int count) =>
            {
                addXp += (step.XP_to - step.XP_from);
            });

            _gold = data.Currency[CurrencyType.Gold];
            _reputation = data.Currency[CurrencyType.Reputation];
            _xp = addXp;

            // Staggered starts: gold begins counting after 1 s, XP after 1.5 s and reputation
            // after 2 s, and each is complete one second after its start.
            _timeGold = -1.0f;
            _timeXp = -1.5f;
            _timeRep = -2.0f;

            
                // The chest is shown only when one was won and a slot is free. The else branch
                // runs both when no chest was won and when every slot is full.
                if (data.Chest != ChestBoxesType.None && SingletonEObject<ProfManager>.Instance.DataGameProgress.HasEmptyChestSlot())
                {
                    /// Empty slot
                    ChestBoxStruct struct_ = DataUtils.GetChestBoxData(data.Chest);
                    ChestBoxSprite _spriteStruct = DataUtils.GetChestBoxSpriteData(data.Chest);

                    _chestContainerIMG.sprite = _spriteStruct.ChestSprite;
                    _chestMsg.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][struct_.BoxNameID];

                    // The chest starts at zero scale so that the tween can grow it in after a 0.5
                    // s delay. easeOutBack makes it overshoot slightly before it settles at 1.
                    _chestContainerIMG.transform.localScale = Vector3.zero;

                    iTween.ScaleTo(_chestContainerIMG.gameObject, iTween.Hash(
                        "scale", Vector3.one,
                        "delay", 0.5f,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutBack
                    ));

                    _chestNoSlotIMG.color = Color.clear;
                }
                else
                {
                    _chestNoSlotIMG.color = Color.clear;
                    _chestContainerIMG.color = Color.clear;
                    _chestNoSlotIMG.transform.localScale = Vector3.one * 2.0f;
                    
                    // The value tweens from 2 to 1 over 0.5 s. Each update sets the scale to the
                    // value and the alpha to 2 - value, so at 2 the image is double size and
                    // invisible, and at 1 it is normal size and opaque.
                    iTween.ValueTo(_chestNoSlotIMG.gameObject, iTween.Hash(
                        "from", 2.0f,
                        "to", 1.0f,
                        "time", 0.5f,
                        "onupdate", (System.Action<object>)((object val) => {
                            _chestNoSlotIMG.transform.localScale = Vector3.one * (float)val;
                            _chestNoSlotIMG.color = new Color(1.0f, 1.0f, 1.0f, 2.0f-(float)val);
                        }),
                        "oncomplete",(System.Action<object>)((object val)=>
                        {
                            _chestMsg.text = "You have no free slot for new chest!";
                        })
                    ));
                }

            // Zero reputation counts as not positive and is shown in red.
            _raitingReward.color = _reputation > 0 ? Color.green : Color.red;
            _addRewardController.Init(_gold,_xp);
        }

        void Update()
        {
            _timeGold += Time.deltaTime;
            _timeXp += Time.deltaTime;
            _timeRep += Time.deltaTime;

            // FloorToInt drops the fraction. For example, gold 250 at a timer of 0.5 gives Lerp
            // 125, which shows as "125".
            _goldReward.text = Mathf.FloorToInt(Mathf.Lerp(0.0f, _gold, _timeGold)).ToString();
            _expReward.text = Mathf.FloorToInt(Mathf.Lerp(0.0f,_xp, _timeXp)).ToString();
            // Only positive values get a "+". Negative values already carry their own minus sign
            // from ToString.
            _raitingReward.text = (_reputation > 0 ? "+" :  string.Empty) + Mathf.FloorToInt(Mathf.Lerp(0.0f, _reputation, _timeRep)).ToString();
        }
    }
}
