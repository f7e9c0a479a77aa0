using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of the road, the chain and the shots that the playing jobs rest on.</summary>
public class ChainRuleTests : GameTest
{
    [Fact]
    public void RoadsAreTracedStepByStepAndTheNextRoadDiffersWithinTheLevelsRange()
    {
        Game.Start();
        var road = Get<RoadManager>("RoadManager");
        for (int i = 0; i < 14; i++)
        {
            road.PlayPickedRoad(i);
            var t = road.tracks;
            // A jump is a step between neighbouring track points that is more than 0.0002 away
            // from the usual 0.004 spacing. Only roads 8, 9 and 11 may have jumps.
            int jumps = Enumerable.Range(1, t.Count - 1).Count(j => System.Math.Abs(Vector3.Distance(t[j], t[j - 1]) - 0.004f) > 0.0002f);
            Assert.True(t.Count > 1000 && road.trackCount == t.Count);
            Assert.True(jumps > 0 == (i == 8 || i == 9 || i == 11), "road " + i);
        }
        // The camera moves 10 along z. The bullet position must then be 20.9 beyond the stored z
        // for the current road.
        Camera.main.transform.position += new Vector3(0, 0, 10);
        Assert.Equal(road.bulletPositions[road.roadIndex].z + 20.9f, road.GetBulletPosition().z, 3);
        var level = Get<LevelProgress>("LevelProgress");
        var start = road.tracks[0];
        // Each entry is a level number and the inclusive road range LevelUp picks from. Eight
        // picks per level, and none may repeat the road before it.
        foreach (var (number, low, high) in new[] { (1, 0, 3), (5, 4, 7), (9, 8, 13) })
        {
            level.currentLevelNumber = number;
            for (int n = 0; n < 8; n++)
            {
                int before = road.roadIndex;
                road.LevelUp();
                Assert.NotEqual(before, road.roadIndex);
                Assert.InRange(road.roadIndex, low, high);
            }
        }
        // Tracing road 13 again must give the same first point as its earlier trace.
        road.PlayPickedRoad(13);
        Assert.Equal(start, road.tracks[0]);
    }

    [Fact]
    public void TwoOfAColourStayAMatchingGapIsPulledClosedAndAnotherStaysOpen()
    {
        Play();
        int t = Target();
        // From t-2 the colours are 1,2,0,1. A colour-0 shot next to the single 0 makes only two,
        // so nothing scores and the shot stays in the chain.
        Paint(t - 2, 1, 2, 0, 1);
        var shot = Cannon.bullet.GetComponent<BallController>();
        FireInto(Balls.balls[t], true, 0);
        Assert.Equal(0, Scores.Score);
        Assert.Contains(shot, Balls.balls);

        t = Target();
        // The colours are 2,1,0,0,1,2. Three 0s go for 3 points, and the two 1s on either side are
        // pulled together to exactly one ball distance without exploding.
        Paint(t - 3, 2, 1, 0, 0, 1, 2);
        var sides = new[] { Balls.balls[t - 2], Balls.balls[t + 1] };
        FireInto(Balls.balls[t], true, 0);
        Assert.Equal(3, Scores.Score);
        Assert.Equal(BallManager.BallDistance, sides[1].trackIndex - sides[0].trackIndex);

        t = Target();
        // The colours are 1,0,0,2. Three more 0s take the score to 6, and the 1 and 2 left on
        // either side don't match, so the gap stays open.
        Paint(t - 2, 1, 0, 0, 2);
        sides = new[] { Balls.balls[t - 2], Balls.balls[t + 1] };
        FireInto(Balls.balls[t], true, 0);
        Assert.Equal(6, Scores.Score);
        Assert.True(sides[1].trackIndex - sides[0].trackIndex > BallManager.BallDistance);
    }

    /// <summary>
    /// Opens a gap behind a ball, paints that ball rainbow between the given colours, and lets a
    /// shot elsewhere close the gap; returns the two balls in front of the rainbow and the two behind.
    /// </summary>
    static BallController[][] RainbowBetween(int[] front, int[] rear)
    {
        int t = Target();
        Paint(t - 2, 1, 0, 0, 2);
        FireInto(Balls.balls[t], true, 0);
        int f = t - 2;
        // The 100 sits between front and rear, so the rainbow ball is at f.
        Paint(f - front.Length, front.Append(100).Concat(rear).ToArray());
        var sides = new[] { Balls.balls.GetRange(f - 2, 2).ToArray(), Balls.balls.GetRange(f + 1, 2).ToArray() };
        int other = Target(f);
        Paint(other - 1, 1, 2, 1);
        FireInto(Balls.balls[other], true, 0);
        return sides;
    }

    [Fact]
    public void ARainbowBallJoinsTheLongerSideAndTheFrontOneOnATie()
    {
        Play();
        var sides = RainbowBetween(new[] { 0, 1, 1 }, new[] { 2, 2, 2, 0 });
        // The 3 comes from opening the gap. The rear run 2,2,2 is longer than the front 1,1, so
        // the rainbow joins it for 4 more, and only the rear balls go.
        Assert.Equal(3 + 4, Scores.Score);
        Assert.True(sides[0].All(b => b) && sides[1].All(b => !b));
        // 1,1 and 2,2 tie, so the front side goes: 7, plus 3 for the new gap, plus 3.
        sides = RainbowBetween(new[] { 0, 1, 1 }, new[] { 2, 2, 0 });
        Assert.Equal(7 + 3 + 3, Scores.Score);
        Assert.True(sides[0].All(b => !b) && sides[1].All(b => b));
    }

