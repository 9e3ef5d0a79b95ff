/*
 * Short recoil state entered from Idle with the shot pack: it plays "Recoil_01", returns to Idle
 * after 0.1 s with the same pack, and for the local human player tells the attack control view
 * that reloading is possible.
 */
using UnityEngine;
using eSavca.Utils.Singletons;
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    internal class Shot : AAttackBasicState
    {
        private Pack _shotData;
        public Shot(AttackController item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            _shotData = data;
            StateOwner.BodyArmature.animation.FadeIn("Recoil_01", -1f, -1, 0, "attack", DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
            // The coroutine runs on the controller, and passing data on gives Idle's Enabled(Pack)
            // its element 0.
            StateOwner.StartCoroutine(Utils.Utils.SecondsMethod(0.1f, () => { GotoState<Idle>(data); }));
            if (StateOwner.PhotonIsMine && !StateOwner.IsBotPlayer)
            {
                Utils.Singletons.SingletonPhotonPunBehaviour<GameplayCore.Managers.LevelManager>.Instance.AttackCtrlView.OnCanReload();
            }
        }
    }
}
