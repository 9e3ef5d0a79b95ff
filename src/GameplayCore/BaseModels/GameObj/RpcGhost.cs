namespace GameplayCore.BaseModels.GameObj
{
    /// <summary>
    /// Нужен для того, чтобы создать РПС вызов.
    /// </summary>
    internal class RpcGhost : ATypedObject
    {
        public int GhostFamilyID { set { _familyId = value; } }
    }
}
