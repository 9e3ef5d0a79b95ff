/*
 * Covers two scene changes that show ads. MySceneLoader fades in a cover, shows an interstitial
 * and only then loads the next scene. The rewarded-video scene plays its video, runs the end
 * callback and returns to Main. The order of events is proven from the log lines the base class
 * captures.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Services
{
    public class ScenesAndAdsTests : ServicesTest
    {
        [Fact]
        public void MySceneLoaderFadesShowsTheInterstitialThenLoadsTheScene()
        {
            StartGame();
            GameObject viewer = new GameObject("LoaderViewer");
            Image cover = new GameObject("DarkCover").AddComponent<Image>();
            // Build sets the viewer and cover into the loader's fields by name; after one frame
            // the viewer is hidden.
            MySceneLoader loader = Build<MySceneLoader>("MySceneLoader", "_loaderViewer", viewer, "_darkCover", cover);
            Frames(1);
            Assert.False(viewer.activeSelf);

            // A fade that only runs an action leaves the next LoadScene loading its scene.
            bool ran = false;
            // The first fade only runs an action, and the test waits for it so that LoadScene
            // starts from an idle loader.
            loader.ActivateLoader(() => ran = true);
            Assert.True(RunUntil(() => ran, 60));
            loader.LoadScene("EndScene", true);
            Frames(2);
            Assert.True(viewer.activeSelf);
            // Two frames in, the fade is under way: the cover alpha is strictly between 0 and 1
            // and the scene has not changed yet.
            Assert.InRange(cover.color.a, 0.01f, 0.99f);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "EndScene", 120));
            int shown = Logs.FindIndex(l => l.Contains("show ad type " + Appodeal.INTERSTITIAL));
            int loaded = Logs.FindIndex(l => l.Contains("'EndScene'"));
            // The interstitial line must come before the line naming EndScene; if either is
            // missing FindIndex gives -1 and the range check fails.
            Assert.InRange(shown, 0, loaded - 1);
        }

        [Fact]
        public void RewardedVideoSceneShowsTheVideoRunsTheEndActionAndReturnsToMain()
        {
            // Loading this path is made to create an object carrying RewardVideoScene.
            EngineLoop.RegisterScene("Scenes/AppodealRewardVideo", () => new GameObject("RewardVideo").AddComponent<RewardVideoScene>());
            StartGame();
            bool ended = false, cancelled = false;

            // As EndScene's video button does.
            Assert.True(AppodealCtrl.Instance.RewardVideo_Ready());
            AppodealCtrl.Instance.OnRewardVideoEndAction = () => ended = true;
            AppodealCtrl.Instance.OnRewardVideoCancelAction = () => cancelled = true;
            SceneManager.LoadScene("Scenes/AppodealRewardVideo");
            Assert.Equal("AppodealRewardVideo", SceneManager.GetActiveScene().name);

            // Within ten frames the scene goes back to Main, having called the end action and not
            // the cancel action.
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            Assert.True(ended);
            Assert.False(cancelled);
            Assert.Contains(Logs, l => l.Contains("show ad type " + Appodeal.REWARDED_VIDEO));
        }
    }
}
