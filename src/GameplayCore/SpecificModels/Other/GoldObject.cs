using UnityEngine;
using eSavca.Utils.Singletons;
using Database.PlayerData;

using GameplayCore.UI.DamageView;
using GameplayCore.BaseModels.GameObj;

namespace GameplayCore.SpecificModels.Other
{
    /// <summary>
    /// Gold pickup credited to the level's gold total once.
    /// </summary>
    class GoldObject : ATypedObject
    {
        public override int FamilyID => (int)FamilyType.Object_Gold;
        public int GoldAmountContain = 1;
        private bool _flag_active = true;

        public void TakeIt()
        {
            // Guard keeps repeated calls in the same frame, before Destroy takes effect, from
            // crediting twice.
            if (!_flag_active) return;
            _flag_active = false;
            UIDamageManager.Instance.ShowDamage(GoldAmountContain, transform.position, false, true);
            SingletonEObject<ProfManager>.Instance.DataGameProgress.GOLD_byLevel += GoldAmountContain;
            Destroy(gameObject);
        }
    }
}
