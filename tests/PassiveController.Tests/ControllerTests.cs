using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using ParameterManager;
using PassiveControllerData;
using PassiveControllerEntites;
using PassiveControllerLogic;
using Xunit;

// The program's data layer and logic on /dev/ttyUSB90, where stubs/attach.sh attaches the controller stand-in.
public class Controller : IDisposable
{
    /// <summary>
    /// Every test in the "controller" collection shares this one connection.
    /// </summary>
    public const string Port = "/dev/ttyUSB90";
    public readonly PCData Data = new PCData();
    public readonly PCLogic Logic;
    /// <summary>
    /// Dispose puts these back after Terminate, whatever the tests changed in between.
    /// </summary>
    private readonly Parity savedParity;
    private readonly int savedSlaveID;

    public Controller()
    {
        // a pseudo-terminal has no parity: it clears it, and .NET then refuses to reopen it with parity at an unchanged speed
        savedParity = Data.parity;
        savedSlaveID = Data.modbusSlaveID;
        Data.parity = Parity.None;
        if (!Data.SetPort(Port))
            throw new InvalidOperationException(Port + " is not listed: run the tests with stubs/attach.sh");
        Logic = new PCLogic(Data);
    }

    public void Dispose()
    {
        Data.Terminate();
        Data.parity = savedParity;
        Data.modbusSlaveID = savedSlaveID;
    }

    /// <summary>
    /// Polls every 20 ms. A condition that is already true returns at once; otherwise the result is
    /// false once the limit has passed.
    /// </summary>
    public static bool Eventually(Func<bool> condition, int milliseconds = 10000)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > milliseconds)
                return false;
            Thread.Sleep(20);
        }
        return true;
    }

    // the device's value of a parameter, polled through the table
    public int Read(int address)
    {
        // Eventually's result is ignored, so a read that gets no reply returns the table's old
        // value. Callers clear the value first so an old value cannot pass.
        Data.ParamTable.EnqueueReadParam(address, false);
        Eventually(() => !Data.ParamTable.HasParamsToRead(), 5000);
        Thread.Sleep(100); // the reply
        return Data.ParamTable[address].Value;
    }
}

[CollectionDefinition("controller")]
public class ControllerCollection : ICollectionFixture<Controller> { }

[Collection("controller")]
public class PCDataSerialTests
{
    private readonly Controller c;
    public PCDataSerialTests(Controller c) { this.c = c; }

    [Fact]
    public void PortIsActiveWhileTheDeviceAnswers()
    {
        Assert.Contains(Controller.Port, c.Data.GetPortNames());
        Assert.Equal(Controller.Port, c.Data.GetComPort());
        Assert.True(Controller.Eventually(c.Data.IsCommActive));
    }

    [Fact]
    public void PollingEveryParameterReadsWholeChains()
    {
        c.Data.ParamTable.EnqueueReadAllParams();
        // 13 heads no chain of its own: its value comes in the request for the chain from 10
        Assert.True(Controller.Eventually(() => c.Data.ParamTable[13].Value == 0x67));
        // Register 12 holds the revision bytes, low byte first.
        Assert.Equal('A' | 'B' << 8, c.Data.ParamTable[12].Value);
        Assert.Equal(10, c.Data.ParamTable[13].ChainHead);
    }

    [Fact]
    public void WrittenParameterReachesTheDeviceAndReadsBack()
    {
        c.Data.ParamTable.EnqueueWriteParam(700, 1234);
        Assert.True(Controller.Eventually(() => c.Data.ParamTable[700].Value == 1234));
        // Cleared locally so Read has to bring back the device's value.
        c.Data.ParamTable[700].Value = 0;
        Assert.Equal(1234, c.Read(700));
    }

    [Fact]
    public void SingleWriteAndReadWhileTheBackgroundIsSuspended()
    {
        c.Data.SuspendBackgroundProcess();
        try
        {
            // A negative value checks that signed 16-bit values survive the round trip.
            Assert.True(c.Data.WriteModbusSingle(701, -77));
            Assert.True(Controller.Eventually(() => c.Data.ReadModbusSingle(701), 2000));
            Assert.True(Controller.Eventually(() => c.Data.ParamTable[701].Value == -77, 2000));
        }
        finally
        {
            c.Data.ReleaseBackgroundProcess();
        }

        // a command that the device never answers (it has another ID) holds the suspension no longer than the watchdog would
        c.Data.modbusSlaveID = 9;
        try
        {
            Thread.Sleep(1000); // the background's requests go unanswered
            // Run on a task so that a suspension which never returns fails the test after 3 s
            // instead of blocking it.
            Assert.True(System.Threading.Tasks.Task.Run(c.Data.SuspendBackgroundProcess).Wait(3000));
            Assert.True(c.Data.ReadModbusSingle(701));
        }
        finally
        {
            c.Data.modbusSlaveID = 1;
            c.Data.ReleaseBackgroundProcess();
        }
    }

