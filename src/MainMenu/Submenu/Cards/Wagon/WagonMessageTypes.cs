/*
 * Enums shared by the wagon code: the kinds of events exchanged between wagon items, and the deck
 * categories.
 */
namespace MainMenu.Submenu.Cards.Wagon
{
    /// <summary>
    /// Each value is set explicitly, so integer casts stay the same even if members are reordered.
    /// </summary>
    public enum WagonItemEventTypes : int
    {
        OnSelect = 0,
        UnSelect = 1,
        ReplaceStateOn = 2,
        OnSwitchCall_Init = 3,
        OnSwitchCall_End = 4,
        RemoveMe = 5,
        Refresh = 6,
        Call_Pause_SwipeSys = 7,
        Call_UnPause_SwipeSys = 8,
    }

    /// <summary>
    /// None is zero, the default value of an unset WagonTypes field.
    /// </summary>
    public enum WagonTypes : int
    {
        None = 0,
        MyDeck = 1,
        Weapons = 2,
        Armors = 3,
        Skins = 4
    }
}
