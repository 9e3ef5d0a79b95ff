using System.Collections.Generic;

namespace Database.PlayerData
{
    /// <summary>
    /// The common class to transfer between scenes final result of the levels - factor of winning & chest the user should recieve
    /// </summary>
    [System.Serializable]
    public class RewardData
    {
        /// <summary>
        /// YouAreAWinner or lost. Mainly this factor related to GameOver event action call
        /// </summary>
        public bool YouAreAWinner;

        /// <summary>
        /// The quantity of XP points
        /// </summary>
        public int XP;

        /// <summary>
        /// What chest the user should obtain after win level (none if lose)
        /// </summary>
        public ChestBoxesType Chest = ChestBoxesType.None;

        /// <summary>
        /// All currency to recieve
        /// </summary>
        public Dictionary<CurrencyType, int> Currency = new Dictionary<CurrencyType, int>()
        {
            { CurrencyType.Gold, 0 },
            { CurrencyType.Crystals, 0 },
            { CurrencyType.Reputation, 0 }
        };
    }

    /// <summary>
    /// One XP bar segment. XP_from and XP_to are offsets inside the bar, measured from the previous
    /// limit, and CurrBarLength is the bar's full span. For example, with limits 100 and 250, a
    /// step up to 190 total XP in the second bar has XP_to 90 and CurrBarLength 150. The "xp"
    /// command leaves rewards at 0 for a bar that is only partly filled.
    /// </summary>
    [System.Serializable]
    public class StepRewardData
    {
        /// <summary>
        /// From previous progress bar value left
        /// </summary>
        public int XP_from;

        /// <summary>
        /// Until this value
        /// </summary>
        public int XP_to;

        /// <summary>
        /// The length of XP progress bar 
        /// </summary>
        public int CurrBarLength;

        /// <summary>
        /// Reward value that user will obtain
        /// </summary>
        public int Reward_Gold;

        /// <summary>
        /// Reward value that user will obtain
        /// </summary>
        public int Reward_Crystels;

        /// <summary>
        /// Reward life point - it will be setted up when user press Revive button
        /// </summary>
        public int Reward_Life;

        /// <summary>
        /// Card reward - armor
        /// </summary>
        public DragonArmorType[] ArmorCards;

        /// <summary>
        /// Card reward - weapon
        /// </summary>
        public UserCard_WEAPONS[] WeaponCards;
    }
}
