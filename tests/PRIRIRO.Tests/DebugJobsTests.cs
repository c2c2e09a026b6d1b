using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PRIRIRO;
using Xunit;
using static Reach;

/// <summary>
/// Private members are reached by name strings, so renaming one in the form still compiles but
/// fails here at run time.
/// </summary>
public class DebugJobsTests
{
    [Fact]
    public void UserBandSwitchedOnIsReadLoadedAndFreedByReset()
    {
        using (Window w = new Window())
        {
            Call(w.Form, "onTaskItemClicked", CMenu.TASK.TEST_USERBAND);
            CTabUbCmd tab = Field<CTabUbCmd>(w.Form, "m_tabUbCmd");
            CTabUbCmd.Data data = Field<CTabUbCmd.Data>(tab, "m_data");
            DB_UB_Config ub1 = Field<DB_UB_Config[]>(tab, "m_cfg_II")[0];
            Image tick = Field<Image>(tab, "m_tick"), cross = Field<Image>(tab, "m_cross");
            Call(tab, "onCellContentClick", data.grid, new DataGridViewCellEventArgs(data.switchOn.Index, 0));
            // The switch-on is awaited by polling, not asserted at once.
            w.Until(() => ub1.Used == tick);
            // Loading keeps the device's own user bands, then reads them again.
            Call(tab, "onClick", data.load, EventArgs.Empty);
            // Loading replaces the array with 8 entries, while the band taken before it still
            // reads as used.
            w.Until(() => Field<DB_UB_Config[]>(tab, "m_cfg_II").Length == 8 && ub1.Used == tick);
            // Reset frees the band: the read after it shows it unused, yet still available.
            w.Run(() => Call(tab, "onClick", data.reset, EventArgs.Empty));
            Call(tab, "onClick", data.read, EventArgs.Empty);
            w.Until(() => ub1.Used == cross);
            Assert.Same(tick, ub1.Available);

            // An edit of a selected band reaches every selected band as the edited one keeps it.
            DB_UB_Config[] ubs = Field<DB_UB_Config[]>(tab, "m_cfg_II");
            CRange range = Field<CRange>(tab, "m_range");
            // Only the first two rows are selected, so the third must keep its transponder.
            ubs[0].Selected = ubs[1].Selected = true;
            // Both values lie above the range, so the selected bands end up at the range maxima.
            data.grid[data.frequency.Index, 0].Value = 5000;
            data.grid[data.transponder.Index, 0].Value = 20000;
            Assert.All(ubs.Take(2), ub => Assert.Equal(range.FrequencyMax, ub.Frequency));
            Assert.All(ubs.Take(2), ub => Assert.Equal(range.TransponderMax, ub.Transponder));
            Assert.NotEqual(range.TransponderMax, ubs[2].Transponder);
        }
    }

