/*
 * Checks how PCLogic over a PCData turns register values into text for each DataCategory, and that
 * its startup check asks for a reset only when the installed default table is missing. Each test
 * calls Terminate in finally, so it runs even after a failed assertion.
 */
using System.IO;
using System.Linq;
using PassiveControllerData;
using PassiveControllerEntites;
using PassiveControllerLogic;
using Xunit;

public class LogicTests
{
    [Fact]
    public void FormattedValuesFollowTheirCategory()
    {
        var data = new PCData();
        try
        {
            var logic = new PCLogic(data);
            // The shift binds before the OR, so the low byte holds 'A' and the high byte 'B'; the
            // revision is read low byte first as "AB", and with the high byte zero it formats as
            // empty text.
            data.ParamTable[data.RevisionAddress].Value = 'A' | 'B' << 8;
            Assert.Equal("AB", logic.getFormattedValue(0, DataCategory.SOFTWARE));
            data.ParamTable[data.RevisionAddress].Value = 'A';
            Assert.Equal("", logic.getFormattedValue(0, DataCategory.SOFTWARE));
            Assert.Equal(new[] { "Yes", "No", "" }, new[] { 1, 0, 2 }.Select(v => logic.getFormattedValue(v, DataCategory.LOCK)));
            Assert.Equal(new[] { "ABC", "ACB", "undef" }, new[] { 1, 2, 0 }.Select(v => logic.getFormattedValue(v, DataCategory.ROTATION)));
            // Power factor is in thousandths, shown with three decimals: 1000 is unity, positive
            // is lead, negative is lag, and zero has no label.
            Assert.Equal(new[] { "1.000 unity", "0.950 lead", "-0.950 lag", "0.000" }, new[] { 1000, 950, -950, 0 }.Select(v => logic.getFormattedValue(v, DataCategory.POWER_FACTOR)));
            Assert.Equal("48.1", logic.getFormattedValue(481, DataCategory.VOLTAGE));
            Assert.Equal("1500", logic.getFormattedValue(1500, DataCategory.POWER));
            Assert.Equal(new[] { "0000", "001F", "BEEF" }, new ushort[] { 0, 0x1F, 0xBEEF }.Select(logic.IntToHex));
        }
        finally
        {
            data.Terminate();
        }
    }

    [Fact]
    public void StartupCheckAsksForAResetWithoutTheDefaultTable()
    {
        var data = new PCData();
        string table = ConcurrentParameterTableTests.DefaultTable + "ParameterTable.xml";
        try
        {
            var logic = new PCLogic(data);
            Assert.False(logic.StartupCheck());
            File.Move(table, table + ".moved");
            Assert.True(logic.StartupCheck());
        }
        finally
        {
            // Put the table back so that later tests loading DefaultTable still find it.
            if (File.Exists(table + ".moved"))
                File.Move(table + ".moved", table);
            data.Terminate();
        }
    }
}
