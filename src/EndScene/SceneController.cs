/*
 * Drives the end-of-battle screen as a small state machine. Awake builds three states, lets only
 * the statistics state move to win or lose, and enables the statistics state first. The Continue
 * button forwards to whichever state is current. The Video button checks that a rewarded video is
 * ready, takes the current state's IAddReward, and registers end and cancel callbacks on the ad
 * controller before loading the ad scene. On completion the bonus is merged into the pending
 * reward, the level-step records are rebuilt from the user's XP and the XP progress table, and the
 * profile is saved and the reward taken.
 */
using eSavca.Observer;
using Database.PlayerData;
using UnityEngine;
using UnityEngine.SceneManagement;
using eSavca.Utils.Singletons;
using eSavca;
using Database;
using Factory;

namespace EndScene
{
    public class SceneController : MonoBehaviour, eSavca.StateMachine.IStateObject<EndScene.SceneStates.IBase_Scene>
    {
        [SerializeField] private GameObject _warriorStatisticsPanel;
        [SerializeField] private GameObject _winPanel;
        [SerializeField] private GameObject _losePanel;
        [SerializeField] private GameObject _continueBtn;
        [SerializeField] private GameObject _videoBtn;
        private SceneStates.IBase_Scene _currState;
        private SceneStates.IBase_Scene _prevState;

        /// Variables
        protected internal GameObject WarriorPanel { get { return _warriorStatisticsPanel; } }
        protected internal GameObject RewardWinPanel { get { return _winPanel; } }
        protected internal GameObject RewardLosePanel { get { return _losePanel; } }
        protected internal GameObject ContinueBtn { get { return _continueBtn; } }
        protected internal GameObject VideoBtn { get { return _videoBtn; } }

        public SceneStates.IBase_Scene CurrentState { get { return _currState; } set { _currState = value; } }
        public SceneStates.IBase_Scene PreviousState { get { return _prevState; } set { _prevState = value; } }

        void Awake()
        {

            var s0 = new SceneStates.WarriorStatistics(this);
            var s1 = new SceneStates.RewardWin(this);
            var s2 = new SceneStates.RewardLose(this);

            // Only the statistics state gets transitions, and the win and lose states get none.
            s0.AvailableStates = new SceneStates.ABase_Scene[2] {
                                   s1,s2
                               };

            s1.AvailableStates = null;
            s2.AvailableStates = null;

            // The first state is assigned and enabled directly rather than through a transition,
            // so PreviousState stays unset.
            _currState = s0;
            _currState.Enable();
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {

        }

        public void OnContinuePress()
        {
            if (_currState != null)
            {
                _currState.OnContinue();
            }

        }

        public void OnVideoPlayPress()
        {
            if (SingletonEMonoBehaviour<AppodealCtrl>.Instance.RewardVideo_Ready())
            {
                // The reward source is taken now, while the current state is still valid. The
                // statistics state inherits the base GetReward and yields null, so no bonus is
                // merged there.
                Reward.IAddReward addReward = _currState.GetReward();

                SingletonEMonoBehaviour<AppodealCtrl>.Instance.OnRewardVideoEndAction = () =>
                {
                    // Summing the existing steps gives the XP already earned this battle. The list
                    // is then cleared so it can be rebuilt from scratch with any bonus included.
                    int addXp = 0;
                    var stepReward = SingletonEObject<ProfManager>.Instance.DataGameProgress.StepRewards;

                    eSavca.Utils.Utilities.Each(stepReward, (StepRewardData step, int count) =>
                    {
                        addXp += (step.XP_to - step.XP_from);
                    });

                    stepReward.Clear();

                    if (addReward != null)
                    {
                        Pack _pack = addReward.GetAddRewird();

                        RewardData _reward = SingletonEObject<ProfManager>.Instance.DataGameProgress.TempReward;
                        // These casts rely on the Pack order of int gold, int XP and
                        // ChestBoxesType.
                        _reward.Currency[CurrencyType.Gold] += (int)_pack.Parameters[0];
                        addXp += (int)_pack.Parameters[1];
                        // A chest that was already won is kept, and the pack's chest is used only
                        // when none was won.
                        _reward.Chest = (_reward.Chest == ChestBoxesType.None ? (ChestBoxesType)_pack.Parameters[2] : _reward.Chest);
                    }


                    int currXP = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP;
                    int nextXP = 0;
                    // endXP is the user's stored XP plus battle XP plus bonus XP.
                    int endXP = currXP + addXp;
                    XpProgressDatabase dataBase = (XpProgressDatabase)SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.XpProgress);
                    // Levels are walked in order. Each XPLimit is a cumulative threshold, and the
                    // previous level's limit (0 for the first level) is where this level's bar
                    // starts.
                    eSavca.Utils.Utilities.Each(dataBase.Data, (XpProgressDatabase.LevelData item, int count) =>
                    {
                        // Fully crossed level: if the user was still below its limit, a full-step
                        // record is added from the user's offset inside the level (or 0) to the
                        // level length, with the level rewards. currXP is then set to the limit so
                        // the next level starts at its beginning.
                        if (endXP >= item.XPLimit)
                        {
                            if (currXP < item.XPLimit)
                            {
                                if (currXP > (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                                {
                                    nextXP = (currXP - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0));
                                }
                                else
                                {
                                    nextXP = 0;
                                }
                                currXP = item.XPLimit;
                                StepRewardData _temp = new StepRewardData();
                                _temp.XP_from = nextXP;
                                _temp.XP_to = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                                _temp.CurrBarLength = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                                _temp.Reward_Gold = item.Reward_Gold;
                                _temp.Reward_Crystels = item.Reward_Crystal;
                                _temp.Reward_Life = item.Supl_Health;

                                stepReward.Add(_temp);
                            }
                        }
                        else if (endXP >= (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                        {
                            nextXP = count > 0 ? (endXP - dataBase.Data[count - 1].XPLimit) : endXP;
                            StepRewardData _temp = new StepRewardData();
                            _temp.XP_from = (count > 0 ? (currXP - dataBase.Data[count - 1].XPLimit) : currXP);
                            _temp.XP_to = nextXP;
                            _temp.CurrBarLength = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                            _temp.Reward_Gold = 0;
                            _temp.Reward_Crystels = 0;
                            _temp.Reward_Life = 0;

                            stepReward.Add(_temp);
                        }
                    });

                    // Saves before the reward is taken, and both happen only after the video ends.
                    SingletonEObject<ProfManager>.Instance.Save();
                    SingletonEObject<ProfManager>.Instance.DataGameProgress.TakeReward(true);

                };

                // A cancelled video still takes the reward, but without the bonus or the rebuilt
                // steps.
                SingletonEMonoBehaviour<AppodealCtrl>.Instance.OnRewardVideoCancelAction = () =>
                {
                    SingletonEObject<ProfManager>.Instance.DataGameProgress.TakeReward(true);
                };


                // Loading this scene leaves the end scene; the callbacks above carry the rest of
                // the flow.
                SceneManager.LoadScene("Scenes/AppodealRewardVideo");

            }
        }
    }
}
