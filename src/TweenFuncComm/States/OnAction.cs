/*
 * Runs the tween itself. When enabled, it unpacks the eight settings TweenFuncCommand stored in
 * the Pack and starts iTween.ValueTo on the host, passing start, per-step values and completion to
 * the caller's delegates. On completion it calls the end delegate and then switches to OnEnd.
 */
using System;
using eSavca.Observer;
using UnityEngine;

namespace TweenFuncComm.States
{
    class OnAction : ABaseTweenCommState
    {
        private readonly Pack _data;
        public OnAction(TweenFuncCommand item, Pack data)
            : base(item)
        {
            _data = data;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // The index order must match the object array built in TweenFuncCommand, or a cast
            // throws InvalidCastException.
            var host = (GameObject) ((object[]) _data.Parameters)[0];
            var startAction = (Action)((object[])_data.Parameters)[1];
            var updateAction = (Action<float>)((object[])_data.Parameters)[2];
            var endAction = (Action)((object[])_data.Parameters)[3];
            var from = (float)((object[])_data.Parameters)[4];
            var to = (float)((object[])_data.Parameters)[5];
            var time = (float)((object[])_data.Parameters)[6];
            var easetype = (iTween.EaseType)((object[])_data.Parameters)[7];

            iTween.ValueTo(host, iTween.Hash(
                    "from", from
                    , "to", to
                    , "time", time
                    , "easetype", easetype
                    , "onstart", (Action<object>)(val => startAction())
                    , "onupdate", (Action<object>)( val => updateAction((float)val))
                    , "oncomplete", (Action<object>)(val => {
                      endAction();
                      // Runs after endAction, so the caller's completion code finishes before the
                      // command can report its end.
                      GotoState<OnEnd>();
                    })
                )
            );
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
