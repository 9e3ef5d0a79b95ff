namespace Factory
{
    /// <summary>
    /// The game's object factory (ObjectsFactory). No caller goes through the interface, so it declares nothing.
    /// </summary>
    public interface IFactory
    {
    }
}