    [Fact]
    public void ABombTakesWhatIsWithinItsReachAndSetsOffABombThere()
    {
        Play();
        int t = Target();
        Paint(t - 3, 2, 1, 2, 0, 0, 1);
        // Two bombs sit side by side. The second one goes off too, which is why the bomb count is
        // 2 and balls out to t-3 and t+2 are reached.
        Balls.balls[t].isWithBomb = Balls.balls[t - 1].isWithBomb = true;
        var reached = new[] { Balls.balls[t - 3], Balls.balls[t - 2], Balls.balls[t + 2] };
        FireInto(Balls.balls[t], true, 0);
        Assert.All(reached, ball => Assert.True(ball == null));
        Assert.Equal(2, Balls.dataCounter.explodeBombCount);
    }

    [Fact]
    public void TheSpeedFollowsTheScoreExceptInATimeChallenge()
    {
        Play();
        Assert.Equal(3, Balls.moveSpeed);
        // Each shot adds 3 points. 197+3 passes 200, giving speed 4; 997+3 passes 1000, giving 5.
        // In a DestroyTime challenge, passing 2000 leaves the speed at 5.
        foreach (var (before, speed, type) in new[] { (197, 4, LevelType.Endless), (997, 5, LevelType.Endless), (1997, 5, LevelType.DestroyTime) })
        {
            Balls.levelProgress.challengeInfo.ChLevelType = type;
            Scores.Score = before;
            int t = Target();
            Paint(t - 2, 2, 0, 0, 1);
            FireInto(Balls.balls[t], true, 0);
            Assert.Equal(speed, Balls.moveSpeed);
        }
    }

    static void ExplodeWithTime()
    {
        int t = Target();
        Paint(t - 2, 2, 0, 0, 1);
        Instantiate(Get<ComboBar>("ComboBar").powerUps[1]).GetComponent<PowerUp>().Show(Balls.balls[t]);
        Balls.balls[t].isWithTime = true;
        FireInto(Balls.balls[t], true, 0);
    }

    static T Instantiate<T>(T original) where T : Object => Object.Instantiate(original);

    [Fact]
    public void ATimeBallSlowsTheChainForTenSecondsAndASecondOneOnlyRestartsThem()
    {
        Play();
        ExplodeWithTime();
        // The second time ball at 5 s restarts the ten seconds. At 13 s the chain is still slowed,
        // and it is released by 16 s.
        Assert.Equal(-2, Balls.tmpMoveSpeed);
        Assert.Equal(1, Balls.dataCounter.explodeTimeCount);
        EngineHost.Run(5);
        ExplodeWithTime();
        EngineHost.Run(8);
        Assert.Equal(-2, Balls.tmpMoveSpeed);
        EngineHost.Run(3);
        Assert.True(Balls.tmpMoveSpeed > -2);
    }

    [Fact]
    public void TheGameEndsAtTrackPoint150ButNotWhileAShotIsInserted()
    {
        Play();
        Assert.True(RunUntil(() => !GameManager.Instance.IsPlay(), 60));
        Assert.InRange(Balls.balls[0].trackIndex, 96, 100);
        Click("ReviveButton");
        Assert.True(RunUntil(() => Balls.isMoveAble && Balls.balls[0].trackIndex <= 260, 60));
        Paint(0, 1, 2, 1);
        // The front passes 150 while the shot is being inserted. Play must go on until the
        // insertion ends, and the game must end within 3 s after.
        FireInto(Balls.balls[1], true, 0, () => Balls.balls[0].trackIndex <= 150);
        Assert.True(GameManager.Instance.IsPlay());
        Assert.True(RunUntil(() => !GameManager.Instance.IsPlay(), 3));
    }

    [Fact]
    public void AShotJoinsOnTheNearerSideAndBurstsOnItsSecondBounce()
    {
        Play();
        int t = Target();
        Paint(t - 2, 1, 2, 0, 1, 2);
        var hit = Balls.balls[t];
        var shot = Cannon.bullet.GetComponent<BallController>();
        FireInto(hit, true, 0);
        // The same target is hit from each side: the first shot lands just before it, the second
        // just after it.
        Assert.Equal(Balls.balls.IndexOf(hit) - 1, Balls.balls.IndexOf(shot));
        shot = Cannon.bullet.GetComponent<BallController>();
        FireInto(hit, false, 2);
        Assert.Equal(Balls.balls.IndexOf(hit) + 1, Balls.balls.IndexOf(shot));

        Ready();
        var miss = Cannon.bullet.GetComponent<Rigidbody>();
        EngineHost.Press(1075, 5);
        EngineHost.Release();
        Vector3 flight = miss.velocity;
        // A velocity no longer along the launch direction marks a bounce.
        Assert.True(RunUntil(() => Vector3.Dot(miss.velocity, flight) < flight.magnitude * flight.magnitude * 0.99f, 2));
        Assert.True(miss);
        Assert.True(RunUntil(() => !miss, 2));
    }
}
