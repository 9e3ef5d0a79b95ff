/*
 * Checks the debug overlays and small helper components by running frames and sending engine
 * messages directly. ErrorLog and FPS are read through the captured GUI text, which Dispose
 * clears; the other components are checked through transforms, colours, fill amounts and
 * dispatched events.
 */
using System;
using Mobile.Utils.Mono;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.SomeHeplers;
using Xunit;
using static Game.Tests.SceneParts;

namespace Game.Tests.Tools
{
    /// <summary>The debug overlays and the small helper components, driven by frames and the engine's messages.</summary>
    public class HelperTests : GameTest
    {
        public override void Dispose()
        {
            GUI.DrawnForTests.Clear();
            base.Dispose();
        }

        [Fact]
        public void ErrorLog_ShowsLogMessages_ErrorsCollapsed_WarningsLeftOut()
        {
            ErrorLog log = Build<ErrorLog>("ErrorLog", "MySkin", new GUISkin());
            Frames(1);

            Debug.Log("hello");
            Debug.LogWarning("careful");
            Debug.LogError("boom");
            EngineLoop.CallMessage(log, "OnGUI");

            // Only the plain message is drawn, under a Log: header; the warning and the error add
            // no text to this draw.
            Assert.Equal(new[] { "Log:", "hello" }, GUI.DrawnForTests);
        }

        [Fact]
        public void Fps_CountsTheFramesPerSecond()
        {
            FPS fps = Build<FPS>("FPS");
            // 120 frames of 1/30 s make four seconds at 30 frames a second, so the shown count
            // must lie between 26 and 31.
            Frames(120, 1f / 30f);

            EngineLoop.CallMessage(fps, "OnGUI");

            Assert.Single(GUI.DrawnForTests);
            string shown = GUI.DrawnForTests[0];
            Assert.EndsWith(" FPS", shown);
            // The text is the number, a space, then FPS; the part before the first space is
            // parsed.
            Assert.InRange(int.Parse(shown.Split(' ')[0]), 26, 31);
        }

        [Fact]
        public void CameraOrtoResizer_SetsTheOrthographicSize()
        {
            Camera cam = Add<Camera>("Camera");
            cam.gameObject.AddComponent<CameraOrtoResizer>();
            Frames(1);

            Assert.Equal(5.4f, cam.orthographicSize);
        }

        [Fact]
        public void IndicatorImage_IsWhite_GreenWhileActive()
        {
            Image image = Add<Image>("Indicator");
            image.color = Color.red;
            Build<IndicatorImage>("IndicatorImage", "_image", image);
            // The image is already white before any frame runs, replacing the red it was given.
            Assert.Equal(Color.white, image.color);

            IndicatorImage.Instance.Activate();
            // Two Activate calls and one Deactivate bring it back to white, so activations are not
            // counted.
            IndicatorImage.Instance.Activate();
            Assert.Equal(Color.green, image.color);

            IndicatorImage.Instance.Deactivate();
            Assert.Equal(Color.white, image.color);
        }

        [Fact]
        public void AlwaysInitialScale_KeepsTheChildUnmirrored_WhenItsParentTurnsAround()
        {
            GameObject body = new GameObject("Body");
            GameObject label = new GameObject("Label");
            label.transform.SetParent(body.transform);
            label.AddComponent<AlwaysInitialScale>();
            Frames(1);

            // Mirroring the parent on x would flip the child; the component undoes that, so the
            // world scale stays (1, 1, 1), also after the parent turns back.
            body.transform.localScale = new Vector3(-1, 1, 1);
            Frames(1);
            Assert.Equal(new Vector3(1, 1, 1), label.transform.lossyScale);

            body.transform.localScale = Vector3.one;
            Frames(1);
            Assert.Equal(new Vector3(1, 1, 1), label.transform.lossyScale);
        }

        [Fact]
        public void FollowTarget_FollowsTheLastLiveTarget()
        {
            FollowTarget cam = Add<FollowTarget>("Camera");
            Transform first = new GameObject("First").transform;
            first.position = new Vector3(10, 5, 0);
            Transform second = new GameObject("Second").transform;
            second.position = new Vector3(-10, 0, 3);
            cam.AddTarget(first);
            cam.AddTarget(second);

            Frames(300);
            // After 300 frames the camera matches the last added target in x and y, with its z at
            // -10.
            Assert.True(Vector3.Distance(cam.transform.position, new Vector3(-10, 0, -10)) < 0.05f);

            // Destroying that target sends the camera back to the earlier one, still at z -10.
            UnityEngine.Object.Destroy(second.gameObject);
            Frames(300);
            Assert.True(Vector3.Distance(cam.transform.position, new Vector3(10, 5, -10)) < 0.05f);
        }

