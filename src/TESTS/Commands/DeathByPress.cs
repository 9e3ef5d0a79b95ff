/*
 * Kills the ABasePlayer on this GameObject after a double tap or double click. Start registers one
 * command with ExecutionType Once in a SelectiveCommandManager. Its condition counts taps and adds
 * Time.deltaTime, so it expects to be checked once per frame. OnDestroy releases the manager.
 */
using GameplayCore.BaseModels.Warrior;
using UnityEngine;
using Utils.Command;

using eSavca.Command.Selective;

namespace TESTS.Commands
{
    class DeathByPress : MonoBehaviour
    {
        SelectiveCommandManager<CommandHelper> _selectiveManager;

        private void Start()
        {
            // The closure captures these locals, so the count and the timer survive between
            // condition calls.
            int tapCount = 0;
            float doubleTapTimer = 0;

            _selectiveManager = new SelectiveCommandManager<CommandHelper>("DeathByTap");

            _selectiveManager.Add(new SelectiveCommand()
            {
                ExecutionType = SelectiveCommandExecutionType.Once,
                CommandAction = () =>
                {
                    KillHost();
                },
                ConditionToExecute = delegate ()
                {
                    // && binds before ||, so either one touch that just began or a left mouse
                    // press counts as a tap.
                    if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
                    {
                        tapCount += 1;
                    }
                    if (tapCount > 0)
                    {
                        doubleTapTimer += Time.deltaTime;
                    }
                    if (tapCount == 2)
                    {
                        doubleTapTimer = 0;
                        tapCount = 0;
                        return true;
                    }
                    // The two-tap check runs before this timeout, so the second tap must land
                    // within about 0.5 seconds of the first.
                    if (doubleTapTimer > 0.5f)
                    {
                        doubleTapTimer = 0;
                        tapCount = 0;
                    }
                    return false;
                }
            });
        }

        private void OnDestroy()
        {
            _selectiveManager.Release();
        }
        
        void KillHost()
        {
            ABasePlayer c_player = GetComponent<ABasePlayer>();
            c_player.DirectExplodeMe();
        }
    }
}
