namespace Database.PlayerData
{
    /// <summary>
    /// Weapons card
    /// </summary>
    public class UserCard_WEAPONS : AUserCard
    {
        /// <summary>
        /// Rarity of this weapon
        /// </summary>
        public WeaponRariryType RarityType;

        /// <summary>
        /// The type of weapon
        /// </summary>
        public WeaponType Type;
    }

    /// <summary>
    /// Armor card
    /// </summary>
    public class UserCard_ARMORS : AUserCard
    {
        /// <summary>
        /// The type of armor
        /// </summary>
        public DragonArmorType Type;

        /// <summary>
        /// For who is this armor
        /// </summary>
        public WarriorType WarriorBelong;
    }

    /// <summary>
    /// Level, points and ID shared by weapon and armor cards. The subclasses add only the fields
    /// that identify the card type. Nothing here limits CurrentLevel to the length of a card's
    /// Levels array.
    /// </summary>
    public abstract class AUserCard
    {
        /// <summary>
        /// Current level of this card
        /// </summary>
        public int CurrentLevel;

        /// <summary>
        /// Current points of this card
        /// </summary>
        public int CurrentPoints;

        /// <summary>
        /// The ID of this card
        /// </summary>
        public int ID;
    }
}
