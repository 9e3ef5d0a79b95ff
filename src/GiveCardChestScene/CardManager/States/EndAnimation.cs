/*
 * Final card state: waits for the tap button to finish, then either returns the card to Idle or,
 * for the last card, fades the screen to black and loads the Main scene. Parameters arrive as {
 * lastCard, noWait }. When noWait is set, the tap step is skipped and the handler runs at once.
 */
using CardService = GiveCardChestScene.CardManager.CardController;
using eSavca.Observer;
using GiveCardChestScene.TapManager;
using Database;
using UnityEngine.SceneManagement;

namespace GiveCardChestScene.CardManager.States
{
    internal class EndAnimation : ABase_card
    {
        private bool _lastCard;
        public EndAnimation(CardService item)
            : base(item)
        { }

        public override void Disabled()
        {
            // Unsubscribing on exit stops later Process_End events from the tap controller from
            // re-running this handler; its Idle state raises them on clicks.
            StateOwner.TapCtrl.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled() { }
        public override void Enabled(Pack data)
        {
            var noWait = (bool)((object[])data.Parameters)[1];
            _lastCard = (bool)((object[])data.Parameters)[0];

            if (!noWait)
            {
                StateOwner.TapCtrl.AddEventListener(OnEventHandler);
                // The button label is localization entry 25 for the last card and 24 otherwise.
                StateOwner.TapCtrl.BringBtnToState(_lastCard == true ? Localizator.LocalizationDictionary[Settings.CurrentLanguage][25] : Localizator.LocalizationDictionary[Settings.CurrentLanguage][24]);
                if (_lastCard)
                {
                    // Passing true includes inactive children. Only emission is turned off, so
                    // particles already emitted can finish.
                    var particles = StateOwner.EffectFullChest.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);
                    foreach (var particle in particles)
                    {
                        var emition = particle.emission;
                        emition.enabled = false;
                    }
                }
            }
            else
                OnEventHandler(null, new ERespond(DispatchedType.Process_End));
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.Process_End:
                    // ActionState listens for this Process_End from the card controller and uses
                    // it to mark the current gift command finished.
                    StateOwner.DispatchEvent(new ERespond(DispatchedType.Process_End));
                    if (_lastCard)
                    {
                        StateOwner.DarkScreenLoading.SetActive(true);
                        var imgDark = StateOwner.DarkScreenLoading.GetComponent<UnityEngine.UI.Image>();
                        var color = UnityEngine.Color.black;
                        // Tweens the overlay alpha from 0 to 1 over 0.5 s linearly, writing black
                        // with that alpha on each update. The scene loads only after the fade
                        // completes.
                        iTween.ValueTo(imgDark.gameObject, iTween.Hash(
                            "from", 0f,
                            "to", 1f,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.linear,
                            "onupdate", (System.Action<object>)((val) =>
                            {
                                color.a = (float)val;
                                imgDark.color = color;
                            }),
                            "oncomplete", (System.Action<object>)((val) =>
                            {
                                SceneManager.LoadSceneAsync("Main");
                            })
                        ));
                    }
                    else
                        GotoState<Idle>();
                    break;
            }
        }
    }
}
