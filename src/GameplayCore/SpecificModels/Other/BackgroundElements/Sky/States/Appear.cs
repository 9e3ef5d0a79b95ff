using System;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States
{
    /// <summary>
    /// Moves the sprite to a random spot and fades it in over 10 seconds, then goes to Flying.
    /// </summary>
    class Appear : ASkyBaseState
    {
        public Appear(SkyObject item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.transform.position = GetRandomPosition();
            // The color is captured once, so only alpha is driven by the tween.
            Color color = StateOwner.Sprite.color;
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 10f, "easetype", iTween.EaseType.linear,
                "onupdate", new Action<object>((object val) =>
                {
                    color.a = (float)val;
                    StateOwner.Sprite.color = color;
                }),
                "oncomplete", new Action<object>((object val) => { GotoState<Flying>(); })));
        }

        private Vector3 GetRandomPosition()
        {
            return new Vector3(
                UnityEngine.Random.Range(StateOwner.HorLimits.x, StateOwner.HorLimits.y),
                UnityEngine.Random.Range(StateOwner.VerticalLimits.x, StateOwner.VerticalLimits.y),
                UnityEngine.Random.Range(StateOwner.DeepLimits.x, StateOwner.DeepLimits.y));
        }
    }
}
