using System;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States
{
    /// <summary>
    /// Fades alpha from 1 to 0 over 10 seconds, then goes to Appear to reposition.
    /// </summary>
    class Disappear : ASkyBaseState
    {
        public Disappear(SkyObject item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            Color color = StateOwner.Sprite.color;
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 10f, "easetype", iTween.EaseType.linear,
                "onupdate", new Action<object>((object val) =>
                {
                    color.a = (float)val;
                    StateOwner.Sprite.color = color;
                }),
                "oncomplete", new Action<object>((object val) => { GotoState<Appear>(); })));
        }
    }
}