        [Fact]
        public void LookAtMoveDirection_TurnsToTheDirectionOfTravel()
        {
            GameObject rocket = new GameObject("Rocket");
            rocket.SetActive(false);
            Set(rocket.AddComponent<LookAtMoveDirection>(), "_bodyHostMoved", rocket.transform);
            rocket.SetActive(true);
            Frames(1);

            // Moving up turns the z angle to 90 degrees and moving left turns it to 180; a frame
            // without motion keeps the last angle.
            rocket.transform.position += new Vector3(0, 1, 0);
            Frames(1);
            Assert.Equal(90f, rocket.transform.rotation.eulerAngles.z, 3);

            rocket.transform.position += new Vector3(-1, 0, 0);
            Frames(1);
            Assert.Equal(180f, rocket.transform.rotation.eulerAngles.z, 3);

            Frames(1);
            Assert.Equal(180f, rocket.transform.rotation.eulerAngles.z, 3);
        }

        [Fact]
        public void DataPlayerViewer_ShowsNickHealthAndArmour_InTheAllyColour()
        {
            Image armor = Add<Image>("Armor"), health = Add<Image>("Health"), white = Add<Image>("White"), bg = Add<Image>("Bg");
            Text nick = Add<Text>("Nick"), hpText = Add<Text>("Hp"), lvl = Add<Text>("Lvl");
            // Rows builds the _healthColors array with a single row mapping MyWarrior to green.
            Array colors = Rows(typeof(DataPlayerViewer), "_healthColors", new object[] { "AllyType", PlayerAllyType.MyWarrior, "color", Color.green });
            DataPlayerViewer view = Build<DataPlayerViewer>("DataPlayerViewer", "_nickNameText", nick, "_armor", armor, "_healt", health, "_healtWhite", white,
                "_healthText", hpText, "_playerLvlText", lvl, "_bgLvl", bg, "_healthColors", colors);
            // The white bar starts full so its fall to the health fill can be seen.
            white.fillAmount = 1;

            view.Init(60, 100, "Tester", PlayerAllyType.MyWarrior);
            view.SetLevel = 7;
            // Armour 30 of 60 and health 25 of 100 give fills of 0.5 and 0.25; within 60 frames
            // the white bar has come down to 0.25.
            view.UpdateLifeValue(30, 25);
            Frames(60);

            Assert.Equal(new object[] { "Tester", "7", "25" }, new object[] { nick.text, lvl.text, hpText.text });
            Assert.Equal(new[] { 0.5f, 0.25f }, new[] { armor.fillAmount, health.fillAmount });
            Assert.Equal(0.25f, white.fillAmount, 3);
            Assert.Equal(Color.green, health.color);
            Assert.Equal(Color.green, bg.color);

            // Enemy has no row in the colour array here, and re-initialising with it turns health
            // back to white.
            view.Init(60, 100, PlayerAllyType.Enemy);
            Assert.Equal(Color.white, health.color);
        }

        [Fact]
        public void SimpleButton_SendsOneClickOnRelease_NoneWhenDraggedOff()
        {
            SimpleButton button = Add<SimpleButton>("Button");
            int clicks = 0;
            button.AddEventListener((s, e) => { if (e.EnumType.Equals(DispatchedType.UI_Btn_Click)) clicks++; });

            EngineLoop.CallMessage(button, "OnMouseDown");
            // Pressing shrinks the button to 0.95 of its size; releasing restores it, and only
            // OnMouseUpAsButton sends the click.
            Assert.Equal(Vector3.one * 0.95f, button.transform.localScale);
            EngineLoop.CallMessage(button, "OnMouseUpAsButton");
            EngineLoop.CallMessage(button, "OnMouseUp");
            Assert.Equal(1, clicks);
            Assert.Equal(Vector3.one, button.transform.localScale);

            EngineLoop.CallMessage(button, "OnMouseDown");
            // This press ends without OnMouseUpAsButton, as when the pointer is dragged off, so no
            // click is added but the scale still returns to 1.
            EngineLoop.CallMessage(button, "OnMouseExit");
            EngineLoop.CallMessage(button, "OnMouseUp");
            Assert.Equal(1, clicks);
            Assert.Equal(Vector3.one, button.transform.localScale);
        }
    }
}
