using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PRIRIRO;
using Xunit;
using static Reach;

public class ConfigTabTests
{

    /* What the form posted; the mailbox would wait for ever when empty. */
    static CRequest Posted(CIPC ipc)
    {
        Assert.NotNull(Field<CRequest>(ipc, "m_req"));
        return ipc.Request;
    }

    static string[] Frames(CFilter filter)
    {
        string[] frames = new string[0];
        // Walks the Next chain and collects each filter's send buffer in order.
        for (; filter != null; filter = filter.Next) frames = frames.Append(filter.SendBuffer).ToArray();
        return frames;
    }

    /* The Broadcom switch: two outputs and a 4 MHz minimum gap between user bands. */
    static CTabDevConfig Show(Form1 form, CWorker worker, out CDevice device)
    {
        form.Show();
        // Null entries in the device list are skipped.
        device = worker.Version.Devices.First(d => d != null && d.Os == OS.BROADCOM);
        Call(form, "onDeviceSelected", device);
        return Field<CTabDevConfig>(form, "m_tabDevCfg");
    }

    [Fact]
    public void ChecksOfTheConfigurationShowInTheOutputGrid()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            CDevice device;
            CTabDevConfig tab = Show(form, worker, out device);
            CTabDevConfig.Data data = Field<CTabDevConfig.Data>(tab, "m_data");
            CTabDevOut output = Field<CTabDevOut[]>(tab, "m_out")[0];
            // A detected programmer is what enables the device button.
            Call(form, "onProgrammerDetection", true);
            Assert.Equal(device.ToString(), data.item.Text);
            Assert.Same(device.Image, data.picture.Image);
            DataGridView grid = data.output[0].@out.grid;
            DB_DEV_Config[] rows = (DB_DEV_Config[])grid.DataSource;
            // All rows belong to output 0, and overlap checks need at least two rows.
            Assert.True(rows.All(r => (r.Group & device.Port[0].Mask) != 0) && rows.Length >= 2);
            Assert.True(data.device.Enabled);
            int check = data.output[0].@out.@checked.Index, frequency = data.output[0].@out.frequency.Index;
            int f1 = rows[1].Frequency;
            bool graph = false;
            Field<Control>(Field<CUbEditor>(output, "m_editor"), "m_view", typeof(CPlot)).Invalidated += (s, e) => graph = true;

            // Placing band 1 just 1 MHz above band 0 overlaps it. That gives a cross and disables
            // both send buttons.
            grid[frequency, 1].Value = rows[0].Frequency + 1;
            Assert.True(graph);
            Assert.Equal("Overlap with Channel 1", grid[check, 1].ToolTipText);
            Assert.Same(Field<Image>(output, "m_cross"), rows[1].Checked);
            Assert.False(data.device.Enabled);
            Assert.False(data.programmer.Enabled);

            // A clear gap of 2 to 2.5 MHz, under the Broadcom minimum of 4: a warning only.
            grid[frequency, 1].Value = rows[0].Frequency + (rows[0].Bandwidth + rows[1].Bandwidth + 1) / 2 + 2;
            Assert.Equal("Overlap with Channel 1", grid[check, 1].ToolTipText);
            Assert.Same(Field<Image>(output, "m_warning"), rows[1].Checked);

