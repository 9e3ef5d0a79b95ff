/*
 * Defines how a projectile behaves across its states. Flying moves it and, on any hit, goes to
 * OnObstacleHit with the hit object in a Pack. OnObstacleHit explodes against ground and otherwise
 * returns to Flying. An explosion routes to OnExplodingByHit with the causing family ID, and that
 * state spawns debris when the cause is ground. OnExplodingByHit overrides OnExplode with an empty
 * body, so later explosions do not switch state again.
 */
#region

using System;
using DragonBones;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using Factory;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace GameplayCore.BaseModels.Ammunition.AmmoBehaviour
{
    public abstract class ABaseBehaviour : ABaseState<ABaseAmmo, ABaseBehaviour, IBaseBehaviour>, IBaseBehaviour
    {
        public ABaseBehaviour(ABaseAmmo item)
            : base(item)
        {
        }

        public virtual void OnFrameUpdate()
        {
        }

        public virtual void OnFrameFixedUpdate()
        {
        }

        public virtual void OnSomethingHit(ATypedObject obj)
        {
        }

        /// <summary>
        /// The default sends the state to OnExplodingByHit, wrapping the family ID as element 0 of
        /// the Pack's parameters.
        /// </summary>
        public virtual void OnExplode(int hittedByFamID)
        {
            this.GotoState<OnExplodingByHit>(new Pack { Parameters = new object[] { hittedByFamID } });
        }
    }

    class Flying : ABaseBehaviour
    {
        private readonly Vector2 _direction;
        private readonly float _speed;

        public Flying(ABaseAmmo item, Vector2 direction, float speed)
            : base(item)
        {
            _direction = direction;
            _speed = speed;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // A parabolic shot gets its launch velocity once, and after that only the physics body
            // moves it.
            if(this.StateOwner.ParabolicFly)
                StateOwner.RigBody2D.velocity = _direction.normalized*_speed;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnSomethingHit(ATypedObject obj)
        {
            this.GotoState<OnObstacleHit>(new Pack { Parameters = new object[] { obj } });
        }

        /// <summary>
        /// A straight shot is stepped by speed × fixedDeltaTime; for example, speed 20 at 0.02 s
        /// moves it 0.4 units per physics step.
        /// </summary>
        public override void OnFrameFixedUpdate()
        {
            if(this.StateOwner.ParabolicFly)
                return;
            StateOwner.RigBody2D.MovePosition(StateOwner.RigBody2D.position + _direction.normalized*_speed*Time.fixedDeltaTime);
        }

        public override void OnFrameUpdate()
        {
        }
    }

    class OnExplodingByHit : ABaseBehaviour
    {
        public OnExplodingByHit(ABaseAmmo item) : base(item)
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
            // Reads the family ID that the base OnExplode packed as element 0.
            var hittedByFamID = (int)((object[])data.Parameters)[0];
            if(hittedByFamID == Settings.FamilyID_Ground)
            {
                GameObject effectDebriss = ObjectsFactory.Instance.GetGameObjectFromResources("Explosions/Debris");
                effectDebriss.transform.position = StateOwner.transform.position;
                // The debris is rotated on z by the value of the body's angular velocity, used as
                // an angle in degrees.
                effectDebriss.transform.localEulerAngles = new Vector3(0, 0, StateOwner.RigBody2D.angularVelocity);
                // The effect removes itself 2 seconds after it spawns.
                Object.Destroy(effectDebriss.gameObject, 2.0f);
            }
        }

        /// <summary>
        /// Empty, so a second explosion cannot move the state on once it is already exploding.
        /// </summary>
        public override void OnExplode(int hittedByFamID)
        {
        }
    }

    class OnObstacleHit : ABaseBehaviour
    {
        public OnObstacleHit(ABaseAmmo item)
            : base(item)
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
            var hitObject = (ATypedObject)((object[])data.Parameters)[0];
            // A ground hit passes the ground family ID to DirectExplodeMe; hitting anything else
            // puts the projectile back into Flying.
            if (hitObject.FamilyID == Settings.FamilyID_Ground)
            {
                StateOwner.DirectExplodeMe(hitObject.FamilyID);
                return;
            }
            GotoState<Flying>();
        }
    }
}
