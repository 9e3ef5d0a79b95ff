namespace GameplayCore.BaseModels.Warrior
{
    /// <summary>
    /// Marks an object that receives the game's RPCs (ABasePlayer).
    /// </summary>
    public interface IRPC_Detectable
    {
    }
}
