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
        // The two arguments go to the base behaviour; their meaning is set in ADynamicObject.
        InitializeBaseBehaviour(-3, -1);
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
