/*
 * Awake calls UserToGameSettings on the profile's progress data. Start saves the profile and then
 * loads the "Main" scene asynchronously after one second. Awake runs before Start, so the save
 * happens after that call.
 */
using UnityEngine;
using eSavca.Utils.Singletons;
using Database.PlayerData;
using UnityEngine.SceneManagement;
using Utils;

namespace MainMenu.Submenu.SettingMenu
{
    public class SetTempData : MonoBehaviour
    {
        private void Awake()
        {
            SingletonEObject<ProfManager>.Instance.DataGameProgress.UserToGameSettings();
        }

        void Start()
        {
            SingletonEObject<ProfManager>.Instance.Save();
            StartCoroutine(Utils.Utils.SecondsMethod(1f, () =>
            {
                SceneManager.LoadSceneAsync("Main");
            }));
        }
    }
}
