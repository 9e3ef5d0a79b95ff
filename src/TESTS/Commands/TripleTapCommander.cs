/*
 * Activates a serialized GameObject each time the user taps or clicks three times in quick
 * succession. Start registers a Repeat command whose condition counts taps across calls in
 * captured locals. OnDestroy releases the manager.
 */
using UnityEngine;
using Utils.Command;

using eSavca.Command.Selective;

namespace TESTS.Commands
{
    class TripleTapCommander : MonoBehaviour
    {
        [SerializeField]
        GameObject _goToActivate;
        private SelectiveCommandManager<CommandHelper> _commManager;

        private void Start()
        {
            int tapCount = 0;
            float doubleTapTimer = 0;

            _commManager = new SelectiveCommandManager<CommandHelper>("TapManagerTEST");

            _commManager.Add(new SelectiveCommand()
            {
                CommandAction = () =>
                {
                    // Unity throws here if _goToActivate was not assigned in the Inspector.
                    _goToActivate.SetActive(true);
                },
                ConditionToExecute = delegate ()
                {
                    if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
                    {
                        tapCount += 1;
                    }
                    if (tapCount > 0)
                    {
                        doubleTapTimer += Time.deltaTime;
                    }
                    // The 0.5-second window starts at the first tap and must cover all three. Taps
                    // at 0, 0.2 and 0.4 s trigger, but at 0, 0.3 and 0.6 s the timer passes 0.5
                    // first and the count restarts.
                    if (tapCount == 3)
                    {
                        doubleTapTimer = 0;
                        tapCount = 0;
                        return true;
                    }
                    if (doubleTapTimer > 0.5f)
                    {
                        doubleTapTimer = 0;
                        tapCount = 0;
                    }
                    return false;
                },
                ExecutionType = SelectiveCommandExecutionType.Repeat
            });
        }
        private void OnDestroy()
        {
            _commManager.Release();
        }
    }
}