    [Fact]
    public void ExceptionReplyStoresNothing()
    {
        // an address the device does not have answers with exception 2
        c.Data.ParamTable.GetOrAdd(new Parameter(0x3BE, "BEYOND_THE_MAP", false) { Value = 42 });
        // Still 42 because the exception reply changed nothing in the table.
        Assert.Equal(42, c.Read(0x3BE));
        c.Data.ParamTable[12].Value = 0;
        Assert.Equal('A' | 'B' << 8, c.Read(12)); // and the link goes on
    }

    static void AssertThreePhases(double[] a, double[] b, double[] c, double peak)
    {
        foreach (var trace in new[] { a, b, c })
        {
            // 192 samples are 1.5 cycles, so the first 64 samples must repeat at offset 128.
            Assert.Equal(192, trace.Length);
            Assert.InRange(trace.Max(), peak * 0.9, peak * 1.3);
            for (int n = 0; n < 64; n++) // both halves in place: one cycle is 128 samples
                Assert.Equal(trace[n], trace[n + 128]);
        }
        Assert.InRange(a[0], -peak * 0.1, peak * 0.1);
        // Phases 120° apart start at sin 0 = 0, sin(-120°) ≈ -0.87 and sin(120°) ≈ 0.87 of the
        // peak.
        Assert.True(b[0] < -peak / 2 && c[0] > peak / 2);
    }

    [Fact]
    public void WaveformsAndSpectraOfEachType()
    {
        c.Data.fetchSpectrums = true;
        try
        {
            var traces = new (WaveformTypes type, Func<System.Collections.Generic.List<double>>[] fetch, Func<System.Collections.Generic.List<double>>[] spectra, double peak, int harmonic)[]
            {
                (WaveformTypes.LineVoltage, new[] { c.Data.fetchVLineABWaveform, c.Data.fetchVLineBCWaveform, c.Data.fetchVLineCAWaveform }, new[] { c.Data.fetchVLineABSpectrum, c.Data.fetchVLineBCSpectrum, c.Data.fetchVLineCASpectrum }, 6790, 5),
                (WaveformTypes.LineCurrent, new[] { c.Data.fetchILineAWaveform, c.Data.fetchILineBWaveform, c.Data.fetchILineCWaveform }, new[] { c.Data.fetchILineASpectrum, c.Data.fetchILineBSpectrum, c.Data.fetchILineCSpectrum }, 1000, 7),
                (WaveformTypes.LoadVoltage, new[] { c.Data.fetchVLoadABWaveform, c.Data.fetchVLoadBCWaveform, c.Data.fetchVLoadCAWaveform }, new[] { c.Data.fetchVLoadABSpectrum, c.Data.fetchVLoadBCSpectrum, c.Data.fetchVLoadCASpectrum }, 6790, 5),
                (WaveformTypes.LoadCurrent, new[] { c.Data.fetchILoadAWaveform, c.Data.fetchILoadBWaveform, c.Data.fetchILoadCWaveform }, new[] { c.Data.fetchILoadASpectrum, c.Data.fetchILoadBSpectrum, c.Data.fetchILoadCSpectrum }, 1000, 7),
            };
            foreach (var t in traces)
            {
                c.Data.SetActiveWaveform(t.type);
                // A raw fundamental of 1000 is 100 % before the division by 10 in PCLogic.
                Assert.True(Controller.Eventually(() => t.fetch.All(f => f()[191] != 0) && t.spectra.All(f => f()[0] == 1000), 20000), t.type.ToString());
                Thread.Sleep(300); // the last half in flight
                AssertThreePhases(t.fetch[0]().ToArray(), t.fetch[1]().ToArray(), t.fetch[2]().ToArray(), t.peak);
                foreach (var spectrum in t.spectra)
                    Assert.True(spectrum()[t.harmonic - 1] > 0);
            }
        }
        finally
        {
            // Restores the defaults the other tests in the collection rely on.
            c.Data.fetchSpectrums = false;
            c.Data.SetActiveWaveform(WaveformTypes.LineVoltage);
        }
    }
}

[Collection("controller")]
public class PCLogicSerialTests
{
    private readonly Controller c;
    public PCLogicSerialTests(Controller c) { this.c = c; }

