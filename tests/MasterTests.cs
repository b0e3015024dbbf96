/*
 * Tests the Master solver with xUnit. Each test builds a 60 x 60 instance through NewMaster, sets
 * a starting field by an initializer or direct array writes, and runs a time step or a boundary or
 * pressure routine. It then checks exact values or signs in u, v and p. A shared helper runs any
 * given pressure routine on the rotation state.
 */
using System;
using System.Threading.Tasks;
using Fluid_Mac_method;
using Xunit;

public class MasterTests
{
    static Master NewMaster() => new Master(60, 60, 0.1, 0.1, 0.01, 100);

    // A rigid rotation from zero pressure: the cross gradients make the centre lowest.
    static void RotationPressureIsLowestAtTheCentre(Action<Master> solve)
    {
        var r = NewMaster();
        r.Initializevortex();
        // Zeroing p first means the asserted pressures can come only from the routine under test.
        Array.Clear(r.p);
        solve(r);
        Assert.True(r.p[25, 25] < r.p[10, 25]);
        Assert.True(r.p[10, 25] < 0);
    }

    [Fact]
    public void FlowPastTheObstacle()
    {
        var m = NewMaster();
        for (int n = 0; n < 5; n++)
        {
            m.timeevolvekakutyu();
        }
        for (int j = 0; j < 60; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                // After five steps, columns 0 to 2 must still hold exactly 0.5 in every row.
                Assert.Equal(0.5, m.u[i, j]);
            }
        }
        Assert.Equal(0.0, m.u[40, 40]);
        Assert.Equal(0.0, m.v[40, 40]);
        Assert.True(m.u[5, 40] > 0);
        Assert.True(m.p[29, 40] > m.p[52, 40]);
    }

    [Fact]
    public void VortexBetweenWalls()
    {
        var m = NewMaster();
        m.Initializevortex();
        m.timevolve();
        for (int k = 0; k < 60; k++)
        {
            Assert.Equal(0.0, m.u[1, k]);
            Assert.Equal(0.0, m.v[58, k]);
            Assert.Equal(0.0, m.u[k, 58]);
            Assert.Equal(0.0, m.v[k, 1]);
            // Each ghost value must equal minus its mirror two cells inward, with the cell between
            // them held at zero.
            Assert.Equal(-m.u[2, k], m.u[0, k]);
            Assert.Equal(-m.v[57, k], m.v[59, k]);
            Assert.Equal(-m.u[k, 2], m.u[k, 0]);
            Assert.Equal(-m.v[k, 57], m.v[k, 59]);
        }
        Assert.True(m.v[40, 20] < 0);
        Assert.True(m.v[20, 20] > 0);

        RotationPressureIsLowestAtTheCentre(r => r.changeP());
    }

    [Fact]
    public void DiffusionBetweenWalls()
    {
        var m = NewMaster();
        m.Initializediffusion();
        m.timevolve();
        Assert.True(m.v[40, 20] > 0);
        Assert.True(m.v[20, 20] < 0);
        Assert.True(m.u[20, 40] > 0);
        Assert.True(m.u[20, 20] < 0);
    }

    [Fact]
    public void ReverseSweepsSolveRowOne()
    {
        var m = NewMaster();
        // Running the sweeps on a task lets a routine that never returns fail after 60 s instead
        // of hanging the whole run.
        var sweeps = Task.Run(() =>
        {
            m.changeVinv();
            m.changePinv();
        });
        Assert.True(sweeps.Wait(TimeSpan.FromSeconds(60)), "changePinv did not return");
        Assert.NotEqual(0.0, m.p[3, 1]);

        RotationPressureIsLowestAtTheCentre(r => r.changePinv());
    }

    [Fact]
    public void WallPressureFollowsTheViscousTerm()
    {
        var m = NewMaster();
        m.u[2, 10] = 0.5;
        m.p[2, 10] = 1.0;
        m.pkyoukaizyouken();
        // With p[2,10] = 1.0 and u[2,10] = 0.5, the value must be 0.95, compared to 12 decimal
        // places.
        Assert.Equal(0.95, m.p[1, 10], 12);
    }

    [Fact]
    public void ObstacleEdgesTakeThePressureFromOutside()
    {
        var m = NewMaster();
        for (int i = 0; i < 60; i++)
        {
            for (int j = 0; j < 60; j++)
            {
                // Each value records where it came from: 4029 was copied from cell (40, 29), just
                // outside row 30.
                m.p[i, j] = i * 100 + j;
            }
        }
        m.Kakutyu[0].pboundary();
        Assert.Equal(4029, m.p[40, 30]);
        Assert.Equal(4051, m.p[40, 50]);
        Assert.Equal(2940, m.p[30, 40]);
        Assert.Equal(5140, m.p[50, 40]);
    }
}
