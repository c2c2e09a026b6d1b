using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PRIRIRO;
using Xunit;
using static Reach;

// A list of a type no saved database holds.
[Serializable]
public class OtherEntry : DB_Ref_Entry
{
    /// <summary>
    /// This is set only if deserialization builds an OtherEntry; the refusal test expects it to
    /// stay false.
    /// </summary>
    public static bool Built;
    public OtherEntry() : base("other") { }
    [OnDeserialized]
    void built(StreamingContext context) { Built = true; }
}

// Configuration jobs: a dropped file, UB remapping, the gain dialog, the transponder database.
public class ConfigJobsTests
{
    // The static editor's database editor, on the shown main window.
    static CDbManager Editor(Form1 form, out CDbManager.Data data)
    {
        form.Show();
        CDbManager db = Field<CDbManager>(Field<CTabRefTp>(Field<CTabDevConfig>(form, "m_tabDevCfg"), "m_refTp"), "m_db");
        data = Field<CDbManager.Data>(db, "m_data");
        return db;
    }

    // Answers the open-file dialog raised by the action with the file given.
    static void Open(string file, Action action)
    {
        // The file name goes into the dialog's one editable combo box.
        Modal.Answer(action, dialog => dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file);
    }

    [Fact]
    public void FileDroppedOnTheStartViewOpensForEditing()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            form.Show();
            CDevice dev = worker.Version.Devices.Single(d => d.Item == 5200);
            string file = Path.Combine(Path.GetTempPath(), "dropped.dsq");
            dev.Channel.Dynamic.cfg[0].Frequency = 1300;
            new CDBLornerex(new byte[CDBLornerex.Size]).ToDsqFile(dev, file);
            // The file holds 1300 while memory goes back to 1284, so 1300 after the drop proves
            // the file was read.
            dev.Channel.Dynamic.cfg[0].Frequency = 1284;
            // Under Mono the dropped file's name arrives as a string.
            DataObject drop = new DataObject();
            drop.SetData("FileNameW", file);
            // No real drag takes place, so the panel's handler is called directly.
            Call(Field<Panel>(form, "panel8"), "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // The file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(file);
            Assert.True(Field<Panel>(form, "panel4").Visible);
            Assert.Equal(1300, dev.Channel.Dynamic.cfg[0].Frequency);
        }
    }

    [Fact]
    public void RemappingSwitchedOnMapsTheBandsInOrderAndIsSaved()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            form.Show();
            CDevice dev = worker.Version.Devices.Single(d => d.Item == 5200);
            Call(form, "onDeviceSelected", dev);
            // No bands are remapped before the menu item is used.
            Assert.Equal(0u, dev.CurrentChannelConfig.map);
            Call(form, "onSetupItemClicked", CMenu.SETUP.REMAP);
            // 0xFF sets one bit for each of the eight bands, and the indices then run 0 to 7 in
            // order.
            Assert.Equal(0xFFu, dev.CurrentChannelConfig.map);
            Assert.Equal(Enumerable.Range(0, 8), dev.CurrentChannelConfig.cfg.Take(8).Select(c => c.Index));

            string txt = Path.Combine(Path.GetTempPath(), "remap.txt");
            new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(dev, txt);
            dev.setRemap();
            worker.Version.load(txt);
            File.Delete(txt);
            Assert.True(dev.Config.Remap);
        }
    }

    [Fact]
    public void GainAppliedInTheAgcDialogGoesIntoTheConfiguration()
    {
        CDevice dev = new CVersion().Devices.Single(d => d.Item == 5200);
        using (Agc agc = new Agc(dev))
        {
            // The dialog value -40 is kept as is in DacAttenuation, while the file line carries
            // 15.
            Field<NumericUpDown>(agc, "m_atten").Value = -40;
            Field<CheckBox>(agc, "m_power_enable").Checked = false;
            // The handler ignores its sender here, so null is passed.
            Call(agc, "onClick", null, EventArgs.Empty);
        }
        Assert.Equal(-40m, dev.DacAttenuation.Data);
        string txt = Path.GetTempFileName();
        new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(dev, txt);
        string[] lines = File.ReadAllLines(txt);
        File.Delete(txt);
        Assert.Contains(lines, l => l.StartsWith("dac_atten=15 "));
        // A disabled digital gain is written as no threshold.
        Assert.Contains(lines, l => l.StartsWith("power_threshold=0x00000 "));
    }

    [Fact]
    public void TransponderChosenInTheStaticEditorReachesTheChannel()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            form.Show();
            CDevice dev = worker.Version.Devices.Single(d => d.Item == 0x141F);
            Call(form, "onDeviceSelected", dev);
            CTabDevConfig tab = Field<CTabDevConfig>(form, "m_tabDevCfg");
            // The output grid's menu item "Edit configuration".
            Call(Field<CTabDevOut[]>(tab, "m_out")[0], "onContextMenuEdit", null, EventArgs.Empty);
            CTabRefTp refTp = Field<CTabRefTp>(tab, "m_refTp");
            CTabRefTp.Data data = Field<CTabRefTp.Data>(refTp, "m_data");
            Assert.True(data.panel.Visible);
            data.channelizer.SelectedIndex = 1;
            DB_DEV_Config channel = Field<DB_DEV_Config[]>(refTp, "m_cfg")[1];
            Assert.Contains(channel, dev.Channel.Fixed.cfg);
            // The opposite polarization is chosen so that the assert sees a change.
            POLARIZATION other = channel.Polarization == POLARIZATION.VERTICAL ? POLARIZATION.HORIZONTAL : POLARIZATION.VERTICAL;
            data.transponder.Value = 12604;
            (other == POLARIZATION.VERTICAL ? data.vertical : data.horizontal).Checked = true;
            Assert.Equal(12604, channel.Transponder);
            Assert.Equal(other, channel.Polarization);
            data.done.PerformClick();
            Assert.False(data.panel.Visible);
        }
    }

    [Fact]
    public void TransponderPageImportedIntoANewListReachesTheStaticEditorAndTheDbFile()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            form.Show();
            CTabRefTp refTp = Field<CTabRefTp>(Field<CTabDevConfig>(form, "m_tabDevCfg"), "m_refTp");
            CDbManager db = Field<CDbManager>(refTp, "m_db");
            CDbManager.Data data = Field<CDbManager.Data>(db, "m_data");
            string html = Path.GetTempFileName(), file = Path.GetTempFileName();
            // Only the two rows with V or H and numeric fields are kept; the R row with "none"
            // fields is dropped. Bold tags and the "tp 45" line do not reach the entry.
            File.WriteAllText(html, "<html><head><title>Sat 13E</title></head><body><table>"
                + "<tr><td>Frequency</td><td>Provider Name</td><td>SR-FEC</td></tr>"
                + "<tr><td>11778 V<br>tp 45<br>Germany</td><td>ARD</td><td>27500-3/4</td></tr>"
                + "<tr><td>12111 H<br>France</td><td><b>TF1</b></td><td>22000-5/6</td></tr>"
                + "<tr><td>12345 R</td><td>none</td><td>none</td></tr></table></body></html>");
            Call(db, "onClick", data.add, EventArgs.Empty);
            CXml xml = new CXml(html);
            // The parse handlers are private, so they are bound by name.
            xml.NodeEnter += (CXml.NodeEventHandler)Delegate.CreateDelegate(typeof(CXml.NodeEventHandler), db, "onNodeEnter");
            xml.NodeLeave += (CXml.NodeEventHandler)Delegate.CreateDelegate(typeof(CXml.NodeEventHandler), db, "onNodeLeave");
            Call(db, "parse", xml);
            xml.Close();
            Call(db, "onClick", data.apply, EventArgs.Empty);
            Call(db, "onClick", data.back, EventArgs.Empty);
            // The applied list becomes the last entry of the static editor's satellite list.
            Assert.Equal("Sat 13E", Field<CTabRefTp.Data>(refTp, "m_data").sat_entry.Items.Cast<string>().Last());

            // The lists are also round-tripped through the database file.
            new CLocalDb(file).save(db.Entries);
            DB_Ref_Entry entry = new CLocalDb(file).load(file).Last();
            File.Delete(html);
            File.Delete(file);
            Assert.Equal("Sat 13E", entry.Description);
            Assert.Equal(new[] { "11778 VERTICAL 27500 Germany ARD", "12111 HORIZONTAL 22000 France TF1" },
                entry.Transponders.Select(t => t.Frequency + " " + t.Polarization + " " + t.SymbolRate + " " + t.Country + " " + t.Provider));
        }
    }

    [Fact]
    public void ConfigurationFileKeepsTheAgcOfA64MHzAlignmentBandAndTheTransponderOfPositionD()
    {
        CWorker worker = new CWorker(new CIPC());
        CDevice dev = worker.Version.Devices.Single(d => d.Item == 0x141F);
        string txt = Path.Combine(Path.GetTempPath(), "position.txt");
        new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(dev, txt);
        // input_b gets two values and the first fixed channel is moved to position D.
        List<string> lines = File.ReadAllLines(txt).Select(l => l.StartsWith("input_b=") ? "input_b=9750,10700"
            : l.StartsWith("FREQ1 =") ? "FREQ1 =D,12604,H" : l).ToList();
        // This line goes right after the section header; its fields are expected back as AGC 1100
        // and bandwidth 64.
        lines.Insert(lines.FindIndex(l => l.StartsWith("[ODU_UB_ALIGN]")) + 1, "UB1 =1210,1100,64");
        File.WriteAllLines(txt, lines);
        worker.Version.load(txt);
        File.Delete(txt);
        Assert.Equal(1100, dev.Channel.Align.cfg[0]._AGC);
        Assert.Equal(64, dev.Channel.Align.cfg[0].Bandwidth);
        Assert.Equal(12604, dev.Channel.Fixed.cfg[0].Transponder);
    }

    [Fact]
    public void DatabaseFileHoldingAnotherTypeIsRefusedWithoutBuildingIt()
    {
        string file = Path.GetTempFileName();
        // One entry of an unknown type makes the whole load return null.
        new CLocalDb(file).save(new DB_Ref_Entry[] { DB_Ref_Entry.Astra(), new OtherEntry() });
        DB_Ref_Entry[] entries = new CLocalDb(file).load(file);
        File.Delete(file);
        Assert.Null(entries);
        Assert.False(OtherEntry.Built);
    }

    [Fact]
    public void ListsReloadedByCancelOrImportedFromAFileAreTheSelectorsAndOneIsShown()
    {
        using (Form1 form = new Form1(new CWorker(new CIPC())))
        {
            CDbManager.Data data;
            CDbManager db = Editor(form, out data);
            // A list added and applied, then a second add cancelled: the lists come back from disk.
            Call(db, "onClick", data.add, EventArgs.Empty);
            Call(db, "onClick", data.apply, EventArgs.Empty);
            Call(db, "onClick", data.add, EventArgs.Empty);
            Call(db, "onClick", data.cancel, EventArgs.Empty);
            Assert.Equal(db.Entries, data.selector.Items.Cast<DB_Ref_Entry>());
            // The current entry must be one of the lists reloaded from disk.
            Assert.Contains(Field<DB_Ref_Entry>(db, "m_entry"), db.Entries);

            string file = Path.Combine(Path.GetTempPath(), "backup.db");
            new CLocalDb(file).save(new[] { new DB_Ref_Entry("Sat 13E") });
            Open(file, () => Call(db, "onClick", data.db_import, EventArgs.Empty));
            File.Delete(file);
            // After an import the first list is both selected and current.
            Assert.Same(db.Entries[0], data.selector.SelectedItem);
            Assert.Same(db.Entries[0], Field<DB_Ref_Entry>(db, "m_entry"));
        }
    }

    [Fact]
    public void EmptyTransponderDatabaseOpensTheStaticEditorWithNoList()
    {
        string cwd = Environment.CurrentDirectory, dir = Path.Combine(Path.GetTempPath(), "emptydb");
        Directory.CreateDirectory(dir);
        new CLocalDb(Path.Combine(dir, "transponders.db")).save(new DB_Ref_Entry[0]);
        // Form1 reads transponders.db from the current directory. That directory is process-wide,
        // so it is put back in finally.
        Environment.CurrentDirectory = dir;
        try
        {
            using (Form1 form = new Form1(new CWorker(new CIPC())))
                Assert.Empty(Field<CTabRefTp.Data>(Field<CTabRefTp>(Field<CTabDevConfig>(form, "m_tabDevCfg"), "m_refTp"), "m_data").sat_entry.Items);
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void PageWithATableNestedInACellImportsTheRowsAroundIt()
    {
        using (Form1 form = new Form1(new CWorker(new CIPC())))
        {
            CDbManager.Data data;
            CDbManager db = Editor(form, out data);
            string html = Path.Combine(Path.GetTempPath(), "nested.html");
            File.WriteAllText(html, "<html><body><table>"
                + "<tr><td>Frequency</td><td>Provider Name</td><td>SR-FEC</td></tr>"
                + "<tr><td>11778 V<table><tr><td>tp 45</td></tr></table>Germany</td><td>ARD</td><td>27500-3/4</td></tr>"
                + "<tr><td>12111 H<br>France</td><td>TF1</td><td>22000-5/6</td></tr></table></body></html>");
            Call(db, "onClick", data.add, EventArgs.Empty);
            Open(html, () => Call(db, "onClick", data.import, EventArgs.Empty));
            File.Delete(html);
            // The cell text of the nested table is left out, while the rows before and after it
            // are kept.
            Assert.Equal(new[] { "11778 VERTICAL 27500 Germany ARD", "12111 HORIZONTAL 22000 France TF1" },
                Field<DB_Ref_Entry>(db, "m_entry").Transponders.Select(t => t.Frequency + " " + t.Polarization + " " + t.SymbolRate + " " + t.Country + " " + t.Provider));
        }
    }

    [Fact]
    public void StaticConfigurationWithoutLegacyIsWrittenAsSetForOlderFirmware()
    {
        CVersion version = new CVersion();
        CDevice dev = version.Devices.Single(d => d.Item == 0x141F);
        // With the second output off, Setup > Static and legacy leaves legacy off.
        dev.OutputMask = dev.DiseqcMask = 1;
        dev.setOutput(CDevChannel.MODE.FIXED, CDevConfig.OUTPUT.LEGACY);
        // This firmware version is the older firmware the test name refers to.
        dev.RuntimeFw = Program.ToUInt32(0, 0, 0, 8);
        int warnings = 0;
        CRequest write = null;
        // Each popup raised while building the frames is counted; none is expected.
        Modal.Answer(() => write = dev.ToDsq(null), popup => warnings++);
        Assert.Equal(0, warnings);
        // Both masks are set to 3 before loading, so mask 1 must come from the written frames.
        dev.OutputMask = dev.DiseqcMask = 3;
        version.load(CRequestParser.Config(new CRequest(new[] { write })));
        Assert.Equal(1, dev.OutputMask);
        Assert.False(dev.Config.Legacy);
    }
}
