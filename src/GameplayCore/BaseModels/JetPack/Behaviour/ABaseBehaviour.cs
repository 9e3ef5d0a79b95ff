/*
 * Base class for the jetpack's states, each one wrapping the AJetPack as StateOwner. Every
 * IBaseBehaviour call does nothing by default, so each state overrides only the events it reacts
 * to, and all states share UpdateViewData to show the fuel level.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.JetPack;
using UnityEngine.UI;
using UnityEngine;

namespace GameplayCore.BaseModels.JetPack.Behaviour
{
    public abstract class ABaseBehaviour : ABaseState<AJetPack, ABaseBehaviour, IBaseBehaviour>, IBaseBehaviour
    {
        public ABaseBehaviour(AJetPack item) : base(item)
        {

        }

        #region IBaseBehaviour methods
        public virtual void RPC_Off()
        {
        }

        public virtual void RPC_On()
        {
        }

        public virtual void OnFrameUpdate(float joystickHorizontalValue, float joystickVerticalValue)
        {
        }

        public virtual void ToSleep()
        {
        }

        public virtual void ToWakeUp()
        {
        }

        public virtual bool IsSleeping()
        {
            return false;
        }
        #endregion

        public virtual void UpdateViewData(float currentFuelValue)
        {
            // Fuel runs on a 0 to 100 scale, and 0.01 maps it to 0 to 1, so 50 fuel gives a fill
            // of 0.5 and a colour halfway between red and white.
            StateOwner.SpriteJetPack.color = Color.Lerp(Color.red, Color.white, (currentFuelValue * 0.01f));

            if (StateOwner.HostPlayer.photonView != null && StateOwner.HostPlayer.photonView.isMine)
            {
                StateOwner.UI_FuelGasImg.fillAmount = currentFuelValue * 0.01f;
                StateOwner.UI_FuelGasImg.color = Color.Lerp(Color.red, Color.white, (currentFuelValue * 0.01f));

                // The fuel canvas is visible only while fuel is below 100, and only on the owning
                // client.
                if (currentFuelValue >= 100 && StateOwner.UI_CanvasGameObj.activeSelf)
                {
                    StateOwner.UI_CanvasGameObj.SetActive(false);
                }
                if (currentFuelValue < 100 && !StateOwner.UI_CanvasGameObj.activeSelf)
                {
                    StateOwner.UI_CanvasGameObj.SetActive(true);
                }
            }
        }
    }
}
