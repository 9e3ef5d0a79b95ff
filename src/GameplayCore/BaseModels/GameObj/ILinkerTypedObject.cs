namespace GameplayCore.BaseModels.GameObj
{
    /// <summary>
    /// A component that stands for a typed object on another GameObject (read by ADynamicObject on impact).
    /// </summary>
    public interface ILinkerTypedObject
    {
        ATypedObject LinkedTypedObj { get; }
    }
}
