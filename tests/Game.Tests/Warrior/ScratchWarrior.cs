using Database.PlayerData;
using GameplayCore.Managers;
using GameplayCore.UI;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests.Warrior
{
    public class ScratchWarrior : WarriorMatch
    {
        readonly ITestOutputHelper _out;
        public ScratchWarrior(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Scratch()
        {
            Join();
            for (int i = 0; i < 200; i++)
            {
                _out.WriteLine(i + " " + Level.Game.CurrentStateType + " me " + Me.GetInstanceID() + " ctl " + UIControls.Instance.gameObject.activeInHierarchy + " mag " + ProfManager.Instance.DataGameProgress.CurrentMagazineAmmunition + " st " + Me.CurrentState_AUX + " gun " + Me.GetComponentInChildren<GameplayCore.BaseModels.Weapon.AGun>().GetWeaponSkinType);
                Frames(1);
            }
        }
    }
}
