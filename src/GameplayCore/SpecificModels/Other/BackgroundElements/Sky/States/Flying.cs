using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States
{
    class Flying : ASkyBaseState
    {
        private float _timeLife;

        public Flying(SkyObject item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Each flight lasts a fresh random 15 to 45 seconds before fading out.
            _timeLife = Random.Range(15f, 45f);
        }

        public override void OnFrameUpdate()
        {
            // Keeps the shared leftward drift while counting down.
            base.OnFrameUpdate();
            _timeLife -= Time.deltaTime;
            if (_timeLife <= 0f)
                GotoState<Disappear>();
        }
    }
}
