/*
 * Holds the aiming and firing loop shared by every bot state, plus the terminal Death state. Each
 * frame a counter climbs toward a random limit. When it passes that limit, the AimController is
 * asked for a target among the local warrior and the bots, and a hit triggers an attack and a
 * random burst length. Between checks, non-bazooka weapons keep attacking while the burst lasts.
 * Death clears both sticks and overrides the frame update, so a dead bot no longer aims or fires.
 */
#region

using System;
using System.Collections.Generic;
using eSavca.Observer;
using eSavca.StateMachine;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using Utils.Singletons;
using Random = UnityEngine.Random;

#endregion

namespace Bots.Behaviour.States
{
    public abstract class ABase_BotBehaviour : ABaseState<BotBehaviour, ABase_BotBehaviour, IBase_BotBehaviour>, IBase_BotBehaviour
    {
        protected bool _aiming;
        private int _countFrame, _frameContinueFire;
        /// <summary>
        /// Starts at 0, so the very first OnFrameUpdate (counter 1 &gt; 0) already reaches the
        /// aiming check.
        /// </summary>
        int _randomWall;

        public ABase_BotBehaviour(BotBehaviour item)
            : base(item)
        {
        }

        public virtual void OnFrameUpdate()
        {
            _countFrame++;
            if(_countFrame > _randomWall)
            {
                _countFrame = 0;
                // Random.Range with ints excludes the maximum, so a bazooka waits 20–49 frames
                // before the next check and other weapons wait 0–14.
                if(this.StateOwner.Weapon == WeaponType.Bazooka)
                    this._randomWall = Random.Range(20,50);
                else
                    this._randomWall = Random.Range(0, 15);

                var outDir = new UnityEngine.Vector2();
                // The last argument is true whenever the bot's left stick is non-zero, meaning the
                // bot is currently moving.
                _aiming = this.StateOwner.HostPlayer.AimController
                    .AutoAiming(new List<ABasePlayer>() { LevelManager.Instance.Game.MyWarrion},
                        LevelManager.Instance.Game.BotPlayers, this.StateOwner.HostPlayer,
                        ref outDir, (StateOwner.LeftJoystick != UnityEngine.Vector2.zero) );

                if (_aiming)
                {
                    if (this.StateOwner.Weapon == WeaponType.Bazooka)
                        outDir.y += ((1.0f - outDir.y) * 0.25f);

                    StateOwner.HostPlayer.BotAction_Attack();
                    // Sets 20–69 frames of follow-up fire, which the else branch spends one frame
                    // at a time.
                    _frameContinueFire = Random.Range(20, 70);
                }
            }
            else if(_frameContinueFire > 0 && this.StateOwner.Weapon != WeaponType.Bazooka)
            {
                StateOwner.HostPlayer.BotAction_Attack();
                _frameContinueFire--;
            }
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void OnDeath()
        {

        }
    }

    class Death : ABase_BotBehaviour
    {
        public Death(BotBehaviour item)
            : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // The chained assignment zeroes the right stick and then the left stick, so the host
            // player sees no input from then on.
            StateOwner.RightJoystick = StateOwner.LeftJoystick = UnityEngine.Vector2.zero;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
        }
    }
}
