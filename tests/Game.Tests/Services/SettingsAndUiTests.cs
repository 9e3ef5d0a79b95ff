/*
 * Checks settings and small UI pieces: the saved language and screen-aim flags applied when the
 * game starts, localized labels, analytics logging, UIBtn pointer events, UIBtnCooldown blocking
 * presses, and the community-page calls. Language and aim are static settings, so Dispose puts
 * them back for the next test.
 */
using System.Collections.Generic;
using Database.PlayerData;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Services
{
    public class SettingsAndUiTests : ServicesTest
    {
        public override void Dispose()
        {
            Settings.CurrentLanguage = Localizator.LanguageType.English;
            Settings.UseScreenAiming = false;
            base.Dispose();
        }

        /// <summary>
        /// The object stays inactive while the key is set, so the LocalizationItem's startup, which
        /// runs on SetActive(true), already sees the key when it fills the Text.
        /// </summary>
        private static Text LocalizedText(int key)
        {
            GameObject go = new GameObject("Label");
            go.SetActive(false);
            Text text = go.AddComponent<Text>();
            SceneParts.Set(go.AddComponent<LocalizationItem>(), "_locKey", key);
            go.SetActive(true);
            return text;
        }

        [Fact]
        public void TheSavedLanguageIsAppliedAtStartAndLocalizationItemsShowIt()
        {
            ProfManager.Instance.Initialize();
            // Values saved before StartGame are the ones start-up copies into the static Settings.
            Profile.SettTemp_CurrLanguage = (int)Localizator.LanguageType.Русский;
            Profile.SettTemp_UseScreenAim = 1;
            ProfManager.Instance.Save();

            StartGame();

            Assert.Equal(Localizator.LanguageType.Русский, Settings.CurrentLanguage);
            Assert.True(Settings.UseScreenAiming);
            Assert.Equal(Localizator.LocalizationDictionary[Localizator.LanguageType.Русский][20], LocalizedText(20).text);
            Assert.NotEqual(Localizator.LocalizationDictionary[Localizator.LanguageType.English][20], LocalizedText(20).text);
            // A key that is not in the dictionary gives the text #err.
            Assert.Equal("#err", LocalizedText(9999).text);
        }

        [Fact]
        public void AnalyticsEventsReachTheAnalyticsSdk()
        {
            FirebaseAnal.Instance.LogEvent(FirebaseAnal.FBEventType.EndMatch);

            Assert.Contains("[FirebaseAnalytics] event: EndMatch", Logs);
        }

        [Fact]
        public void UIBtnDispatchesClickDownAndUpOnlyWhileInteractable()
        {
            GameObject go = new GameObject("Button");
            Button button = go.AddComponent<Button>();
            UIBtn btn = go.AddComponent<UIBtn>();
            var heard = new List<DispatchedType>();
            btn.AddEventListener((s, e) => heard.Add((DispatchedType)e.EnumType));

            btn.OnPointerDown(null);
            btn.OnPointerUp(null);
            btn.OnPointerClick(null);
            button.interactable = false;
            // Once the Button is not interactable the click is not dispatched, so only down, up
            // and the first click are heard, in that order.
            btn.OnPointerClick(null);

            Assert.Equal(new[] { DispatchedType.UI_Btn_Down, DispatchedType.UI_Btn_Up, DispatchedType.UI_Btn_Click }, heard);
        }

        [Fact]
        public void UIBtnCooldownCoversTheButtonAndSwallowsPressesUntilTimeRunsOut()
        {
            Image cover = new GameObject("Cover").AddComponent<Image>();
            Text timer = new GameObject("Timer").AddComponent<Text>();
            UIBtnCooldown btn = Build<UIBtnCooldown>("Special", "_coverDeactivateImg", cover, "_cooldownTimer", timer);
            btn.gameObject.AddComponent<Button>();
            var heard = new List<DispatchedType>();
            btn.AddEventListener((s, e) => heard.Add((DispatchedType)e.EnumType));

            // A 2 s cooldown: if a frame is 1/60 s, 70 frames leave about 0.83 s, a fill near 0.42
            // and a timer of 0, and the click is swallowed.
            btn.ActivateCoolDown(2f);
            Frames(70);
            btn.OnPointerClick(null);
            Assert.InRange(cover.fillAmount, 0.35f, 0.5f);
            Assert.Equal("0", timer.text);
            Assert.Empty(heard);

            // Sixty frames more pass the 2 s, so the timer is cleared and the next click is
            // dispatched.
            Frames(60);
            btn.OnPointerClick(null);
            Assert.Equal("", timer.text);
            Assert.Equal(new[] { DispatchedType.UI_Btn_Click }, heard);

            btn.ActivateCoolDown(2f);
            Frames(30);
            // A cooldown of 0 ends the running one at once, emptying the cover and clearing the
            // timer.
            btn.ActivateCoolDown(0f);
            Assert.Equal(0f, cover.fillAmount);
            Assert.Equal("", timer.text);
        }

        [Fact]
        public void VkGroupCallOpensTheCommunityPages()
        {
            VkGroupCall call = new GameObject("Social").AddComponent<VkGroupCall>();

            call.CallVK();
            // Each call is checked by the OpenURL line it leaves in the log.
            call.CallFB();

            Assert.Contains("[Application] OpenURL https://vk.com/examplegame", Logs);
            Assert.Contains("[Application] OpenURL https://www.facebook.com/examplegame/", Logs);
        }
    }
}