    [Fact]
    public void StatusShowsVersionsTemperatureAndTheAvailableBands()
    {
        using (Window w = new Window())
        {
            w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.DEVICE_STATUS));
            CTabDevStatus tab = Field<CTabDevStatus>(w.Form, "m_tabDevStatus");
            CTabDevStatus.Data data = Field<CTabDevStatus.Data>(tab, "m_data");
            DB_UB_Status[] ub = Field<DB_UB_Status[]>(tab, "m_ub");
            Assert.Equal(w.Worker.Version.Devices[0].ToString(), data.label[1, CTabDevStatus.Data.LABEL_MODEL].Text);
            Assert.EndsWith("°C", data.label[1, CTabDevStatus.Data.LABEL_TEMPERATURE].Text);
            Assert.Same(Field<Image>(tab, "m_tick"), ub[0].Available);
            // An offered band has an IF above the 950 lower edge.
            Assert.True(ub[0].Frequency > 950);
            // A band the device does not offer shows no frequency.
            Assert.Same(Field<Image>(tab, "m_cross"), ub[31].Available);
            Assert.Equal(0, ub[31].Frequency);
        }
    }

    [Fact]
    public void RestoreProgrammerPutsBackTheTimingsAndEmptiesTheEeprom()
    {
        using (Window w = new Window())
        using (CPic pic = new CPic())
        {
            // Non-default timings make the restore observable.
            pic.send_timings(new[] { 9, 9, 9, 99, 9 });
            w.Run(() => w.Worker.IPC.post(new CRequest(CRequest.TYPE.PROGRAMMER_SEND_FRAME) { Filter = new CFrameGetSwVersion() }));
            // One EEPROM entry first, so the empty EEPROM after the restore shows it was cleared.
            Assert.Equal(1, pic.Eeprom.Length);
            w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.PROGRAMMER_DEFAULT));
            Assert.Equal(CTabProgrammer.Default_Timings, pic.read_timings());
            Assert.Equal(0, pic.Eeprom.Length);
        }
    }

    [Fact]
    public void ProgrammerViewReadsTimingsAndVoltagesAtOnce()
    {
        using (Window w = new Window())
        using (CPic pic = new CPic())
        {
            // Both reads are posted before the worker runs, as the single-slot mailbox sees them.
            w.Run(() => Call(w.Form, "onDebugItemClicked", CMenu.DEBUG.PROGRAMMER));
            CTabProgrammer.Data data = Field<CTabProgrammer.Data>(Field<CTabProgrammer>(w.Form, "m_tabProgrammer"), "m_data");
            // The spinners hold decimals, so they are compared as ints.
            Assert.Equal(pic.read_timings(), data.timing.value.Select(v => decimal.ToInt32(v.Value)));
            Assert.EndsWith(" V", data.status.DC_in.Text);
            Assert.Equal(pic.read_status().sta_voltage == CPic.CFG.CFG_SET_18V, data.status.V18.Checked);
        }
    }

    [Fact]
    public void ScriptSummaryDocumentsEveryCommand()
    {
        string file = Path.GetTempFileName();
        CScriptSummary.ToFile(file);
        string text = File.ReadAllText(file);
        File.Delete(file);
        // Each command must appear as two spaces, a semicolon, the command and a space: the
        // comment form the script reader skips.
        foreach (string command in new[] { "popup info", "repeat", "while", "if", "end", "exit", "file", "log start", "echo",
            "random range", "$var =", "test X ==", "sleep", "msleep", "diseqc", "frame", "pic timings", "db load", "script" })
            Assert.Contains("  ; " + command + " ", text);
    }

    [Fact]
    public void ScriptSetsReturnFromAQueryAndEndsAbortedOnAParseError()
    {
        string script = Path.GetTempFileName();
        CFrameGetTemperature query = new CFrameGetTemperature();
        List<string> popups = new List<string>();
        List<Thread> threads = new List<Thread>();
        using (Window w = new Window())
        {
            // The posted query fills Temperature, and the script's reply to its own frame must
            // print that same value through $return.
            w.Run(() => w.Worker.IPC.post(new CRequest(query)));
            // The script's popups show on the window's thread: each is read and answered there.
            Modal.Answer(() =>
            {
                File.WriteAllLines(script, new[] { "diseqc 91 04 5A EF", "popup info $return" });
                w.Run(() => Call(w.Form, "onRequest", w.Form, new CRequest(CRequest.TYPE.SCRIPT) { Filename = script }));
                File.WriteAllLines(script, new[] { "popup info before", "$x = 1 +" });
                w.Run(() => Call(w.Form, "onRequest", w.Form, new CRequest(CRequest.TYPE.SCRIPT) { Filename = script }));
            }, popup => { threads.Add(Thread.CurrentThread); popups.Add(Field<string>(popup, "msgbox_text")); });
        }
        File.Delete(script);
        Assert.Equal(new[] { query.Temperature + " ", "Script completed", "Invalid request at line 2", "Script aborted" }, popups);
        // Every popup runs on the test's own thread.
        Assert.Equal(new[] { Thread.CurrentThread }, threads.Distinct());
    }

    [Fact]
    public void FrameGeneratorReadsTheBandwidthOfAUserBand()
    {
        using (Window w = new Window())
        {
            Call(w.Form, "onDebugItemClicked", CMenu.DEBUG.FRAME_GENERATOR);
            CTabFrameGen tab = Field<CTabFrameGen>(w.Form, "m_tabFrameGen");
            CTabFrameGen.Data data = Field<CTabFrameGen.Data>(tab, "m_data");
            CFrameUbBandwidth query = data.frames.Items.OfType<CFrameUbBandwidth>().Single();
            data.frames.SelectedItem = query;
            w.Run(() => Call(tab, "onClick", data.send, EventArgs.Empty));
            // The stand-in holds the first catalogue device's factory configuration.
            Assert.Equal(w.Worker.Version.Devices[0].Channel.Fixed.cfg[query.UB].Bandwidth, query.Bandwidth);
        }
    }

    [Fact]
    public void SelfTestCapturesTheSpectrumAndReadsTheLongTermLog()
    {
        using (Window w = new Window())
        {
            Call(w.Form, "onDebugItemClicked", CMenu.DEBUG.SELFTEST);
            CTabDevSelftest tab = Field<CTabDevSelftest>(w.Form, "m_tabDevSelftest");
            CTabDevSelftest.Data data = Field<CTabDevSelftest.Data>(tab, "m_data");
            data.modeSpectrum.Checked = true;
            data.spectrumRun.samples.Value = 256;
            w.Run(() => Call(tab, "onClick", data.spectrumRun.start, EventArgs.Empty));
            w.Run(() => Call(tab, "onClick", data.read, EventArgs.Empty));
            CSpectrum.Samples spectrum = Field<CSpectrum>(tab, "m_spectrum");
            Assert.Equal(256, spectrum.Count);
            Assert.True(spectrum.Max > spectrum.Min);
            Assert.Equal(Enumerable.Range(0, spectrum.Count).Min(i => spectrum[i]), spectrum.Min);

            data.modeLTL.Checked = true;
            w.Run(() => Call(tab, "onClick", data.read, EventArgs.Empty));
            CLongTermLog[] ltl = Field<CLongTermLog[]>(tab, "m_ltl");
            Assert.NotEmpty(ltl);
            // The log of the device's life so far comes first, the unused areas after it.
            Assert.True(((CLongTermLog.Samples)ltl[0]).Count > 0);
        }
    }

    [Fact]
    public void UpdateFolderPacksEveryConfigurationOfTheFolder()
    {
        // parseV020.exe is started from the working directory: the program's build folder.
        string root = AppDomain.CurrentDomain.BaseDirectory, cwd = Environment.CurrentDirectory;
        while (!File.Exists(Path.Combine(root, "PRIRIRO.csproj"))) root = Path.GetDirectoryName(root);
        // Any build configuration will do: the first parser found under bin is used.
        string parser = Directory.GetFiles(Path.Combine(root, "bin"), "parseV020.exe", SearchOption.AllDirectories).First();
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid())).FullName;
        // Catalogue slots can be null and are skipped.
        CDevice[] devices = new CVersion().Devices.Where(d => d != null).ToArray();
        foreach (CDevice dev in devices)
            new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(dev, Path.Combine(folder, "cfg" + dev.Item + ".txt"));
        // A file that is no configuration must not be packed: the expected count is one bin per
        // device plus cfg.bin.
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "no configuration");
        try
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(parser);
            // A failure shows a pop-up: the run is given its own thread.
            Thread run = new Thread(() => new CVersion().generateUpdate(folder)) { IsBackground = true };
            run.Start();
            // Two minutes at most, so a hung run fails instead of blocking the suite.
            Assert.True(run.Join(120000));
            // The parser gives back the configuration it was given by its full path.
            string txt = Path.Combine(folder, "cfg" + devices[0].Item + ".txt");
            Assert.Equal(txt, new CParser(txt)[CFileDialog.EXT.TXT]);
        }
        finally
        {
            // The current directory belongs to the whole process, so it is put back even when the
            // run fails.
            Environment.CurrentDirectory = cwd;
        }
        string update = Path.Combine(folder, "UPDATE");
        Assert.Equal(devices.Length + 1, Directory.GetFiles(update).Length);
        byte[] cfg = File.ReadAllBytes(Path.Combine(update, "cfg.bin"));
        // cfg.bin header: CRC32 of the entries at offset 2, their length at offset 8, entries from
        // offset 12.
        byte[] entries = cfg.Skip(12).ToArray();
        Assert.Equal(CCrc32.compute(entries), BitConverter.ToUInt32(cfg, 2));
        Assert.Equal(entries.Length, BitConverter.ToInt32(cfg, 8));
        foreach (CDevice dev in devices)
            Assert.Contains("cfg" + dev.Item + ".bin", Encoding.ASCII.GetString(entries));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void HelpItemHandsTheViewsPageToTheHelpViewer()
    {
        string log = Path.GetTempFileName(), viewer = log + ".sh";
        // The stub viewer writes its first argument, the page to show, into the log.
        File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + log + "\n");
        // The script has to be executable before the help viewer can start it.
        System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
        Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
        try
        {
            using (Window w = new Window())
            {
                Call(w.Form, "onTaskItemClicked", CMenu.TASK.DEVICE_STATUS);
                Call(w.Form, "onHelpItemClicked", CMenu.HELP.F1);
                // The viewer is a separate process, so the test waits for the log to fill.
                w.Until(() => File.ReadAllText(log).Length > 0);
                string help = Field<HelpProvider>(w.Form, "helpProvider1").HelpNamespace;
                Assert.Equal(Path.Combine(Path.GetDirectoryName(help), "device_status.htm"), File.ReadAllText(log).Trim());
            }
        }
        finally
        {
            // Cleared so later tests start the default viewer.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
            File.Delete(viewer);
            File.Delete(log);
        }
    }

    [Fact]
    public void DsqFileSentUncheckedReadsBackAndRestoreWritesTheFactoryConfiguration()
    {
        using (Window w = new Window())
        {
            // The device on the line is the catalogue's first.
            CDevice dev = w.Worker.Version.Devices[0];
            // 1320 goes into the file; 1500 after it makes the read-back tell the file's value
            // apart.
            dev.Channel.Dynamic.cfg[0].Frequency = 1320;
            string file = Path.Combine(Path.GetTempPath(), "unchecked.dsq");
            new CDBLornerex(new byte[CDBLornerex.Size]).ToDsqFile(dev, file);
            dev.Channel.Dynamic.cfg[0].Frequency = 1500;
            // Debug > Send DSQ: the file chosen, then the reset offered once it is sent.
            Field<CFileDialog>(w.Form, "m_dialog").Previous.name = file;
            Modal.Answer(() => w.Run(() => Call(w.Form, "onDebugItemClicked", CMenu.DEBUG.DSQ_FILE), 2));
            File.Delete(file);
            w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.EDIT_DEVICE));
            Assert.Equal(1320, dev.Channel.Dynamic.cfg[0].Frequency);

            // Task > Restore: probe, factory configuration and reset, then the offered read.
            Modal.Answer(() => w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.DEVICE_DEFAULT), 3));
            Assert.True(dev.dfltConfig());
            Assert.Same(dev, Field<CDevice>(w.Form, "m_device"));
        }
    }

    [Fact]
    public void AboutShowsTheTitlesVersionTheDriverAndTheFirmware()
    {
        using (Window w = new Window())
        {
            w.Run(() => w.Worker.IPC.post(new CRequest(CRequest.TYPE.PROGRAMMER_DETECTION)));
            // Detection must have filled the firmware, or the about line would show zero.
            Assert.NotEqual(0, w.Worker.Firmware);
            string text = null;
            Modal.Answer(() => Call(w.Form, "onHelpItemClicked", CMenu.HELP.ABOUT), about => text = about.Controls.OfType<Label>().Single().Text);
            // The title carries the version in parentheses: "Name (v)" splits to "Name ", "v", "",
            // so element 1 is the version.
            Assert.Contains("Version: " + w.Form.Text.Split('(', ')')[1] + "\n", text);
            Assert.Contains("Driver version: " + CStringConverter.firmware(w.Worker.Dll, '.'), text);
            Assert.Contains("Programmer firmware: " + CStringConverter.firmware(w.Worker.Firmware, '.'), text);
        }
    }

    [Fact]
    public void CreateOpensTheChosenModelAndAutoDetectTheProbedOne()
    {
        using (Window w = new Window())
        {
            Call(w.Form, "onTaskItemClicked", CMenu.TASK.CREATE);
            CTabDevSelect.Data data = Field<CTabDevSelect.Data>(Field<CTabDevSelect>(w.Form, "m_tabDevSelect"), "m_data");
            CDevice[] devices = w.Worker.Version.Devices;
            Assert.Equal(devices.Select(d => d.ToString()), data.list.Items.Cast<string>());
            // Index 2 rather than 0, so the later detection that picks devices[0] visibly changes
            // the device.
            data.list.SelectedIndex = 2;
            data.ok.PerformClick();
            Assert.Same(devices[2], Field<CDevice>(w.Form, "m_device"));
            Assert.True(Field<Panel>(w.Form, "panel4").Visible);

            Call(w.Form, "onTaskItemClicked", CMenu.TASK.CREATE);
            w.Run(() => data.detect.PerformClick());
            Assert.Same(devices[0], Field<CDevice>(w.Form, "m_device"));
            Assert.True(Field<Panel>(w.Form, "panel4").Visible);
        }
    }

    [Fact]
    public void EmptyDeviceListDrawsItsFocusWithoutAnItem()
    {
        CTabDevSelect.Data data = new CTabDevSelect.Data { panel = new Panel(), list = new ListBox(), picture = new PictureBox(), ok = new Button(), detect = new Button() };
        CTabDevSelect tab = new CTabDevSelect(data, new CDevice[0]);
        // Windows draws the focus of an empty owner-drawn list as item -1.
        using (Bitmap bitmap = new Bitmap(100, 20))
        using (Graphics g = Graphics.FromImage(bitmap))
            Call(tab, "onDrawItem", data.list, new DrawItemEventArgs(g, data.list.Font, new Rectangle(0, 0, 100, 13), -1, DrawItemState.Focus));
    }
}
