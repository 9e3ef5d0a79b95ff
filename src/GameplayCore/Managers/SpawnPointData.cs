using System;
using GameplayCore.SpecificModels.Other;
using PunTeams;

namespace GameplayCore.Managers
{
    /// <summary>
    /// A spawn point of the level, the side it serves and the modes that do not use it.
    /// </summary>
    [Serializable]
    public class SpawnPointData
    {
        public SpawnPointObject SpawnPoint;
        public Team TeamSide;
        public SelectedGameType[] IgnoreInModeMode;
    }
}
