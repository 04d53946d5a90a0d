/*
 * Checks the game in the scenes that Program builds, calling Engine.Frame one frame at a time:
 * walking, charging and what a charge does to the field and the sections, the jump, the power
 * text, the scene changes and the FPS label. The helpers look the player up again on each use,
 * because every scene load replaces all objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each job of the game, from the start's own scenes, a frame at a time. The engine's state is
/// static, so these run one after another in this one class.
/// </summary>
public class GameTests
{
    private static GameObject Player => GameObject.Find("Player");
    private static Move Move => Player.GetComponent<Move>();
    private static Rigidbody Body => Player.GetComponent<Rigidbody>();

    /// <summary>
    /// Registers the scenes again and runs one frame. The requested scene is built at the end of
    /// that frame, and its Start calls come in the next one.
    /// </summary>
    private static void Load(string scene)
    {
        Program.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Holds the same keys in every frame, so GetKeyDown is true only in the first; this is why the
    /// tests let go of a key between presses.
    /// </summary>
    private static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    private static float[] SectionHeights() => Program.Sections.Select(s => (float)System.Math.Round(s.transform.position.y, 3)).ToArray();

    [Fact]
    public void WalkAcceleratesUpToTheTopSpeedEitherWay()
    {
        Load("Prot");
        Run(15, KeyCode.D);
        Assert.Equal(2.0f, Body.velocity.x, 3);
        Run(30, KeyCode.D);
        Assert.Equal(4.0f, Body.velocity.x, 3);
        Run(90, KeyCode.A);
        Assert.Equal(-4.0f, Body.velocity.x, 3);
        Assert.Equal(0.0f, Player.transform.position.y, 2);
    }

    [Fact]
    public void ChargeFreezesThePlayerRedForOneSecondUpToTheMaximum()
    {
        Load("Prot");
        Run(1, KeyCode.J);
        Run(1);
        // This second press comes while the first charge's second is still running, and it must
        // not add to the count.
        Run(1, KeyCode.J);
        Assert.Equal(1, Move.Charge);
        Assert.Equal(Color.red, Player.GetComponent<Renderer>().material.color);
        Assert.False(Body.useGravity);

        Run(59);
        Assert.Equal(Color.blue, Player.GetComponent<Renderer>().material.color);
        Assert.True(Body.useGravity);

        // Six presses in all still leave the count at 5, its maximum.
        for (int i = 0; i < 5; i++)
        {
            Run(1, KeyCode.J);
            Run(61);
        }
        Assert.Equal(5, Move.Charge);
    }

    [Fact]
    public void ChargeTwistsTheFieldBeyondThePlayerOverOneSecond()
    {
        Load("Prot");
        Run(1, KeyCode.J);
        Run(60);
        Vector3[] vertices = Program.FieldMesh.vertices;
        // The left end, at x = -2, keeps its heights, while the right end is mirrored to 0.5 and
        // 1.5.
        Assert.Equal(new[] { -0.5f, -1.5f, 0.5f, 1.5f }, new[] { vertices[0].y, vertices[1].y, vertices[^2].y, vertices[^1].y }.Select(y => (float)System.Math.Round(y, 2)));
    }

    [Theory]
    [InlineData(1.5f, 1.0f)]
    [InlineData(1.6f, -1.0f)]
    public void ChargeFlipsTheSectionsFromThePlayersRightEdgeOn(float playerX, float secondSectionY)
    {
        Load("Prot");
        Player.transform.position = new Vector3(playerX, 0, 0);
        Run(1, KeyCode.J);
        Run(60);
        Assert.Equal(new[] { -1.0f, secondSectionY, 1.0f, 1.0f }, SectionHeights());
    }

    [Fact]
    public void JumpSpendsAChargeInTheHeldDirectionWithDragForItsTime()
    {
        Load("Prot");
        Run(1, KeyCode.Space);
        Assert.Equal(0.0f, Body.velocity.y, 3);

        Run(1, KeyCode.J);
        Run(61);
        Run(1, KeyCode.Space, KeyCode.W, KeyCode.A);
        Assert.Equal(0, Move.Charge);
        // Up and left together split a speed of 53.333 at 45 degrees, giving 53.333 / √2 ≈ 37.712
        // on each axis.
        Assert.Equal(-37.712f, Body.velocity.x, 2);
        Assert.Equal(37.712f, Body.velocity.y, 2);
        Assert.Equal(4.0f, Body.drag);
        Run(46);
        Assert.Equal(0.0f, Body.drag);

        // The same speed at 30 frames a second shows that the jump does not scale with deltaTime.
        // The rate is reset before the assert, so a failure cannot carry it into later tests.
        Time.deltaTime = 1.0f / 30.0f;
        Run(1, KeyCode.J);
        Run(31);
        Run(1, KeyCode.Space);
        Time.deltaTime = 1.0f / 60.0f;
        Assert.Equal(53.333f, Body.velocity.y, 2);
    }

    [Fact]
    public void PowerCounterShowsTheCharges()
    {
        Load("Prot");
        Run(1);
        Assert.Equal("パワー : 0", GameObject.Find("Power").GetComponent<Text>().text);
        Run(1, KeyCode.J);
        Assert.Equal("パワー : 1", GameObject.Find("Power").GetComponent<Text>().text);
    }

    [Fact]
    public void FallingOntoTheDeathColliderLoadsTheResult()
    {
        Load("Prot");
        Run(60, KeyCode.A);
        Assert.Equal("Prot", Engine.Scene);
        Run(140, KeyCode.A);
        Assert.Equal("Result", Engine.Scene);
    }

    [Fact]
    public void ResultRestartsAFreshProtOnROrQuitsOnEscape()
    {
        Load("Prot");
        Run(1, KeyCode.J);
        Run(60);
        Load("Result");
        Run(1, KeyCode.R);
        Assert.Equal("Prot", Engine.Scene);
        // The rebuilt scene has every section back at -1 and, after one charge, a count of 1, so
        // nothing carries over from the earlier Prot.
        Assert.Equal(new[] { -1.0f, -1.0f, -1.0f, -1.0f }, SectionHeights());
        Run(1, KeyCode.J);
        Run(120);
        Assert.Equal(1, Move.Charge);
        Assert.Equal(new[] { -1.0f, 1.0f, 1.0f, 1.0f }, SectionHeights());

        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Load("Result");
        Run(1, KeyCode.Escape);
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void FpsDisplayShowsTheFrameRateOfTheLastHalfSecond()
    {
        Load("Prot");
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 1.2)
        {
            Run(1);
            System.Threading.Thread.Sleep(10);
        }
        // float.Parse needs the FPS label to be the only text drawn in the last frame; the 10 ms
        // sleeps keep the rate well under 110.
        Assert.InRange(float.Parse(GUILayout.Drawn), 10.0f, 110.0f);
    }
}
