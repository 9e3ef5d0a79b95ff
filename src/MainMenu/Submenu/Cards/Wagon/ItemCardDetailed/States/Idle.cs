/*
 * The waiting state of the card detail view. It listens for the upgrade button and removes that
 * listener in Disabled, so each visit keeps one handler. On a press it restarts the level-up
 * effect and asks FirebaseRDB to upgrade either the weapon card or the armor card, depending on
 * the owner's flag. It then dispatches a Refresh event up to the parent with the card reference
 * and the flag, and moves to the matching builder state. That builder redraws the view from the
 * card reference and ends by entering Idle again.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States
{      //===================================================
    internal class Idle : ABase_CardDetailed
    {      
        //----------------------------------------------------------
        public Idle(CardDetailed item) : base(item) {}
        //----------------------------------------------------------
        public override void Disabled()
        {
            // This removes the handler that Enabled adds, so the button does not build up
            // duplicate upgrade calls.
            StateOwner.BtnUpgrade.onClick.RemoveListener( OnUpdateCall );
        }
        //----------------------------------------------------------
        public override void Enabled()
        {
            StateOwner.BtnUpgrade.onClick.AddListener( OnUpdateCall );
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //----------------------------------------------------------
        private void OnUpdateCall()
        {
            // The effect is turned off now and back on inside the coroutine started on the owner,
            // so it replays even if it was already active.
            StateOwner.FX_LevelUp.SetActive( false );
                              StateOwner.StartCoroutine( Utils.Utils.FramedMethod( () => {
                                  StateOwner.FX_LevelUp.SetActive( true );
                              } ) );

            // The flag chooses between the weapon path and the armor path for the upgrade, the
            // event and the rebuild.
            if(StateOwner.FLAG_WeaponCard) {
                SingletonEMonoBehaviour<FirebaseRDB>.Instance.UpgradeCardToNextLevel( StateOwner.CardWeaponReference );
                // Receivers read these parameters by position: the event type, then the card
                // reference, then the flag.
                StateOwner.DispatchEvent( new ERespond(
                    DispatchedType.CompositeCall_OnChildAction, new Pack {
                        Parameters = new object[] {
                            WagonItemEventTypes.Refresh,
                            StateOwner.CardWeaponReference,
                            StateOwner.FLAG_WeaponCard
                        }
                    })
                );
                // Builder rereads the card reference to refresh the level, progress and price,
                // then returns to Idle.
                GotoState<Builder>();
            } else {
                SingletonEMonoBehaviour<FirebaseRDB>.Instance.UpgradeArmorCardToNextLevel( StateOwner.CardArmorReference );
                StateOwner.DispatchEvent( new ERespond(
                    DispatchedType.CompositeCall_OnChildAction, new Pack {
                        Parameters = new object[] {
                            WagonItemEventTypes.Refresh,
                            StateOwner.CardArmorReference,
                            StateOwner.FLAG_WeaponCard
                        }
                    })       
                );
                // BuilderArmor does the same for armor cards and then returns to Idle.
                GotoState<BuilderArmor>();
            }            
        }
        //===================================================
    }
}
