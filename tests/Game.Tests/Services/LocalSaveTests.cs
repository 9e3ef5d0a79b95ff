/*
 * Checks that a saved profile survives a reload, and that a save stamped with another game version
 * is dropped on the next Initialize.
 */
using System.IO;
using Database.PlayerData;
using Xunit;

namespace Game.Tests.Services
{
    public class LocalSaveTests : ServicesTest
    {
        [Fact]
        public void SaveAndInitializeKeepTheProfileAndDropAnotherVersionsSave()
        {
            ProfManager.Instance.Initialize();
            Profile.SettTemp_CurrLanguage = 0;
            ProfManager.Instance.Save();

            ProfManager.Instance.Initialize();
            Assert.True(File.Exists(Path.Combine(Dir, "Save", "gameProgress")));
            Assert.Equal(0, Profile.SettTemp_CurrLanguage);

            // An older version written into the save makes the next Initialize reject it, leaving
            // the running version and language 2 instead of the saved 0.
            Profile.GameVersion = "V8.1";
            ProfManager.Instance.Save();
            ProfManager.Instance.Initialize();
            Assert.Equal("V9.4", Profile.GameVersion);
            Assert.Equal(2, Profile.SettTemp_CurrLanguage);
        }
    }
}
