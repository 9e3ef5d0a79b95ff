/*
 * Base class for a Chest's states. Most of its hooks do nothing. By default, pressing a chest
 * opens the chest info modal window through the game event stream. The window receives the chest's
 * slot number, a callback that starts timed opening in whichever state is current, and a callback
 * that pays crystals to open the chest at once.
 */
using System;

using GameplayCore.UI.Core;
using eSavca.Observer;
using eSavca.StateMachine;
using Database.PlayerData;
using eSavca.Utils.Singletons;

namespace ChestBox.States
{
	public abstract class ABase_ChestState : ABaseState<Chest, ABase_ChestState, IBase_ChestState>, IBase_ChestState
	{
		public ABase_ChestState(Chest item) : base(item)
		{
		}

		public virtual void LaunchTiming () {
		}

		public virtual void OnFrameUpdate () {
		}

		public virtual void DoRefresh () {
		}

		public virtual void OnPressChest () {
			// The call goes through CurrentState rather than this, so it reaches whichever state
			// is active when the window button is pressed.
			Action untimedOpeningAction = () => {
                StateOwner.CurrentState.LaunchTiming();
            };
			
			Action<Action> openingPayCrystal = (additionalAction) => {
                SingletonEObject<ProfManager>.Instance.DataGameProgress.InstantOpenByCrystals(StateOwner.SlotNr, () => {
					StateOwner.CurrentState.DoRefresh();
					additionalAction?.Invoke();
				});
				StateOwner.CurrentState.DoRefresh();
			};

			eSavca.EventSystem.Streams.GameStream<DispatchedType>.DispatchEvent(
					DispatchedType.UI_ModalWindow_Open, new Pack ()
				{ Parameters = new object[]
				{
					UI_ModalWindow_Type.ChestBoxInfo,
					//action when windows were closed
					new Action(() => {}),
					// data for window
					new Pack ()
					{
						Parameters = new object[]
						{
							StateOwner.SlotNr,
							// action for begin timing process
							untimedOpeningAction,
							// action for pay by crystals process
							openingPayCrystal
						}
					}
				}
			});
		}

	}//ABase_ChestState
}