    [Fact]
    public void DatasetScalesTracesAndShowsTheDeviceHarmonic()
    {
        c.Logic.activeWaveform = WaveformTypes.LineVoltage;
        c.Logic.doLocalFFT = true;
        Assert.True(Controller.Eventually(() => c.Logic.fetchDataset() && c.Logic.PHCLineVoltage[191] != 0));
        Assert.Equal(192, c.Logic.Time.Count);
        // vScale: the logic shows the raw sample divided by 10.
        Assert.Equal(c.Data.fetchVLineABWaveform()[32] / 10, c.Logic.PHALineVoltage[32]);
        Assert.InRange(c.Logic.VLineAFFT[4], 4.9, 5.1); // 5th harmonic at 5 %, from the local FFT
        Assert.InRange(c.Logic.VLineAFFT[0], 99.9, 100.1);

        c.Logic.doLocalFFT = false; // the device's spectra
        try
        {
            // The device's raw 1000 divided by sScale gives 100.
            Assert.True(Controller.Eventually(() => c.Logic.fetchDataset() && c.Logic.VLineCFFT[0] == 100));
            Assert.Equal(5, c.Logic.VLineAFFT[4]);
        }
        finally
        {
            c.Logic.doLocalFFT = true;
        }
    }

    [Fact]
    public void TableFollowsTheDeviceRevisionAndModel()
    {
        Assert.True(Controller.Eventually(() => c.Logic.getFormattedValue(0, DataCategory.SOFTWARE) == "AB"));
        Assert.True(Controller.Eventually(() => c.Data.getModel() == 0x67));
        string tables = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/EVDARIA/PQ Connect/Parameter Tables/";
        Assert.False(c.Logic.UpdateTableFromRev()); // no table for revision AB of the HGP 480 V 60 Hz
        string folder = tables + "AB/HGP/60Hz480V/";
        Directory.CreateDirectory(folder);
        try
        {
            File.Copy(tables + "Default/ParameterTable.xml", folder + "ParameterTable.xml");
            Assert.True(c.Logic.UpdateTableFromRev());
            Assert.Equal(folder + "ParameterTable.xml", c.Data.ParamTable.CurrentTable);
        }
        finally
        {
            // Deleted even after a failed assertion, so the next run again finds no table for
            // revision AB and the false case still holds.
            Directory.Delete(tables + "AB", true);
        }
    }

    [Fact]
    public void SaveParametersRunsTheSaveCommand()
    {
        Assert.True(c.Logic.SaveParameters());
        Assert.Equal(1, c.Read(500));
    }

    [Fact]
    public void UnlockReachesTheLevelOfItsKey()
    {
        // .NET on Linux reads a serial byte in about a millisecond, so one round of trace traffic can outlast
        // UnlockParameterAccess's one-second waits: a step that times out is taken again by the next call
        foreach (int level in new[] { 1, 2, 0 })
        {
            Assert.True(Controller.Eventually(() => c.Logic.UnlockParameterAccess(level), 30000), "level " + level);
            // Register 258 reads back the access level that was reached.
            Assert.Equal(level, c.Read(258));
            Assert.Equal(1, c.Read(500)); // the command register is back to 1
        }
    }

    [Fact]
    public void ErrorCodesFromTheFaultRegisters()
    {
        c.Data.ParamTable.EnqueueWriteParam(202, 0x0005);
        c.Data.ParamTable.EnqueueWriteParam(203, unchecked((short)0x8000));
        Assert.True(Controller.Eventually(() => c.Data.ParamTable[202].Value == 5 && c.Data.ParamTable[203].Value == -0x8000));
        Assert.Equal(new[] { 16, 17, 19 }, c.Logic.GetErrorCodes());
        c.Data.ParamTable.EnqueueWriteParam(203, 0x0001); // the single faults are numbered from 17 whatever multi faults are set
        Assert.True(Controller.Eventually(() => c.Data.ParamTable[203].Value == 1));
        Assert.Equal(new[] { 1, 17, 19 }, c.Logic.GetErrorCodes());
    }

    [Fact]
    public void ModbusSettingsMoveDeviceAndProgramToANewSlaveID()
    {
        c.Logic.doModbusSettingsUpdateRoutine(5, c.Data.baud, c.Data.parity);
        try
        {
            Assert.Equal(5, c.Data.modbusSlaveID);

            c.Data.modbusSlaveID = 9; // an update that the device doesn't hear fails, whatever the last one left in 603
            Assert.False(c.Data.doModbusSettingsUpdateRoutine(7, c.Data.baud, c.Data.parity));
            c.Data.modbusSlaveID = 5;
            Assert.Equal(5, c.Read(600)); // the device answers on its new ID
        }
        finally
        {
            // Done in finally so the rest of the collection keeps talking on slave ID 1.
            Assert.True(c.Data.doModbusSettingsUpdateRoutine(1, c.Data.baud, c.Data.parity));
        }
        Assert.Equal(1, c.Data.modbusSlaveID);
        c.Data.ParamTable[12].Value = 0;
        Assert.Equal('A' | 'B' << 8, c.Read(12));
    }
}
