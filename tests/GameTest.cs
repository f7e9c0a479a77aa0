using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a clean engine, its own save folder, English, a 1080 x 1920 screen and a fixed
/// random seed; what the game prints is captured in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.DataPath = dataPath;
        EngineHost.Language = SystemLanguage.English;
        UnityEngine.Screen.SetResolution(1080, 1920, true);
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected string Output => output.ToString();

    protected static T Get<T>(string objectName) =>
        EngineHost.Objects.Where(o => o.name == objectName).OrderBy(o => !o.activeInHierarchy).First().GetComponent<T>();
    protected static string TextOf(string objectName) => Get<Text>(objectName).text;
    protected static bool Shown(string objectName) => EngineHost.Objects.Any(o => o.name == objectName && o.activeInHierarchy);
    protected static BallManager Balls => Get<BallManager>("BallManager");
    protected static BulletManager Cannon => Get<BulletManager>("BulletManager");
    protected static ScoreManager Scores => GameManager.Instance.ScoreMngr;

    protected static bool RunUntil(Func<bool> condition, float seconds = 30)
    {
        for (int frames = (int)(seconds * 60); frames > 0; frames--)
        {
            if (condition()) return true;
            EngineHost.Step();
        }
        return condition();
    }

    protected static void Click(string name) => Assert.True(Game.Click(name), "no active button " + name);

    /// <summary>Starts the game, taps play and waits until the chain has rolled in and the cannon is loaded.</summary>
    protected static void Play()
    {
        Game.Start();
        Click("PlayButton");
        Assert.True(RunUntil(() => Balls.isMoveAble && Cannon.bullet));
        EngineHost.Run(0.3f);
    }

    /// <summary>The lowest ball on the screen with four touching balls on either side, and more than eight from avoid.</summary>
    protected static int Target(int avoid = -100)
    {
        var balls = Balls.balls;
        return Enumerable.Range(5, balls.Count - 9).Where(i => Math.Abs(i - avoid) > 8)
            .Where(i => Enumerable.Range(i - 4, 8).All(j => balls[j + 1].trackIndex - balls[j].trackIndex == BallManager.BallDistance))
            .OrderBy(i => Camera.main.WorldToScreenPoint(balls[i].transform.position).y).First();
    }

    /// <summary>Gives the chain balls from index first on these colour ids.</summary>
    protected static void Paint(int first, params int[] ids)
    {
        for (int i = 0; i < ids.Length; i++) Balls.balls[first + i].id = ids[i];
    }

    /// <summary>Waits until the cannon's ball has risen into place.</summary>
    protected static void Ready() =>
        Assert.True(RunUntil(() => Cannon.bullet && Vector3.Distance(Cannon.bullet.transform.position, Cannon.transform.position) < 0.01f, 2));

    /// <summary>
    /// Aims at the ball and fires the loaded shot (of the given colour id) as a player does, then
    /// puts the shot beside the ball, on its front or back side, so that the hit is certain; waits
    /// until the shot has been resolved, or until the condition holds.
    /// </summary>
    protected static void FireInto(BallController target, bool front, int id, Func<bool> until = null)
    {
        Ready();
        Cannon.bullet.GetComponent<BallController>().id = id;
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        EngineHost.Press(screen.x, screen.y);
        EngineHost.Release();
        var shot = EngineHost.Objects.Select(o => o.GetComponent<BulletController>()).Single(b => b != null && b.isShooting);
        var tracks = Get<RoadManager>("RoadManager").tracks;
        Vector3 along = tracks[target.trackIndex + 20] - tracks[target.trackIndex - 20];
        Vector3 side = new Vector3(-along.z, 0, along.x).normalized * 0.4f, near = tracks[target.trackIndex + (front ? -20 : 20)];
        float Clearance(Vector3 p) => Balls.balls.Where(b => b != target).Min(b => Vector3.Distance(b.transform.position, p));
        Vector3 spot = Clearance(near + side) > Clearance(near - side) ? near + side : near - side;
        Assert.True(Clearance(spot) > 0.5f);
        shot.transform.position = spot - shot.GetComponent<Rigidbody>().velocity * Time.deltaTime;
        Assert.True(RunUntil(until ?? (() => !shot && Balls.isMoveAble), 10));
    }
}
