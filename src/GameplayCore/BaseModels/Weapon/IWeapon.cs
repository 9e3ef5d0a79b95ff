namespace GameplayCore.BaseModels.Weapon
{
    /// <summary>
    /// A weapon a warrior holds (AGun); ObjectsFactory.CreateObject(WeaponType) returns one.
    /// </summary>
    public interface IWeapon
    {
    }
}
