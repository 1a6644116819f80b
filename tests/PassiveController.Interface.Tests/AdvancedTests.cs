/*
 * Tests the Advanced screen with a real PCData and PCLogic. Its private grid updater is invoked
 * through reflection, and the rows of its two private grids are read back. The rows are checked
 * against the parameter table, first as loaded and then after the table is replaced by a file that
 * differs in one address.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ParameterManager;
using PassiveControllerData;
using PassiveControllerInterface;
using PassiveControllerLogic;
using Xunit;

// The Advanced screen as Program builds it; its grid updater is called as its refresh calls it.
public class AdvancedTests
{
    /// <summary>
    /// The installed default table, which is copied and edited below, so the test needs it on disk.
    /// </summary>
    static readonly string DefaultTable = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/EVDARIA/PQ Connect/Parameter Tables/Default/";

    /// <summary>
    /// Reflection by name: renaming updateParamTables, or making it static, breaks this helper with
    /// a null reference.
    /// </summary>
    static void Refresh(Advanced screen) => typeof(Advanced).GetMethod("updateParamTables", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, null);
    /// <summary>
    /// Reads a private DataGridView field by its name; column 0 holds the parameter name and column
    /// 1 its address.
    /// </summary>
    static DataGridViewRow[] Rows(Advanced screen, string grid) => ((DataGridView)typeof(Advanced).GetField(grid, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Rows.Cast<DataGridViewRow>().ToArray();

    [Fact]
    public void GridsShowTheTableAndFollowItWhenItChanges()
    {
        var data = new PCData();
        try
        {
            using (var screen = new Advanced(data, new PCLogic(data)))
            {
                Refresh(screen); // the first refresh fills the empty grids
                // Every table entry lands in exactly one of the two grids.
                Assert.Equal(data.ParamTable.Length, Rows(screen, "dgvSetpoints").Length + Rows(screen, "dgvFeedbacks").Length);
                Assert.Equal("PARAM_KEY", Rows(screen, "dgvSetpoints").Single(r => (int)r.Cells[1].Value == 536).Cells[0].Value);

                // a table of the same size, with an address that the grids don't hold
                string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
                Directory.CreateDirectory(dir);
                // Changing 302 to 499 keeps the row count, so only a refresh that compares
                // addresses, not counts, shows 499.
                File.WriteAllText(dir + "ParameterTable.xml", File.ReadAllText(DefaultTable + "ParameterTable.xml").Replace("<Address>302</Address>", "<Address>499</Address>"));
                data.ParamTable = new ConcurrentParameterTable(dir);
                Refresh(screen);
                Assert.Contains(Rows(screen, "dgvFeedbacks"), r => (int)r.Cells[1].Value == 499);
            }
        }
        finally
        {
            // In finally, so the data layer's background work stops even when an assertion fails.
            data.Terminate();
        }
    }
}
