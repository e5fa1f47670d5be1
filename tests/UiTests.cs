/*
 * Checks small UI behaviours through simulated touches and timed waits: label and texture
 * animations, layout fitting, the viewport camera, joysticks and touchpads, the FPS label, logging
 * and timed destruction. The Press, Drag and Release helpers each advance a frame, so components
 * have read the new touch before any assertion.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    static void Press(float x, float y)
    {
        Input.Press(new Vector2(x, y));
        Engine.Frame();
    }

    static void Drag(float x, float y)
    {
        Input.Drag(new Vector2(x, y));
        Engine.Frame();
    }

    static void Release()
    {
        Input.Release();
        Engine.Frame();
    }

    [Fact]
    public void LoadingLabelDotsCycle()
    {
        GameObject go = new GameObject("Loading");
        Text text = go.AddComponent<Text>();
        text.text = "Loading";
        go.AddComponent<NULoadingLabel>();
        string[] seen = new string[5];
        for (int i = 0; i < seen.Length; i++)
        {
            // At 0.35-second steps the label gains a dot each time and wraps back to none after
            // three.
            Wait(0.35f);
            seen[i] = text.text;
        }
        Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading", "Loading." }, seen);
    }

    [Fact]
    public void SpinnerTurnsAtItsSpeed()
    {
        GameObject go = new GameObject("Spinner");
        go.AddComponent<RectTransform>();
        go.AddComponent<NURotator>().SpeedVector = new Vector3(0, 0, -180);
        Wait(0.5f);
        // -180 degrees per second for 0.5 seconds turns -90, which reads back as 270.
        Assert.Equal(270, go.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void TrickCyclesTextures()
    {
        StartMenu();
        UITexture trick = Get<UITexture>("Trick");
        string[] seen = new string[4];
        for (int i = 0; i < seen.Length; i++)
        {
            // Read before each 0.5-second wait, the texture steps through three textures and wraps
            // around.
            seen[i] = trick.mainTexture.name;
            Wait(0.5f);
        }
        Assert.Equal(new[] { "Trick0", "Trick1", "Trick2", "Trick0" }, seen);
    }

    [Fact]
    public void LogoKeepsSpriteAspect()
    {
        StartMenu();
        Assert.Equal(2, Get<AspectRatioFitter>("Logo").aspectRatio);
    }

    [Fact]
    public void SpritelessImageIsColoured()
    {
        StartMenu();
        Assert.Equal(Color.black, Get<Image>("MissingImage").color);
    }

    [Fact]
    public void ViewportFollowsMarkers()
    {
        StartGame();
        Camera cam = Get<Camera>("ViewportCamera");
        Rect rect = cam.rect;
        // Rounded to three places, the camera's rect follows the markers, and hiding one marker
        // disables the camera.
        Assert.Equal(new[] { 0.144f, 0.3f, 0.711f, 0.4f }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => (float)System.Math.Round(v, 3)));
        Assert.Equal(0.4f, cam.orthographicSize, 3);
        GameObject.Find("ViewTopLeft").SetActive(false);
        Engine.Frame();
        Assert.False(cam.enabled);
    }

    [Fact]
    public void CanvasJoystickEasesTowardStick()
    {
        StartGame();
        CanvasJoystick joy = Get<CanvasJoystick>("CanvasJoystick");
        Press(540, 1300);
        // A 50-pixel drag reads 1/6 after a frame and eases into the third-to-two-thirds band by
        // half a second; release sets it straight to 0.
        Drag(590, 1300);
        Engine.Frame();
        Assert.Equal(1 / 6f, joy.ValueHorizontal, 3);
        Wait(0.5f);
        Assert.InRange(joy.ValueHorizontal, 0.33f, 0.67f);
        Assert.Equal(0, joy.ValueVertical, 1);
        Release();
        Assert.Equal(0, joy.ValueHorizontal);
    }

    [Theory]
    [InlineData(540, 800, 640)]
    [InlineData(700, 800, 540)]
    public void CanvasJoystickStickStaysInBase(float press, float drag, float stick)
    {
        StartGame();
        Press(press, 1300);
        Drag(drag, 1300);
        // From a press at 540, a drag to 800 leaves the stick at 640, 100 pixels out; from a press
        // at 700 the stick stays at 540.
        Assert.Equal(stick, Get<Image>("Base").transform.GetChild(0).position.x);
    }

    [Fact]
    public void NJoystickEasesTowardStick()
    {
        StartGame();
        NJoystick joy = Get<NJoystick>("NJoystick");
        Press(540, 960);
        Drag(540 + 288, 960);
        Wait(0.5f);
        // A 288-pixel drag eases to 0.667 in half a second.
        Assert.Equal(0.667f, joy.ValueHorizontal, 3);
        Release();
        Assert.Equal(0, joy.ValueHorizontal);
        // Hidden on release, it ignores a later press outside its zone
        joy.HideOnRelease = true;
        Press(540, 960);
        Release();
        Press(40, 960);
        Drag(100, 960);
        Wait(0.5f);
        Assert.Equal(0, joy.ValueHorizontal);
    }

    [Fact]
    public void TouchpadGivesDragDirection()
    {
        StartGame();
        CNTouchpad pad = Get<CNTouchpad>("Touchpad");
        Press(270, 1600);
        Drag(370, 1650);
        // A drag of 100 by 50 normalizes to 0.894 and 0.447; release sets the axis to zero and
        // ends tweaking.
        Assert.Equal(0.894f, pad.GetAxis("Horizontal"), 3);
        Assert.Equal(0.447f, pad.GetAxis("Vertical"), 3);
        Release();
        Assert.Equal(0, pad.GetAxis("Horizontal"));
        Assert.False(pad.IsCurrentlyTweaking);
    }

    [Fact]
    public void ThrowableTouchpadDriftsAfterRelease()
    {
        StartGame();
        CNThrowableTouchpad pad = Get<CNThrowableTouchpad>("ThrowableTouchpad");
        Press(810, 1600);
        Drag(910, 1600);
        Assert.Equal(0.9f, pad.GetAxis("Horizontal"), 3);
        Release();
        // The axis reads 0.9 while dragging and 0.81 just after release, then falls to 0 within a
        // second.
        Assert.Equal(0.81f, pad.GetAxis("Horizontal"), 3);
        Wait(1f);
        Assert.Equal(0, pad.GetAxis("Horizontal"));
    }

    [Fact]
    public void FpsCounterShowsFps()
    {
        StartMenu();
        Wait(0.5f);
        // The engine's steady 60 frames a second gives 60 for the current, minimum and maximum
        // values.
        Assert.Contains("FPS: 60 (60-60)", GUI.Labels.Select(l => l.Value));
    }

    [Fact]
    public void CDebugForwardsToDebug()
    {
        CDebug.Log("a");
        CDebug.LogWarning("b");
        CDebug.LogError("c");
        Assert.Contains("[log] a", Output);
        Assert.Contains("[warning] b", Output);
        Assert.Contains("[error] c", Output);
    }

    [Fact]
    public void OsxHandlerRemovesItselfOffMac()
    {
        StartMenu();
        // The handler stays only on the Mac player.
        Assert.Equal(Application.platform == RuntimePlatform.OSXPlayer, Active("OSXHandler"));
    }

    [Fact]
    public void ParticlesDestroyedAfterDuration()
    {
        StartGame();
        // Sparks are still there at 1.8 seconds and destroyed by 2.1.
        Wait(1.8f);
        Assert.True(Active("Sparks"));
        Wait(0.3f);
        Assert.False(Active("Sparks"));
    }
}
