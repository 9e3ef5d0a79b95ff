/*
 * Drives the settings menu end to end. OpenSettings builds the settings button, panel and manager
 * under an inactive root, then opens the panel with a simulated tap. Each test then edits the
 * panel's dropdown and toggle and presses OK or Cancel. OK is expected to pass through the
 * "MainSettingData" scene and back to "Main", leaving the new language and aiming in the static
 * Settings and the stored profile. Cancel must close the panel with no scene change and no stored
 * change.
 */
using Database.PlayerData;
using eSavca.Utils.Singletons;
using MainMenu.Submenu.SettingMenu;
using MainMenu.Submenu.SettingMenu.SettMenuManager;
using MainMenu.Submenu.SettingMenu.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class SettingsTests : GameTest
    {
        public override void Dispose()
        {
            // Settings values are static and these tests overwrite them, so they are restored
            // before the base teardown runs.
            MenuScene.RestoreSettings();
            base.Dispose();
        }

        private UISettPanel _panel;

        /// <summary>Starts the game with English and no screen aiming, builds the settings button and panel, and opens the panel with a tap.</summary>
        private void OpenSettings()
        {
            // The OK path loads a scene with this name, and registering it gives the engine loop a
            // builder for that scene, which adds a SetTempData component.
            EngineLoop.RegisterScene("MainSettingData", () => new GameObject("SetTempData").AddComponent<SetTempData>());
            StartGame();
            Settings.CurrentLanguage = Localizator.LanguageType.English;
            Settings.UseScreenAiming = false;

            GameObject root = new GameObject("Settings");
            // Components are added while the root is inactive, so they only become active once
            // every serialized field below has been filled.
            root.SetActive(false);
            SceneParts.Loader(SceneParts.Child("SceneLoader", root.transform));
            SettingsBtn btn = SceneParts.Add<SettingsBtn>("SettBtn", root.transform);
            _panel = SceneParts.Add<UISettPanel>("Panel", root.transform);
            SceneParts.Set(_panel, "_bgTrans", SceneParts.Add<Image>("Bg", _panel.transform));
            SceneParts.Set(_panel, "_dropDownLang", SceneParts.Add<Dropdown>("Lang", _panel.transform));
            SceneParts.Set(_panel, "_scraim", SceneParts.Add<Toggle>("Aim", _panel.transform));
            SettingsMenuManager manager = root.AddComponent<SettingsMenuManager>();
            SceneParts.Set(manager, "_settBtn", btn);
            SceneParts.Set(manager, "_uiSettPanel", _panel);
            root.SetActive(true);
            // Two frames let the manager start, and the panel must begin hidden.
            Frames(2);
            Assert.False(_panel.gameObject.activeSelf);

            // A tap is a mouse-down followed by a mouse-up message on the button; 40 frames then
            // give the panel time to open.
            EngineLoop.CallMessage(btn, "OnMouseDown");
            EngineLoop.CallMessage(btn, "OnMouseUp");
            Frames(40);
            Assert.True(_panel.gameObject.activeSelf);
            // The dropdown index must mirror Settings.CurrentLanguage, which was set to English
            // above.
            Assert.Equal((int)Localizator.LanguageType.English, ((Dropdown)SceneParts.Get(_panel, "_dropDownLang")).value);
        }

        [Fact]
        public void OkStoresLanguageAndAimingAndAppliesThemThroughTheSettingsScene()
        {
            OpenSettings();
            ((Dropdown)SceneParts.Get(_panel, "_dropDownLang")).value = (int)Localizator.LanguageType.Русский;
            ((Toggle)SceneParts.Get(_panel, "_scraim")).isOn = true;
            _panel.OnOK();

            // Each wait allows up to 120 frames: first the temporary settings scene must become
            // active, then Main again.
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "MainSettingData", 120));
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 120));
            Assert.Equal(Localizator.LanguageType.Русский, Settings.CurrentLanguage);
            Assert.True(Settings.UseScreenAiming);
            // The SettTemp fields are read after the manager is initialized again; the aiming flag
            // is stored as an int, so true reads as 1.
            SingletonEObject<ProfManager>.Instance.Initialize();
            UserData saved = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            Assert.Equal(0, saved.SettTemp_CurrLanguage);
            Assert.Equal(1, saved.SettTemp_UseScreenAim);
        }

        [Fact]
        public void CancelClosesThePanelAndChangesNothing()
        {
            OpenSettings();
            UserData user = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            // Stored values are taken before the dropdown is edited so that the asserts can prove
            // Cancel wrote nothing.
            int lang = user.SettTemp_CurrLanguage, aim = user.SettTemp_UseScreenAim;
            ((Dropdown)SceneParts.Get(_panel, "_dropDownLang")).value = (int)Localizator.LanguageType.Русский;
            _panel.OnCancel();
            Frames(60);

            Assert.False(_panel.gameObject.activeSelf);
            // Unlike OK, Cancel loads no scene, and the language stays the English that
            // OpenSettings set.
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal(Localizator.LanguageType.English, Settings.CurrentLanguage);
            Assert.Equal(lang, user.SettTemp_CurrLanguage);
            Assert.Equal(aim, user.SettTemp_UseScreenAim);
        }
    }
}
