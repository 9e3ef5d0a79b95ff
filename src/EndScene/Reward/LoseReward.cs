/*
 * Builds the end-of-match reward screen from the temporary reward and step rewards held by
 * ProfManager. Start sums the experience, then picks a bonus: a chest if a chest slot is free,
 * otherwise a gold and experience bonus. It records that choice in a Pack returned by
 * GetAddRewird. Update then counts the gold, experience and reputation labels up from zero with
 * staggered starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Database.PlayerData;
using eSavca.Observer;
using EndScene.Reward.AdditionalReward;
using eSavca.Utils;
using eSavca.Utils.Singletons;

namespace EndScene.Reward
{
    public class LoseReward : MonoBehaviour, IAddReward
    {
        [SerializeField] private Text _goldReward;
        [SerializeField] private Text _expReward;
        [SerializeField] private Text _raitingReward;

        [SerializeField] private AddReward_GoldExp _addRewardController;
        [SerializeField] private AddReward_Chest _addRewardChestController;

        private int _gold;
        private int _xp;
        private int _reputation;

        private float _timeGold;
        private float _timeXp;
        private float _timeRep;

        /// <summary>
        /// Pack parameters are ordered gold, experience, chest type. This zero/None default is what
        /// GetAddRewird returns if called before Start replaces it.
        /// </summary>
        Pack _addRewardPack = new Pack()
            { Parameters = new object[] { 0, 0, ChestBoxesType.None }};

        public Pack GetAddRewird()
        {
            return _addRewardPack;
        }

        // Start is called before the first frame update
        void Start()
        {
            RewardData reward = ProfManager.Instance.DataGameProgress.TempReward;
            int addXp = 0;
            List<StepRewardData> steps = ProfManager.Instance.DataGameProgress.StepRewards;
            // Experience is the sum of each step's span. For example, steps 100→150 and 150→180
            // give 50 + 30 = 80.
            steps.Each((StepRewardData step, int count) =>
            {
                addXp += step.XP_to - step.XP_from;
            });
            
            _gold = reward.Currency[CurrencyType.Gold];
            _reputation = reward.Currency[CurrencyType.Reputation];
            _xp = addXp;


            // Negative start times act as delays because Lerp clamps t to 0..1. Gold holds at 0
            // for 1 s and then counts up over 1 s, experience starts at 1.5 s, and reputation
            // starts at 2 s.
            _timeGold = -1;
            _timeXp = -1.5f;
            _timeRep = -2;

            // A free chest slot offers a TYPE1 chest with zero gold and experience. Otherwise the
            // bonus uses the gold and experience just earned.
            if (ProfManager.Instance.DataGameProgress.HasEmptyChestSlot())
            {
                _addRewardController.gameObject.SetActive(false);
                _addRewardChestController.gameObject.SetActive(true);

                _addRewardChestController.Init(ChestBoxesType.TYPE1);
                _addRewardPack = new Pack()
                { Parameters = new object[] { 0, 0, _addRewardChestController.Chest } };
            }
            else
            {
                _addRewardController.gameObject.SetActive(true);
                _addRewardChestController.gameObject.SetActive(false);

                _addRewardController.Init(_gold, _xp);
                _addRewardPack = new Pack()
                { Parameters = new object[] { _addRewardController.Gold, _addRewardController.Xp, ChestBoxesType.None } };
            }

            // Zero or negative reputation is shown in red, and only a gain is green.
            _raitingReward.color = _reputation > 0 ? Color.green : Color.red;
        }

        // Update is called once per frame
        void Update()
        {
            _timeGold += Time.deltaTime;
            _timeXp += Time.deltaTime;
            _timeRep += Time.deltaTime;

            // The displayed value is floored. For example, 50 gold at t = 0.5 shows "25".
            _goldReward.text = Mathf.FloorToInt(Mathf.Lerp(0, _gold, _timeGold)).ToString();
            _expReward.text = Mathf.FloorToInt(Mathf.Lerp(0, _xp, _timeXp)).ToString();
            // The plus sign is added only for gains, while losses get their minus sign from
            // ToString.
            _raitingReward.text = (_reputation > 0 ? "+" : string.Empty) + Mathf.FloorToInt(Mathf.Lerp(0, _reputation, _timeRep)).ToString();
        }
    }

}
