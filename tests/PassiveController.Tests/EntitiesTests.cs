/*
 * Tests ArbitraryParameters, which loads quoted "address","name" rows from a CSV, splits them into
 * feedbacks and setpoints and keeps read and write queues. Also tests Gate, a lock that waits for
 * the threads inside to leave, and ConnectionWatchdog, which moves from connected to disconnected
 * to expired as refreshes stop.
 */
using System.IO;
using System.Linq;
using System.Threading;
using PassiveControllerEntites;
using Xunit;

public class ArbitraryParametersTests
{
    /// <summary>
    /// The header row and the unquoted "13,UNQUOTED" row are not loaded, which leaves three
    /// parameters.
    /// </summary>
    static ArbitraryParameters FromFile()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "\"Address\",\"Name\"", "\"12\",\"DSP_SW_VER\"", "\"499\",\"LAST_FEEDBACK\"", "\"500\",\"PARAM_USER_CMD_REQ\"", "13,UNQUOTED" });
        return new ArbitraryParameters(path);
    }

    [Fact]
    public void FileSplitsAtSetpointThreshold()
    {
        var parameters = FromFile();
        // 12 and 499 are feedbacks while 500 is a setpoint, so in this test 500 is the first
        // setpoint address.
        Assert.Equal(new[] { 12, 499 }, parameters.Feedbacks.Keys.OrderBy(k => k));
        Assert.Equal("PARAM_USER_CMD_REQ", parameters.Setpoints[500]);
        // A setpoint's pending write value starts at 0.
        Assert.Equal(0, parameters.SPWriteVals[500]);
        Assert.Equal(3, parameters.ParamVals.Count);
        // A missing file gives empty maps instead of throwing.
        Assert.Empty(new ArbitraryParameters("/nonexistent/params.csv").Setpoints);
    }

    [Fact]
    public void RefreshAndWriteOnlyKnownParameters()
    {
        var parameters = FromFile();
        Assert.False(parameters.refreshParam(13));
        Assert.True(parameters.refreshParam(12));
        Assert.True(parameters.refreshParam(12));
        // Refreshing 12 twice queues it only once.
        Assert.Equal(1, parameters.getPendingReadCount());
        parameters.refreshAllParams();
        // refreshAllParams gives one pending read per loaded parameter, without a second entry for
        // 12.
        Assert.Equal(3, parameters.getPendingReadCount());

        // Only setpoints can be written; a feedback is refused.
        Assert.False(parameters.writeParam(12, 1));
        Assert.True(parameters.writeParam(500, 7));
        // A second write to a queued address replaces its value instead of adding an entry.
        Assert.True(parameters.writeParam(500, 8)); // already queued: the newer value is written
        Assert.Equal(8, parameters.SPWriteVals[500]);
        Assert.Single(parameters.ParamsToWrite);
    }

    [Fact]
    public void RereadFollowsTheChangedFile()
    {
        var parameters = FromFile();
        // Rewrites the same file, with no header, so the reread must replace both maps completely.
        File.WriteAllLines(parameters.location, new[] { "\"12\",\"DSP_SW_REV\"", "\"501\",\"SYS_AUTO_FAULT_RESET\"" });
        parameters.RereadParams();
        Assert.Equal("DSP_SW_REV", parameters.Feedbacks.Single().Value);
        Assert.Equal(501, parameters.Setpoints.Single().Key);
    }
}

public class GateAndWatchdogTests
{
    [Fact]
    public void GateLocksOnlyWhenEmptyAndKeepsOutWhileLocked()
    {
        var gate = new Gate();
        // Exit with nobody inside fails.
        Assert.False(gate.Exit());
        Assert.True(gate.Enter());
        bool locked = false;
        // Lock waits on a background thread while one caller is still inside.
        var locking = new Thread(() => locked = gate.Lock());
        locking.Start();
        Assert.False(locking.Join(200));
        Assert.True(gate.Exit());
        Assert.True(locking.Join(2000) && locked);
        // While locked, both Enter and a second Lock fail at once. Unlock succeeds only once.
        Assert.False(gate.Enter());
        Assert.False(gate.Lock());
        Assert.True(gate.Unlock());
        Assert.False(gate.Unlock());
        Assert.True(gate.Enter());

        // two threads wait to lock the same occupied gate: only one of them gets it
        var results = new bool[2];
        var lockers = new[] { new Thread(() => results[0] = gate.Lock()), new Thread(() => results[1] = gate.Lock()) };
        foreach (var locker in lockers) locker.Start();
        // Gives both lockers time to be waiting before the gate empties.
        Thread.Sleep(200);
        Assert.True(gate.Exit());
        foreach (var locker in lockers) Assert.True(locker.Join(2000));
        Assert.Single(results, true);
    }

    [Fact]
    public void WatchdogDropsTheConnectionThenExpiresIt()
    {
        // Not connected until the first Refresh. A second without refreshes drops the connection,
        // and expiry follows within four more seconds.
        var dog = new ConnectionWatchdog();
        Assert.False(dog.IsConnected);
        dog.Refresh();
        Assert.True(dog.IsConnected);
        Thread.Sleep(1000);
        Assert.False(dog.IsConnected);
        Assert.False(dog.IsConnectionExpired);
        SpinWait.SpinUntil(() => dog.IsConnectionExpired, 4000);
        Assert.True(dog.IsConnectionExpired);
        dog.Terminate();
    }
}
