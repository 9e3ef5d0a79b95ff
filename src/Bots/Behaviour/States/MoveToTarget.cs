/*
 * Drives a bot's joystick along a path of waypoints toward a target player, or toward a random
 * point when there is none. Enabled(Pack) reads the target and asks PathManager for a path. Each
 * frame the bot steers at the first waypoint, drops it when within 5 units, and falls back to Idle
 * when the path is used up, progress stalls, or a waypoint timer runs out.
 */
using System;
using System.Collections.Generic;
using eSavca.Observer;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.GameObj.BasicBehaviour;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Warrior.BasicBehaviour;
using GameplayCore.Managers;
using GameplayCore.Managers.PathController;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Bots.Behaviour.States
{
    internal class MoveToTarget : ABase_BotBehaviour
    {
        public MoveToTarget(BotBehaviour item) : base(item)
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
            // Parameters[0] may be null. Idle sends null when no enemy qualifies.
            var targ = (ABasePlayer)data.Parameters[0];

            // This is the stall budget: about 40 frames with little change in distance before
            // giving up.
            _countToResetPathByDistance = 40;

            SetPathToTarget(targ);
        }

        /// <summary>
        /// Frames left to reach the current waypoint. It is reset to 500–1499 when the path is
        /// built and on each waypoint reached.
        /// </summary>
        int _countToResetPath;
        int _countToResetPathByDistance;
        /// <summary>
        /// Distance to the waypoint on the previous frame, used to detect a stall.
        /// </summary>
        float _remDistance;

        List<Vector2> _path = new List<Vector2>();

        public override void OnFrameUpdate()
        {
            base.OnFrameUpdate();

            if (_path.Count > 0)
            {
                var ve = (_path[0] - (Vector2)StateOwner.HostPlayer.CenterObj.transform.position);
                var dis = ve.magnitude;
                // Turns the offset into a unit direction for the joystick.
                var veNor = ve / dis;
                // The waypoint lies mostly below the bot, within about 32° of straight down. A
                // flying bot lets go of the stick. Any other bot keeps only the horizontal sign,
                // e.g. (-0.3, -0.95) becomes (-1, 0).
                if (veNor.y <= -0.85f)
                {
                    if (StateOwner.HostPlayer.CurrentState_AUX is Fly)
                    {
                        veNor = Vector2.zero;
                    }
                    else
                    {
                        veNor.y = 0;
                        if (veNor.x < 0)
                            veNor.x = -1;
                        if (veNor.x > 0)
                            veNor.x = 1;
                    }
                }
                StateOwner.LeftJoystick = veNor;

                var remDistance = Vector2.Distance(_path[0], StateOwner.HostPlayer.CenterObj.transform.position);
                // Moving less than 0.25 units toward or away from the waypoint counts as a stalled
                // frame. At -1 the bot returns to Idle and picks a new target.
                if (Mathf.Abs(_remDistance - remDistance) < 0.25f)
                {
                    _countToResetPathByDistance--;
                    if (_countToResetPathByDistance < 0)
                    {
                        GotoState<Idle>();
                        return;
                    }
                }
                else
                {
                    _countToResetPathByDistance = 40;
                }
                _remDistance = remDistance;

                _countToResetPath--;
                if (_countToResetPath <= 0)
                {
                    GotoState<Idle>();
                    return;
                }

                if (remDistance < 5)
                {
                    // A waypoint within 5 units counts as reached, and the next one gets a fresh
                    // time limit.
                    _path.RemoveAt(0);
                    _countToResetPath = Random.Range(500, 1500);
                }
            }
            else
            {
                StateOwner.LeftJoystick = Vector2.zero;
                GotoState<Idle>();
            }
        }

        public override void OnDeath()
        {
            GotoState<Death>();
        }

        void SetPathToTarget(ABasePlayer target)
        {
            _countToResetPath = Random.Range(500, 1500);

            if (target == null || target.CenterObj == null)
            {
                // With no usable target, the bot heads to a random point with x in [-150, 150] and
                // y in [-95, 95].
                _path = PathManager.Instance.GetPath(StateOwner.HostPlayer.CenterObj.transform.position, new Vector2(Random.Range(-150f, 150f), Random.Range(-95f, 95f)));
            }
            else
            {
                _path = PathManager.Instance.GetPath(StateOwner.HostPlayer.CenterObj.transform.position, target.CenterObj.transform.position);
            }
        }
    }
}
