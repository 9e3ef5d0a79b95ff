using GameplayCore.BaseModels.GameObj;
using UnityEngine;

/// <summary>
/// Dynamic object that removes itself on any hit and ignores explosions.
/// </summary>
public class BatsObjects : ADynamicObject
{
    protected override void Start()
    {
        base.Start();
        // The bats count as an ambient object; -1 is the photon id.
        InitializeBaseBehaviour(Settings.FamilyID_AmbientObject, -1);
    }
    protected internal override void OnExplode()
    {

    }
    protected internal override void OnExplode(int hittedByFamID)
    {

    }

    protected internal override void OnHit(GameplayCore.BaseModels.GameObj.ATypedObject obj)
    {

        // Any hit sends this object through the base explode path.
        DirectExplodeMe();
    }

    protected internal override void OnWipe()
    {
        Destroy(gameObject);
    }


}
