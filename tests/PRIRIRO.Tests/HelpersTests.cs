using System.IO;
using System.Windows.Forms;
using Xunit;

public class HelpersTests
{
    [Fact]
    public void DsqLineReadsBackAsTheFrameInTheFormTheExportWrites()
    {
        string dsq = Path.GetTempFileName();
        // Lower case, tabs, doubled spaces and a trailing comment must all be accepted.
        File.WriteAllText(dsq, "  e0 00 5A\t00  00   ; [50494] Power OFF\n");
        using (CDiseqcFile file = new CDiseqcFile(dsq)) {
            CFilter frame = Assert.IsType<CFramePowerOffI>(CProbeFilter.find(file.readLine()));
            // The export form is upper case with single spaces.
            Assert.Equal("E0 00 5A 00 00", frame.SendBuffer);
            // Past the last line readLine gives null.
            Assert.Null(file.readLine());
        }
    }

    [Fact]
    public void ScriptSkipsCommentsAndDumpPrintsTheVariables()
    {
        string script = Path.GetTempFileName(), log = Path.GetTempFileName();
        File.WriteAllLines(script, new[] {
            "  ; popup info X                ; a line of the generated summary",
            "$x = 5\t\t; five", "$y = $x + 2", "file " + log, "dump" });
        Global global = new Global(null, null);
        new CScript(global, script);
        // The writer is closed first so the dump reaches the log before it is read.
        global.StreamWriter.Close();
        // $y = 5 + 2 = 7, with the tab-led comment after 5 ignored.
        Assert.Equal(7, global.Dict["$y"]);
        Assert.Contains("  $y = 7", File.ReadAllLines(log));
    }

    [Fact]
    public void TxtExportWritesTheVersionAndTheFixedBandsAsRanges()
    {
        CDevice dev = new CDevEntropic(CDevice.TYPE.LNB, 0x141F, 0, 0);
        dev.Range = new CRange(CBand.Ku(), LO.LO_9750_10600());
        // Under runtime firmware 0.0.0.13 the configuration word arrives byte-swapped.
        dev.RuntimeFw = Program.ToUInt32(0, 0, 0, 13);
        dev.RuntimeCfg = Program.ToUInt32(4, 3, 12, 0);
        foreach (int i in new[] { 0, 1, 2, 4, 6 })
            dev.Channel.Fixed.cfg[i].Available = true;
        string txt = Path.GetTempFileName();
        new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(dev, txt);
        string[] lines = File.ReadAllLines(txt);
        // RuntimeCfg bytes 4,3,12,0 print reversed as 0,12,3,4.
        Assert.StartsWith("version=0,12,3,4 ", lines[1]);
        // Zero-based bands 0,1,2,4,6 print one-based, runs joined: 1-3,5,7.
        Assert.Contains(lines, l => l.StartsWith("default=1-3,5,7 "));
    }

    [Fact]
    public void LockedRowOfTheTriStateListUnlocksChecked()
    {
        using (CheckedListBox clb = new CheckedListBox())
        {
            CFHTriStateCheckedListBox<string> list = new CFHTriStateCheckedListBox<string>(clb, new[] { "A", "B" }, 0);
            list[0] = true;
            Assert.True(list[0]);
            // The value reads back as set, while the locked box keeps showing Checked.
            list[0] = false;
            Assert.False(list[0]);
            Assert.Equal(CheckState.Checked, clb.GetItemCheckState(0));
        }
    }
}
