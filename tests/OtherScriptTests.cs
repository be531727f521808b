/*
 * Runs single scripts on their own through the test engine and checks what each one does. Place
 * starts the game and registers a one-object scene under the key "test". That scene's factory adds
 * the script and hands it to the setup callback. Place then loads the scene, advances one 1/30 s
 * frame and returns the script. Each test drives one script with messages, touches, frames or
 * screen sizes and checks its fields, transform, log lines or drawn labels. Tests that change the
 * static platform or screen height restore them in finally, so later tests see the defaults.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Scripts that no scene of this game places, run by the engine as Unity would.</summary>
public class OtherScriptTests
{
    /// <summary>A scene of one object whose fields are set before Awake.</summary>
    static T Place<T>(Action<T> setup = null) where T : MonoBehaviour, new()
    {
        Game.Start();
        T script = null;
        // setup runs inside the factory right after AddComponent, and the key is overwritten on
        // every call, so each Place loads a scene built only from its own factory.
        Engine.scenes["test"] = () => { script = new GameObject(typeof(T).Name).AddComponent<T>(); setup?.Invoke(script); };
        Engine.LoadScene("test");
        // One frame lets the script's first-frame work run before the caller inspects it.
        Engine.Frame(1 / 30f);
        return script;
    }

    [Fact]
    public void MainShowsPointsSpentOrGainedAndFailsOnAMalformedMessage()
    {
        Main main = Place<Main>();
        // A negative deltaPoints gives the spent-and-remaining message with the magnitude 5 and
        // remainPoints 20; the positive 3 below gives the remaining-only message with 23.
        main.gameObject.SendMessage("onPointsChange", "{\"deltaPoints\":-5,\"remainPoints\":20}");
        Assert.Equal("您已消费5积分,剩余积分:20", main.outputText);
        main.gameObject.SendMessage("onPointsChange", "{\"deltaPoints\":3,\"remainPoints\":23}");
        Assert.Equal("您剩余积分:23", main.outputText);
        // A payload that is not JSON must log an exception, yet outputText still ends up as the
        // fixed prefix followed by the raw payload.
        Assert.Contains("[exception]", Game.Logged(() => main.gameObject.SendMessage("onPointsChange", "points")));
        Assert.Equal("积分变化JSON：points", main.outputText);
    }

    [Fact]
    public void AdsSdkForwardsEachCallToTheActivityOnAndroidOnly()
    {
        Game.Start();
        try
        {
            // With the platform set to Android, each call is expected in the log as a call on
            // currentActivity, in call order, with a bool argument printed as True.
            Application.platform = RuntimePlatform.Android;
            QuasatorAdsSDK.init();
            string log = Game.Logged(() =>
            {
                QuasatorAdsSDK.showBanner(true);
                QuasatorAdsSDK.spendPoints(5);
                QuasatorAdsSDK.queryPoints();
            });
            Assert.Equal("[android] currentActivity.showBanner(True)\n[android] currentActivity.spendPoints(5)\n[android] currentActivity.queryPoints()\n", log);
            // Off Android, hideBanner must log nothing.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Assert.Equal("", Game.Logged(QuasatorAdsSDK.hideBanner));
        }
        finally
        {
            // Application.platform is static, so it is reset even when an assert throws.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    static void TouchFrame(float x, float y, TouchPhase phase)
    {
        // Positions are given relative to the screen centre; one touch is queued and a frame run
        // so the pad reads it in that frame.
        Input.QueueTouch(new Touch { position = new Vector2(x + Screen.width / 2f, y + Screen.height / 2f), phase = phase });
        Engine.Frame(1 / 30f);
    }

    [Fact]
    public void GamePadCallsItsHandlersByTheTouchedControl()
    {
        string calls = "";
        GamePad pad = Place<GamePad>(g =>
        {
            g.leftdHandler = () => calls += "L";
            g.rightdHandler = () => calls += "R";
            g.jumpdHandler = () => calls += "J";
            g.idleHandler = () => calls += "I";
            string[] names = { "JoystickLeft", "JoystickRight", "btnJ" };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject control = new GameObject(names[i]);
                // Controls sit 100 units apart at y -400: JoystickLeft at x 0, JoystickRight at
                // 100, btnJ at 200, each hit through an 80 by 80 collider on its child named area.
                control.transform.localPosition = new Vector3(100 * i, -400, 0);
                GameObject area = new GameObject("area");
                area.transform.parent = control.transform;
                area.transform.localPosition = new Vector3(0, 0, 0);
                area.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
            }
        });
        TouchFrame(0, -400, TouchPhase.Began);
        TouchFrame(0, -400, TouchPhase.Stationary);
        TouchFrame(0, -400, TouchPhase.Ended);
        // Began and Stationary on the left joystick each call leftdHandler, and Ended calls
        // idleHandler.
        Assert.Equal("LLI", calls);
        calls = "";
        TouchFrame(200, -400, TouchPhase.Began);
        TouchFrame(200, -400, TouchPhase.Stationary);
        TouchFrame(200, -400, TouchPhase.Ended);
        TouchFrame(100, -400, TouchPhase.Moved);
        TouchFrame(0, 300, TouchPhase.Began);
        // These five frames fire only three handlers, jump first and idle last, so not every touch
        // phase fires one.
        Assert.Equal("JRI", calls);
    }

    [Fact]
    public void GamePadButtonTintsWhenPressed()
    {
        GamePadBtn btn = Place<GamePadBtn>(b => b.stateSpt = b.gameObject.AddComponent<tk2dSprite>());
        btn.tapedState();
        // The pressed tint keeps red at 1 and halves green, blue and alpha.
        Assert.Equal(new Color(1, 0.5f, 0.5f, 0.5f), btn.stateSpt.color);
        btn.normalState();
        Assert.Equal(new Color(1, 1, 1, 1), btn.stateSpt.color);
    }

    [Fact]
    public void ScaleObjStretchesAndOffsetsOnAScreenThatIsNotNineBySixteen()
    {
        try
        {
            Screen.height = 960;
            ScaleObj wide = Place<ScaleObj>();
            // At 960 high instead of the default 1136, the object is scaled up by 1.185185 on both
            // axes.
            Assert.Equal(1.185185f, wide.transform.localScale.x, 4);
            Assert.Equal(1.185185f, wide.transform.localScale.y, 4);
            // The expected y matches (1.185185 - 1) times 480, half of the 960 height.
            Assert.Equal(88.8889f, wide.transform.position.y, 3);
            ScaleObj onlyH = Place<ScaleObj>(s => { s.isOnlyScaleH = true; s.isOffsetBottom = false; });
            // With isOnlyScaleH set and isOffsetBottom cleared, the y scale stays 1 and no
            // vertical offset is applied.
            Assert.Equal(1, onlyH.transform.localScale.y);
            Assert.Equal(0, onlyH.transform.position.y);
        }
        finally
        {
            Screen.height = 1136;
        }
    }

    [Fact]
    public void ProgressBarCountsDownThenRestartsAtSixtyAndClampsItsValue()
    {
        ProgressBar bar = Place<ProgressBar>(b => b.bar = new GameObject("bar"));
        bar.startUp(3);
        // 45 frames of 1/30 s are 1.5 s, half of the 3 s given to startUp, so the bar stands at
        // half height.
        for (int i = 0; i < 45; i++) Engine.Frame(1 / 30f);
        Assert.Equal(0.5f, bar.bar.transform.localScale.y, 2);
        // 46 more frames bring the total to about 3.03 s, past the end, so completed is logged and
        // the total restarts at 60.
        for (int i = 0; i < 46; i++) Engine.Frame(1 / 30f);
        Assert.Contains("completed", Game.Log.ToString());
        Assert.Equal(60f, Game.Get(bar, "totalValue"));
        // setValue clamps: 1.4 gives a full-height bar and -0.2 an empty one.
        bar.setValue(1.4f);
        Assert.Equal(1, bar.bar.transform.localScale.y);
        bar.setValue(-0.2f);
        Assert.Equal(0, bar.bar.transform.localScale.y);
    }

    [Fact]
    public void ConsoleViewDrawsItsTextEachFrame()
    {
        Place<ConsoleView>();
        ConsoleView.show("hello");
        Engine.Frame(1 / 30f);
        // After one frame, the drawn labels are exactly the shown text.
        Assert.Equal(new[] { "hello" }, GUI.labels);
    }

    [Fact]
    public void ForBitmapFntLogsEachOtherCharacterOnce()
    {
        // Letters, digits, spaces and the line break are skipped and the second 世 is not repeated,
        // which leaves 世界！ logged on a line of its own.
        Place<ForBitmapFnt>(f => f.txt = new TextAsset("Hi 世界\r\n世 42 ！"));
        Assert.Contains("\n世界！\n", Game.Log.ToString());
    }
}
