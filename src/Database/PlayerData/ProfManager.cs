/*
 * Singleton that owns the player's saved progress. Initialize puts the save folder under
 * persistentDataPath and loads or rebuilds DataGameProgress. Save writes it with BinarySerializer,
 * and ResetSavedData restores factory data and writes it back. Initialize must run first, because
 * the file path Save uses is only set while loading.
 */
using eSavca.EventSystem.ManagerBase;
using eSavca.Mobile;
using eSavca.Observer;
using eSavca.Utils.Extensions;
using eSavca.Utils.Serializations;
using eSavca.Utils.Singletons;
using System.IO;
using Utils;

namespace Database.PlayerData
{
    public class ProfManager : SingletonEObject<ProfManager>
    {
        public UserData DataGameProgress;

        private string _pathDir = string.Empty;
        private string _pathFile = string.Empty;

        public void Initialize()
        {
            _pathDir = UnityEngine.Application.persistentDataPath + "/Save";
            LoadSavedData();
        }

        public void Save()
        {
            BinarySerializer.Serialize(DataGameProgress, _pathFile);
        }

        public void ResetSavedData()
        {
            DataGameProgress.FactoryResetData();
            Save();
        }

        private void LoadSavedData()
        {
            if (!Directory.Exists(_pathDir))
            {
                Directory.CreateDirectory(_pathDir);
            }

            _pathFile = Path.Combine(_pathDir, "gameProgress");

            //check if version is changed
            string version = "V9.4";
            // The first piece of the version string serves as a PlayerPrefs key. When the key is
            // missing, it is stored, the save file is deleted and loading restarts. The second
            // pass finds the key and goes on to deserialize.
            string[] arr = global::Utils.Utils.SplitString(version, ".");

            if (arr.Length > 0)
            {
                int isContainsSuchKey = UnityEngine.PlayerPrefs.GetInt(arr[0], -1);
                if(isContainsSuchKey == -1)
                {
                    UnityEngine.PlayerPrefs.SetInt(arr[0], 0);

                    File.Delete(_pathFile);
                    LoadSavedData();

                    return;
                }
            }

            DeserializeResult result = BinarySerializer.Deserialize(_pathFile);
            switch (result.Type)
            {
                case DeserializeResultType.Success:
                    DataGameProgress = (UserData)result.Data;

                    //check versions
                    if(DataGameProgress.GameVersion != version)
                    {
                        // A save from another GameVersion is deleted and loading repeats. The
                        // now-missing file leads to the error branches, each of which builds a new
                        // UserData and saves it reset.
                        File.Delete(_pathFile);
                        LoadSavedData();
                    }
                    else
                    {
                        // Fields that serialization does not keep are re-initialized only for a
                        // save whose version matches.
                        DataGameProgress.ResetNonSerializedData();
                    }
                    
                    break;

                    //file doesnt exist
                case DeserializeResultType.FileError:
                    File.Delete(_pathFile);
                    DataGameProgress = new UserData();
                    ResetSavedData();
                    break;

                    //if screw up
                case DeserializeResultType.DataError:
                    DataGameProgress = new UserData();
                    ResetSavedData();
                    break;
            }
        }
    }
}
