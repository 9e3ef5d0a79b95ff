/*
 * Ends a player: it plays the death sound and, for the local owner or a bot, reports the death. It
 * then removes physics, UI and attachments and scatters clones of the body pieces as short-lived
 * falling debris. Four seconds later the owner's object is removed over the network and a bot's
 * locally; remote copies of other players are not destroyed here. The empty OnFixedUpdate and
 * RPC_Wipe overrides stop velocity sync and keep a second wipe from re-entering this state.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.SpecificModels.Other;
using UnityEngine;
using System.Collections.Generic;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    internal class Death : ABaseBehaviour
    {
        public Death(ABasePlayer item) : base(item)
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
            StateOwner.SetRPC_UpdateVel = false;
            SingletonMonoBehaviour<GameplayCore.Managers.SoundManager>.Instance.PlaySound(SoundCollection.Warrior_Death, StateOwner.transform.position);
            // Elements 0 and 1 follow the order set in ABaseBehaviour.RPC_Wipe.
            int attackerPhotonID = (int)((object[])data.Parameters)[0];
            WeaponSkinsType WeaponType = (WeaponSkinsType)((object[])data.Parameters)[1];
            // Parsed as (photonView exists and is mine) or bot, so bots report even without a
            // photon view.
            if (StateOwner.photonView != null && StateOwner.photonView.isMine || StateOwner.IsBotObject)
            {
                if (StateOwner.IsBotObject)
                {
                    StateOwner.DispatchEvent(new eSavca.Observer.ERespond(DispatchedType.Bot_OnDeath, data));
                }
                else
                {
                    StateOwner.DispatchEvent(new eSavca.Observer.ERespond(DispatchedType.MyWarrior_OnDeath, data));
                }
            }

            UnityEngine.Object.Destroy(StateOwner.RigBody2D);
            UnityEngine.Object.Destroy(StateOwner.Coll2D);
            // Physics, collider, UI and attachments are removed first so the body no longer
            // collides or shows data while debris is spawned.
            UnityEngine.Object.Destroy(StateOwner.ViewPlayerData.gameObject);
            UnityEngine.Object.Destroy(StateOwner.JetPack.gameObject);
            UnityEngine.Object.Destroy(StateOwner.CenterObj);
            StateOwner.BodyWarrior.animation.Stop(null);
            List<GameObject> bodyParts = new List<GameObject>();

            // The slots listed for this warrior type are looked up; a missing slot is skipped.
            eSavca.Utils.Utilities.Each<string>(Settings.DragonWarriorSlots[StateOwner.PlayerWarriorType],
                (string slotName, int count) =>
                {
                    var bodyPart = StateOwner.BodyWarrior.armature.GetSlot(slotName);
                    if (bodyPart != null)
                    {
                        var bodyParts_Objs = bodyPart.childArmature.GetSlots();

                        foreach (var item in bodyParts_Objs)
                        {
                            // Each clone is a root object placed at the piece's world position and
                            // scale, so it stays put when the player object is moved below.
                            var GO_Clone = Object.Instantiate(item.display as GameObject);
                            GO_Clone.transform.position = (item.display as GameObject).transform.position;
                            GO_Clone.transform.localScale = (item.display as GameObject).transform.lossyScale;
                            bodyParts.Add(GO_Clone);

                            var groundObj = GO_Clone.AddComponent<GroundObject>();
                            PolygonCollider2D poly2D = GO_Clone.AddComponent<PolygonCollider2D>();
                            Rigidbody2D rb2d = GO_Clone.AddComponent<Rigidbody2D>();
                            rb2d.mass = 0.1f;

                            // The collider goes after 0.25 to 2 s and the piece after 2.25 to 4 s,
                            // so every piece stops colliding before it is removed.
                            Object.Destroy(poly2D, Random.Range(0.25f, 2f));
                            Object.Destroy(GO_Clone, Random.Range(2.25f, 4f));
                        }
                    }
                }
            );

            // Network destroy for the owner's object, so the removal reaches the other clients.
            System.Action refKill = () =>
            {
                PhotonNetwork.Destroy(this.StateOwner.gameObject);
            };

            System.Action refKillForBot = () =>
            {
                UnityEngine.Object.Destroy(this.StateOwner.gameObject);
            };

            if (StateOwner.photonView != null && StateOwner.photonView.isMine)
            {
                StateOwner.DispatchEvent(new eSavca.Observer.ERespond(DispatchedType.MyWarrior_OnWipe, null));
                // The 4 s delay runs as a coroutine on the dying player's object.
                StateOwner.StartCoroutine(Utils.Utils.SecondsMethod(4f, refKill));
            }
            else if (StateOwner.IsBotObject)
            {
                StateOwner.DispatchEvent(new eSavca.Observer.ERespond(DispatchedType.Bot_OnWipe, StateOwner.MyPhotonID));
                StateOwner.StartCoroutine(Utils.Utils.SecondsMethod(4f, refKillForBot));
            }
            // Shifts the player 99999 units toward negative z while the debris stays where it was
            // placed.
            StateOwner.transform.position = StateOwner.transform.position - new Vector3(0, 0, 99999);
        }

        /// <summary>
        /// Empty override: no velocity RPCs after death.
        /// </summary>
        public override void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
        }

        /// <summary>
        /// Empty override, so a repeated wipe RPC does not enter Death again.
        /// </summary>
        public override void RPC_Wipe(int killersID, WeaponSkinsType weaponType, WeaponRariryType weaponRar, int weaponLevel)
        {
        }
    }
}
