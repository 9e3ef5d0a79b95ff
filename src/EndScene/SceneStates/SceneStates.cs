/*
 * Defines the states of the end scene. The shared base takes the pending reward and loads Main on
 * Continue. The three concrete states switch the owner's panels on and off. The statistics state
 * overrides Continue: it shows an interstitial to non-buyers and then moves to win or lose based
 * on the pending reward's winner flag. The win and lose states keep the base Continue. GetReward
 * supplies the source for the video bonus: null by default, or the IAddReward component on the
 * active panel.
 */
using Database;
using Database.PlayerData;
using eSavca;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using Factory;
using EndScene.Reward;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EndScene.SceneStates
{
    public abstract class ABase_Scene : eSavca.StateMachine.ABaseState<SceneController, EndScene.SceneStates.ABase_Scene, EndScene.SceneStates.IBase_Scene>,IBase_Scene
    {
        public ABase_Scene(SceneController item) : base(item) { }

        public virtual void OnContinue()
        {
            // The reward is taken before Main is loaded, because this state object does not
            // outlive the scene change.
            SingletonEObject<ProfManager>.Instance.DataGameProgress.TakeReward(true);
            SceneManager.LoadScene("Main", LoadSceneMode.Single);
        }

        public virtual IAddReward GetReward()
        {
            return null;
        }
    }

    class RewardLose : ABase_Scene
    {
        public RewardLose(SceneController item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.WarriorPanel.SetActive(false);
            StateOwner.RewardWinPanel.SetActive(false);
            StateOwner.RewardLosePanel.SetActive(true);

            float value = 0;

            RectTransform continueBtnRT = StateOwner.ContinueBtn.GetComponent<RectTransform>();

            // The tween starts from the continue button's current x and slides it to -3.5, with y
            // held at -4.5. The video button is then placed at 3.5 on the same row.
            value = continueBtnRT.anchoredPosition.x;

            iTween.ValueTo(StateOwner.ContinueBtn.gameObject, iTween.Hash(
                   "from", value,
                   "to", -3.5f,
                   "time", 0.5f,
                   "easetype", iTween.EaseType.easeOutBack,
                   "onupdate", (Action<object>)((object val) =>
                   {
                       continueBtnRT.anchoredPosition = new Vector2((float)val,-4.5f);
                   })
               ));

            RectTransform videoBtnRT = StateOwner.VideoBtn.GetComponent<RectTransform>();
            videoBtnRT.anchoredPosition = new Vector2(3.5f, -4.5f);

        }

        public override void Enabled(Pack data)
        {
        }

        public override EndScene.Reward.IAddReward GetReward()
        {
            // Returns null if the lose panel has no IAddReward component. In that case the
            // controller's video callback skips the bonus merge.
            return StateOwner.RewardLosePanel.GetComponent<IAddReward>();
        }
    }

    class RewardWin : ABase_Scene
    {
        public RewardWin(SceneController item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.WarriorPanel.SetActive(false);
            StateOwner.RewardWinPanel.SetActive(true);
            StateOwner.RewardLosePanel.SetActive(false);

        }

        public override void Enabled(Pack data)
        {
        }

        public override EndScene.Reward.IAddReward GetReward()
        {
            return StateOwner.RewardWinPanel.GetComponent<IAddReward>();
        }
    }

    class WarriorStatistics : ABase_Scene
    {
        public WarriorStatistics(SceneController item) : base(item) { }

        public override void Disabled()
        {
            // Bots are cleared only when leaving statistics, after the scoreboard has listed them.
            Bots.BotManager.RemoveAllBots();
        }

        public override void Enabled()
        {
            StateOwner.WarriorPanel.SetActive(true);
            StateOwner.RewardWinPanel.SetActive(false);
            StateOwner.RewardLosePanel.SetActive(false);
            // The video button is hidden while statistics are shown.
            StateOwner.VideoBtn.SetActive(false);
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnContinue()
        {
            // A Buyer value of 0 gets an interstitial before the move to win or lose.
            if(SingletonEMonoBehaviour<FirebaseRDB>.Instance.Buyer == 0)
            {
                SingletonEMonoBehaviour<AppodealCtrl>.Instance.ShowInterstitial();
            }

            if (SingletonEObject<ProfManager>.Instance.DataGameProgress.TempReward.YouAreAWinner)
            {
                GotoState<EndScene.SceneStates.RewardWin>();
            }
            else
            {
                GotoState<EndScene.SceneStates.RewardLose>();
            }
        }
        
    }
}