            // Restoring the original frequency clears the overlap and enables the device button
            // again.
            grid[frequency, 1].Value = f1;
            Assert.Same(Field<Image>(output, "m_tick"), rows[1].Checked);
            Assert.True(data.device.Enabled);
        }
    }

    [Fact]
    public void StandardChosenInAGridComboReachesTheConfiguration()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            CDevice dev;
            CTabDevOut.Data data = Field<CTabDevConfig.Data>(Show(form, worker, out dev), "m_data").output[0].@out;
            DataGridView grid = data.grid;
            DB_DEV_Config[] rows = (DB_DEV_Config[])grid.DataSource;
            // Row 1's factory standard is EN50XXX, shown in the list as both.
            Assert.Equal(STANDARD.EN50XXX, rows[1].Standard);
            // The list reads EN 50494, EN 50607, both.
            grid.CurrentCell = grid[data.standard.Index, 0];
            grid.BeginEdit(true);
            ((ComboBox)grid.EditingControl).SelectedIndex = 1;
            grid.EndEdit();
            Assert.Equal(STANDARD.EN50607, rows[0].Standard);

            // A cell opened and left without a choice keeps its value.
            grid.CurrentCell = grid[data.standard.Index, 1];
            grid.BeginEdit(true);
            grid.EndEdit();
            Assert.Equal(STANDARD.EN50XXX, rows[1].Standard);
        }
    }

    [Fact]
    public void DeviceReadWithTheViewOpenRedrawsItOnTheWindowThread()
    {
        using (Window w = new Window())
        {
            // Task > Edit > Device opens the view; a second read comes while it is shown.
            w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.EDIT_DEVICE));
            DataGridView grid = Field<CTabDevConfig.Data>(Field<CTabDevConfig>(w.Form, "m_tabDevCfg"), "m_data").output[0].@out.grid;
            List<Thread> threads = new List<Thread>();
            // Each grid redraw records the thread it ran on; all must be the test's own thread.
            grid.Invalidated += (s, e) => threads.Add(Thread.CurrentThread);
            w.Run(() => Call(w.Form, "onTaskItemClicked", CMenu.TASK.EDIT_DEVICE));
            Assert.NotEmpty(threads);
            Assert.Equal(new[] { Thread.CurrentThread }, threads.Distinct());
        }
    }

    [Fact]
    public void DeviceAndProgrammerButtonsPostTheConfigurationFrames()
    {
        CIPC ipc = new CIPC();
        CWorker worker = new CWorker(ipc);
        using (Form1 form = new Form1(worker))
        {
            // Form1 posts programmer detection as soon as it is built.
            Assert.Equal(CRequest.TYPE.PROGRAMMER_DETECTION, Posted(ipc).Type);
            CDevice device;
            CTabDevConfig.Data data = Field<CTabDevConfig.Data>(Show(form, worker, out device), "m_data");
            Assert.False(data.device.Enabled);
            Call(form, "onProgrammerDetection", true);
            // The expected frames are built directly from the device for comparison.
            string[] frames = Frames(device.ToDsq(null).Filter);
            Assert.True(frames.Length > 2);

            data.device.PerformClick();
            CRequest list = Posted(ipc);
            // The device button posts this chain: list, enter programming, send frames, leave
            // programming with a completion callback, and nothing after.
            Assert.Equal(CRequest.TYPE.LIST, list.Type);
            Assert.Equal(CRequest.TYPE.PROGRAMMER_ENTER_PROG, list.Next.Type);
            CRequest send = list.Next.Next;
            Assert.Equal(CRequest.TYPE.DEVICE_SEND_FRAME, send.Type);
            Assert.Equal(frames, Frames(send.Filter));
            Assert.Equal(CRequest.TYPE.PROGRAMMER_LEAVE_PROG, send.Next.Type);
            Assert.NotNull(send.Next.Done);
            Assert.Null(send.Next.Next);

            data.programmer.PerformClick();
            CRequest eeprom = Posted(ipc);
            // The programmer button posts the frames alone, without entering or leaving
            // programming.
            Assert.Equal(CRequest.TYPE.PROGRAMMER_SEND_FRAME, eeprom.Type);
            Assert.Equal(frames, Frames(eeprom.Filter));
            Assert.Null(eeprom.Next);
        }
    }

    [Fact]
    public void DraggingAUserBandMovesItsFrequency()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            CDevice device;
            CTabDevConfig tab = Show(form, worker, out device);
            CUbEditor editor = Field<CUbEditor>(Field<CTabDevOut[]>(tab, "m_out")[0], "m_editor");
            Control view = Field<Control>(editor, "m_view", typeof(CPlot));
            view.Refresh();
            DB_DEV_Config band = Field<DB_DEV_Config[]>(editor, "m_config")[0];
            int f0 = band.Frequency;
            PointF[] t = (PointF[])typeof(CPlot).GetMethod("Trapezoid", ANY).Invoke(editor, new object[] { (float)f0, band.Bandwidth, band.Bandwidth + Field<int>(editor, "m_gap"), true });
            // This picks a point inside the band's drawn shape: horizontally between corners 1 and
            // 2, vertically halfway from corner 0 to 1.
            float x = (t[1].X + t[2].X) / 2, y = (t[0].Y + t[1].Y) / 2;
            PropertyInfo mhz = typeof(CPlot).GetProperty("CoordinateX", ANY);
            // 30 pixels are converted to MHz so the expected move can be computed.
            int delta = (int)mhz.GetValue(editor, new object[] { x + 30 }) - (int)mhz.GetValue(editor, new object[] { x });
            Assert.True(delta > 0);

            Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0));
            Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)x + 30, (int)y, 0));
            Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)x + 30, (int)y, 0));
            Assert.Equal(f0 + delta, band.Frequency);
            // The dragged band, channelizer 0, stays selected.
            Assert.Equal(0, editor.Channelizer);
        }
    }

    [Fact]
    public void BurnInAndLongTermLogFilesLoadedInTheSelfTestArePlotted()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            form.Show();
            Call(form, "onDebugItemClicked", CMenu.DEBUG.SELFTEST);
            CTabDevSelftest tab = Field<CTabDevSelftest>(form, "m_tabDevSelftest");
            CTabDevSelftest.Data data = Field<CTabDevSelftest.Data>(tab, "m_data");
            // Header: sequence pattern, 2 reboots tolerated, 10 minutes; samples 20, 35 and -5 degrees.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 0x80, 0x48, 0, 10, 0x80, 0, 0, 0, 20, 0xFF, 35, 0xFF, 0xFB, 0x7F });
            DataObject drop = new DataObject();
            drop.SetData("FileNameW", new string[] { file });
            Call(data.panel, "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal(10m, data.burnInRun.duration.Value);
            Assert.Equal(2m, data.burnInRun.errors.Value);
            Assert.True(data.burnInRun.pattern_seq.Checked);

            Control view = Field<Control>(tab, "m_view", typeof(CPlot));
            view.Refresh();
            Assert.Equal(-5m, data.display.Yscale.min.Value);
            Assert.Equal(35m, data.display.Yscale.max.Value);
            // Three samples give an X maximum of 3.
            Assert.Equal(3m, data.display.Xscale.max.Value);
            // The three samples are spread over the view's width.
            Assert.InRange(3 * data.display.Xscale.graduation.Value / data.display.Xscale.step.Value, view.Width / 2, view.Width);

            // Long-term logs: a file too short for the header is not taken; a log from hour 0 with
            // samples 20, 34 and 26 degrees is.
            data.modeLTL.Checked = true;
            // Four bytes are too short for a long-term log header.
            File.WriteAllBytes(file, new byte[] { 0, 0, 0, 0 });
            Call(tab, "loadFile", file);
            Assert.Empty(Field<CLongTermLog[]>(tab, "m_ltl"));
            File.WriteAllBytes(file, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 74, 0x08, 88, 0x08, 80, 0x08 });
            Call(tab, "loadFile", file);
            File.Delete(file);
            view.Refresh();
            Assert.Equal(20m, data.display.Yscale.min.Value);
            Assert.Equal(34m, data.display.Yscale.max.Value);
        }
    }
}
