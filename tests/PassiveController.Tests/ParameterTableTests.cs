/*
 * Exercises ConcurrentParameterTable loaded from the installed default folder: chain structure,
 * XML write and reload, the read and write queues, rating look-up tables, pending-read bookkeeping
 * and the split between feedbacks and setpoints. Tests that write files use a fresh temporary
 * folder, so the installed table stays unchanged. The constructor takes a folder and reads
 * ParameterTable.xml inside it.
 */
using System;
using System.IO;
using System.Linq;
using ParameterManager;
using PassiveControllerEntites;
using Xunit;

// the serial tests share one device, and StartupCheck's test moves the installed table for a moment
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConcurrentParameterTableTests
{
    /// <summary>
    /// This is a folder with a trailing slash, and callers append file names to it.
    /// </summary>
    public static readonly string DefaultTable = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/EVDARIA/PQ Connect/Parameter Tables/Default/";

    static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void ShippedDefaultTableLoadsEveryParameterInChains()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        Assert.Equal(DefaultTable + "ParameterTable.xml", table.CurrentTable);
        // Distinct drops enum members that share an address value.
        Assert.Equal(Enum.GetValues(typeof(UiParameterMap)).Cast<int>().Distinct().Count(), table.Length);
        Assert.Equal("PARAM_KEY", table[536].Description);
        Assert.Equal("SYS_INT_HB", table[(int)UiParameterMap.SYS_INT_HB].Description);
        Assert.Equal("SYS_USAGE_AVG", table[(int)UiParameterMap.SYS_USAGE_AVG].Description);
        Assert.True(table[536].IsWritable);
        Assert.False(table[258].IsWritable);
        Assert.Equal(0, table[536].Default);
        // Each parameter knows the head address and the length of the register run it belongs to:
        // 535 and 536 form one chain of two registers.
        Assert.Equal((535, 2), (table[536].ChainHead, table[536].ChainLength));
        Assert.Equal((10, 4), (table[13].ChainHead, table[13].ChainLength));
        Assert.Equal((250, 9), (table[258].ChainHead, table[258].ChainLength));
    }

    [Fact]
    public void WrittenTableReloadsWithItsValues()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        table[600].Value = 5;
        string dir = TempDir();
        table.writeParameterTable(dir + "ParameterTable.xml");
        var reloaded = new ConcurrentParameterTable(dir);
        Assert.Equal(table.Length, reloaded.Length);
        Assert.Equal(5, reloaded[600].Value);
        Assert.Equal("MB_SLAVE_ADDRESS", reloaded[600].Description);
        Assert.Equal((600, 4), (reloaded[603].ChainHead, reloaded[603].ChainLength));
    }

    [Fact]
    public void ReadQueueHoldsEachChainHeadOnce()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        // 11 and 13 both sit in the chain headed by 10, so the queue gets 10 once, and 536 brings
        // in 535.
        table.EnqueueReadParam(11, false);
        table.EnqueueReadParam(13, true);
        table.EnqueueReadParam(536, false);
        Assert.Same(table[10], table.DequeueReadParam());
        Assert.Same(table[535], table.DequeueReadParam());
        Assert.False(table.HasParamsToRead());
        // An empty queue yields null rather than throwing.
        Assert.Null(table.DequeueReadParam());
    }

    [Fact]
    public void WriteQueueTakesKnownAddressesAndChangedSetpoints()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        // No parameter has address 1, so nothing is queued.
        table.EnqueueWriteParam(1, 5);
        Assert.False(table.HasParamsToWrite());

        table.EnqueueWriteParam(600, 3);
        // Queuing the same address again only updates Requested, and the queue still holds it
        // once.
        table.EnqueueWriteParam(600, 4);
        Assert.Equal(4, table[600].Requested);
        Assert.Same(table[600], table.DequeueWriteParam());
        Assert.Null(table.DequeueWriteParam());

        table[600].Value = 4;        // read back as requested
        table[536].Requested = 7878; // differs from the value
        table[500].Requested = 0;    // as it is
        table[258].Requested = 2;    // a feedback
        // Only setpoints whose Requested differs from Value are queued: 600 and 500 match, and 258
        // is a feedback.
        table.EnqueueWriteAllParams();
        Assert.Same(table[536], table.DequeueWriteParam());
        Assert.False(table.HasParamsToWrite());
    }

    [Fact]
    public void LookUpTableRoundTripsAndSetsRequestedValues()
    {
        var lookUp = new LookUpTable();
        lookUp.AddParameter("HGP 480V", 536, 7878);
        var table = new ConcurrentParameterTable(DefaultTable);
        table.LoadLookUpTable(lookUp);
        string dir = TempDir();
        table.WriteLookUpTable(dir + "Rating.xml");

        var other = new ConcurrentParameterTable(DefaultTable);
        other.LoadLookUpTable(dir + "Rating.xml");
        Assert.Equal(new[] { "HGP 480V" }, other.RatingNames);
        other[600].Default = 9;
        // Entries from the rating set Requested, and other setpoints take their Default, as 600
        // shows.
        other.LoadWriteValueSet("HGP 480V");
        Assert.Equal(7878, other[536].Requested);
        Assert.Equal(9, other[600].Requested);

        var withoutRatings = new ConcurrentParameterTable(DefaultTable); // the Default table has no Rating.xml
        // Without Rating.xml no rating named HGP 480V exists, and 536 ends at 0, which is also its
        // Default.
        withoutRatings.LoadWriteValueSet("HGP 480V");
        Assert.Equal(0, withoutRatings[536].Requested);
    }

    [Fact]
    public void PendingReadsAndCycleCounts()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        Assert.Equal(0, table.PendingReadCount);
        table.MarkParamPendingRead(12);
        Assert.Equal(1, table.PendingReadCount);
        // Parameter 12 was marked pending before both increments and counts 2.
        table.IncrementCycleCount();
        table.IncrementCycleCount();
        Assert.Equal(2, table[12].CycleCount);
        // true records 1 and false records -1, even for 13, which was never marked pending.
        table.UnmarkParamPendingRead(12, true);
        table.UnmarkParamPendingRead(13, false);
        Assert.Equal(1, table[12].IsLastReadSuccessful);
        Assert.Equal(-1, table[13].IsLastReadSuccessful);
    }

    [Fact]
    public void ExportsSplitFeedbacksFromSetpoints()
    {
        var table = new ConcurrentParameterTable(DefaultTable);
        var feedbacks = table.ExportFeedbacks();
        var setpoints = table.ExportSetpoints();
        // Every parameter lands in exactly one export, with the split at address 500.
        Assert.Equal(table.Length, feedbacks.Count + setpoints.Count);
        Assert.Contains(258, feedbacks.Keys);
        Assert.Contains(500, setpoints.Keys);
        Assert.All(setpoints.Keys, a => Assert.True(a >= 500));
        Assert.All(feedbacks.Keys, a => Assert.True(a < 500));
    }
}
