using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Hex_Flash_Utility;
using Xunit;

// HexFlashUtility against the bootloader stand-in that stubs/attach.sh attaches at /dev/ttyUSB91
public class HexFlashTests
{
    static string Record(int type, int address, params byte[] data)
    {
        // Layout: byte count, address high then low, record type, data, then a checksum byte.
        var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
        bytes.AddRange(data);
        bytes.Add((byte)-bytes.Sum(b => b));
        return ":" + string.Concat(bytes.Select(b => b.ToString("X2"))) + "\r\n";
    }

    // InitHexUpdate reads Master100Production.hex from the working directory
    static HexFlashUtility FlashOf(string port, params string[] records)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "Master100Production.hex"), string.Concat(records));
        // Changes the working directory for the whole process, not just this test.
        Directory.SetCurrentDirectory(dir);
        var flash = new HexFlashUtility();
        flash.InitHexUpdate(port);
        return flash;
    }

    static Thread Run(HexFlashUtility flash)
    {
        var run = new Thread(flash.RunHexUpdate);
        run.Start();
        return run;
    }

    [Fact]
    public void FlashedImageHoldsExactlyTheHexData()
    {
        // Two 16-byte records fill 0x0000 through 0x001F without a gap. The type 4 record sets the
        // upper 16 bits to 0x0002 for the bytes of high.
        byte[] low = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray(), high = { 0xDE, 0xAD, 0xBE, 0xEF, 0x55 };
        var flash = FlashOf("/dev/ttyUSB91",
            Record(0, 0x0000, low), Record(0, 0x0010, low),
            Record(4, 0, 0x00, 0x02), Record(0, 0x1234, high),
            Record(1, 0));
        // Removes any earlier image so that only this run's reset can produce the file.
        File.Delete("/tmp/ttyUSB91.image");
        var run = Run(flash);
        // Terminate ends a stuck run so the assertions still execute.
        if (!run.Join(30000))
            flash.Terminate();
        Assert.Equal(COMMAND_STATE.Done, flash.GetProgramState());
        var expected = low.Concat(low).Select((b, i) => (0x0000L + i, b)).Concat(high.Select((b, i) => (0x21234L + i, b)));
        Assert.Equal(expected.Select(e => e.Item1.ToString("X8") + " " + e.b.ToString("X2")), File.ReadAllLines("/tmp/ttyUSB91.image"));
    }

    [Fact]
    public void PortThatCannotOpenEndsTheRunAtOnce()
    {
        var flash = FlashOf("/dev/ttyUSB99", Record(0, 0, 1, 2), Record(1, 0));
        var watch = Stopwatch.StartNew();
        // Runs on the test thread: a port that cannot open must make RunHexUpdate return quickly.
        flash.RunHexUpdate();
        Assert.InRange(watch.ElapsedMilliseconds, 0, 2000);
        // The run stops in its first state, with no progress made.
        Assert.Equal(COMMAND_STATE.Handshake, flash.GetProgramState());
        Assert.Equal(0, flash.GetProgrammingProgress());
    }

    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern int close(int fd);

    [Fact]
    public void TerminateEndsARunWhoseDeviceNeverAnswers()
    {
        // Only the master end is held and never read, so the flashing side's records go
        // unanswered.
        int master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY: a terminal nobody answers on
        try
        {
            Assert.True(master >= 0 && grantpt(master) == 0 && unlockpt(master) == 0);
            var flash = FlashOf(Marshal.PtrToStringAnsi(ptsname(master)), Record(0, 0, 1, 2), Record(1, 0));
            var run = Run(flash);
            Assert.False(run.Join(500)); // handshakes, resent every 40 ms
            Assert.Equal(COMMAND_STATE.Handshake, flash.GetProgramState());
            flash.Terminate();
            Assert.True(run.Join(2000));
            // Terminate leaves the state at Done even though nothing was flashed.
            Assert.Equal(COMMAND_STATE.Done, flash.GetProgramState());
        }
        finally
        {
            // Closing the master removes the pseudo-terminal even if an assertion failed.
            close(master);
        }
    }
}
