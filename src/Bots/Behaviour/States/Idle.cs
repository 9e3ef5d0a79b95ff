/*
 * Makes a bot wait a random, level-scaled number of frames and then choose an enemy to chase.
 * Enabled sets the countdown and stops movement, OnFrameUpdate counts it down, and FindTarget
 * gathers idle players from other families before handing one (or null) to MoveToTarget. Death in
 * any frame overrides the wait.
 */
using System;
using System.Collections.Generic;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.GameObj.BasicBehaviour;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Bots.Behaviour.States
{
    internal class Idle : ABase_BotBehaviour
    {
        int _stateLive;

        public Idle(BotBehaviour item) : base(item)
        {

        }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            // The upper bound is exclusive, so higher levels wait less: Level 20 gives 50 - 10 =
            // 40, a wait of 0 to 39 frames, and Level 100 gives Random.Range(0, 0), which returns
            // 0.
            _stateLive = Random.Range(0, 50 - Mathf.FloorToInt(StateOwner.Level * 0.5f));
            // Releases the stick so the bot stands still while idle.
            StateOwner.LeftJoystick = Vector2.zero;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnDeath()
        {
            GotoState<Death>();
        }

        public override void OnFrameUpdate()
        {
            base.OnFrameUpdate();
            // The countdown starts at zero or more, so at least one frame passes before FindTarget
            // runs. FindTarget always changes state, so it runs once per activation.
            _stateLive--;
            if (_stateLive < 0)
            {
                FindTarget();
            }
        }

        void FindTarget()
        {
            // Candidates come from three sources: remote players, other bots and the local
            // warrior. Each must be in a different family from this bot and in the shared Idle
            // state, which is not this class.
            var game = LevelManager.Instance.Game;
            var listToSearch = new List<ABasePlayer>();

            //get rpc player
            var photonID = StateOwner.HostPlayer.MyPhotonID;
            var familyID = StateOwner.HostPlayer.FamilyID;
            foreach (var cha in game.RpcPlayers)
            {
                var bas = (ADynamicObject)cha;
                if (familyID != cha.FamilyID && bas.CurrentState is GameplayCore.BaseModels.GameObj.BasicBehaviour.Idle)
                    listToSearch.Add(cha);
            }
            foreach (var cha in game.BotPlayers)
            {
                // A bot's player object is read from Parameters[1].
                var bas = (ABasePlayer)cha.Parameters[1];
                var mbas = (ADynamicObject)bas;
                // Comparing photon IDs keeps the bot from choosing itself.
                if (bas != null && photonID != bas.MyPhotonID && mbas.CurrentState is GameplayCore.BaseModels.GameObj.BasicBehaviour.Idle && familyID != bas.FamilyID)
                    listToSearch.Add(bas);
            }
            if (game.MyWarrion != null && game.MyWarrion.FamilyID != familyID)
            {
                var mbas = (ADynamicObject)game.MyWarrion;
                if (mbas.CurrentState is GameplayCore.BaseModels.GameObj.BasicBehaviour.Idle)
                    listToSearch.Add(game.MyWarrion);
            }

            if (listToSearch.Count == 0)
            {
                // A null target makes MoveToTarget walk to a random map point.
                GotoState<MoveToTarget>(new Pack() { Parameters = new object[] { null } });
                return;
            }

            // This is a 50/50 choice, since the integer range gives 0 or 1: either the nearest
            // candidate or a random one.
            if (Random.Range(0, 2) == 0)
            {
                var myTrans = StateOwner.HostPlayer.CenterObj.transform;
                // Sorts ascending by distance from this bot's centre, so index 0 is the closest.
                listToSearch.Sort((t1, t2) => Vector3.Distance(t1.CenterObj.transform.position, myTrans.position).CompareTo(Vector3.Distance(t2.CenterObj.transform.position, myTrans.position)));
                var targ = listToSearch[0];
                GotoState<MoveToTarget>(new Pack() { Parameters = new object[] { targ } });
            }
            else
            {
                var targ = listToSearch[Random.Range(0, listToSearch.Count)];
                GotoState<MoveToTarget>(new Pack() { Parameters = new object[] { targ } });
            }
        }
    }
}
