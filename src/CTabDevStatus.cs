/*
 * Drives a device status tab. When the tab becomes visible it resets a grid with one row per
 * userband and raises one composite request: a device probe, a temperature read, the available,
 * used and protected userband masks, and then each userband's frequency and switch count. Frame
 * objects answer through events, and onAnswer dispatches them by sender to handlers that update
 * the shared m_ub rows or the value labels. The handlers then redraw only the affected grid column
 * or cell. Handlers that touch controls re-enter themselves on the UI thread through Invoke,
 * because answers and Done callbacks can arrive from the worker thread.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;


public class CTabDevStatus
{

    /// <summary>
    /// Sets the caption labels, loads the icons and builds one status row per userband, with every
    /// icon blank until the device answers. The frame objects are created once here and reused on
    /// every refresh. All of their Answer events go to onAnswer.
    /// </summary>
    public CTabDevStatus(CResource resource, Data data)
    {
        m_data = data;

        m_data.label[0, Data.LABEL_MODEL].Text = "Model:";
        m_data.label[0, Data.LABEL_FIRMWARE].Text = "Firmware Version:";
        m_data.label[0, Data.LABEL_CONFIG].Text = "Configuration Version:";
        m_data.label[0, Data.LABEL_TEMPERATURE].Text = "Temperature:";
        m_blank = resource.get(CResource.ICON.BLANK);
        m_tick = resource.get(CResource.ICON.TICK);
        m_cross = resource.get(CResource.ICON.CROSS);
        m_lock = resource.get(CResource.ICON.LOCK);
        m_unlock = resource.get(CResource.ICON.UNLOCK);
        // The row count is fixed at CUnicableII.USERBAND, and the mask handlers test bit n of each
        // mask for row n.
        m_ub = new DB_UB_Status[CUnicableII.USERBAND];
        for (int index = 0; index < m_ub.Length; index++)
        {
            m_ub[index] = new DB_UB_Status();
            m_ub[index].UB = Program.UBName(index);
            m_ub[index].Available = m_blank;
            m_ub[index].Used = m_blank;
            m_ub[index].Protected = m_blank;
        }
        // The grid is bound to this array once, so later updates change the row objects in place
        // and only ask the grid to repaint.
        m_data.grid.DataSource = m_ub;

        m_data.agcControl.Text = "Analog Emulation";
        // Setting the box to Indeterminate in onTabVisibleChanged also fires this handler, which
        // then sends nothing.
        m_data.agcControl.CheckedChanged += onCheckedChanged;
        m_frame_ub_available = new CFrameUbAvail();
        m_frame_ub_available.Answer += onAnswer;
        m_frame_ub_used = new CFrameUbInUse();
        m_frame_ub_used.Answer += onAnswer;
        m_frame_ub_protected = new CFrameUbPin();
        m_frame_ub_protected.Answer += onAnswer;
        m_frame_temperature = new CFrameGetTemperature();
        m_frame_temperature.Answer += onAnswer;

        // The switches column's visibility also decides whether prepare_req_ub adds a switch-count
        // frame for each userband.
        m_data.locked.Visible = true;
        m_data.switches.Visible = true;
    }

    /// <summary>
    /// Holds the form's controls used by the tab. In label, row 0 holds the captions set in the
    /// constructor and row 1 holds the values written by the answer handlers.
    /// </summary>
    public class Data
    {
        public static int LABEL_MODEL = 0;
        public static int LABEL_FIRMWARE = 1;
        public static int LABEL_CONFIG = 2;
        public static int LABEL_TEMPERATURE = 3;
        public static int LABEL_LAST = 4;

        public Panel panel;
        public DataGridView grid;
        public Label[,] label = new Label[2, LABEL_LAST];
        public CheckBox agcControl;
        public DataGridViewTextBoxColumn ub;
        public DataGridViewImageColumn available;
        public DataGridViewImageColumn used;
        public DataGridViewImageColumn locked;
        public DataGridViewTextBoxColumn frequency;
        public DataGridViewTextBoxColumn switches;
    }

    public event RequestEventHandler Request;

    /// <summary>
    /// Copying the delegate to a local keeps a handler that unsubscribes between the null check and
    /// the call from causing a null invocation.
    /// </summary>
    protected void raise_Request(object sender, CRequest req)
    {
        RequestEventHandler handler = Request;
        if (handler != null)
        {
            handler(sender, req);
        }
    }

    /// <summary>
    /// Only a visible tab triggers device traffic. Hiding the tab just hides the panel.
    /// </summary>
    public void onTabVisibleChanged([MarshalAs(UnmanagedType.U1)] bool visible)
    {
        int index;
        CRequest[] requests = null;

        if (visible)
        {
            // Indeterminate means the current AGC mode is unknown, and onCheckedChanged sends no
            // frame for this state.
            m_data.agcControl.CheckState = CheckState.Indeterminate;
            for (index = 0; index < m_ub.Length; index++)
            {
                m_ub[index].UB = Program.UBName(index);
                m_ub[index].Available = m_blank;
                m_ub[index].Used = m_blank;
                m_ub[index].Protected = m_blank;
                m_ub[index].Frequency = 0;
                m_ub[index].Switches = 0;
            }
            // The three mask frames go into one request, ahead of the per-userband request that
            // reads frequencies.
            CFilter[] filters = { m_frame_ub_available, m_frame_ub_used, m_frame_ub_protected };
            requests = new CRequest[]
                {
                    prepare_req_probe(),
                    new CRequest(m_frame_temperature),
                    new CRequest(filters),
                    prepare_req_ub()
                };
            // All four requests are raised together as one request, so they are handled as a
            // single unit.
            raise_Request(this, new CRequest(requests));
        }
        m_data.panel.Visible = visible;
    }

    private CRequest prepare_req_probe()
    {
        CRequest req = new CRequest(CRequest.TYPE.DEVICE_PROBE);
        // Probe starts empty. The worker's DEVICE_PROBE fills it, and onRequestPerformed reads it
        // once the request is done.
        req.Probe = null;
        req.Done = onRequestPerformed;

        return req;
    }

    private CRequest prepare_req_ub()
    {
        CFilter phead = null, ptail = null;
        int ub;
        CFrameUbFreq filter_freq = null;
        CFrameUbSwitches filter_switches = null;

        // Create op
        phead = new CFilter();
        // A dummy head node lets the loop append every frame the same way, and returning
        // phead.Next drops it. With two userbands and switches visible, the chain is freq0 → sw0 →
        // freq1 → sw1.
        ptail = phead;
        for (ub = 0; ub < m_ub.Length; ub++)
        {
            filter_freq = new CFrameUbFreq(ub);
            filter_freq.Freq += onFrequency;
            ptail.Next = filter_freq;
            ptail = ptail.Next;
            if (m_data.switches.Visible)
            {
                filter_switches = new CFrameUbSwitches(ub);
                filter_switches.Switches += onSwitches;
                ptail.Next = filter_switches;
                ptail = ptail.Next;
            }
        }

        // If m_ub were empty, this would pass a null chain.
        return new CRequest(phead.Next);
    }

    /// <summary>
    /// Checked sends the analog emulation frame and Unchecked sends the restore frame.
    /// Indeterminate and any other state send nothing.
    /// </summary>
    private void onCheckedChanged(object sender, EventArgs e)
    {
        CFilter filter = null;

        switch (m_data.agcControl.CheckState)
        {
            case CheckState.Indeterminate:
                filter = null;
                break;

            case CheckState.Checked:
                filter = new CFrameAgcAnalogEmulation();
                break;

            case CheckState.Unchecked:
                filter = new CFrameAgcRestore();
                break;

            default:
                filter = null;
                break;
        }

        if (filter != null)
        {
            raise_Request(this, new CRequest(filter));
        }
    }

    /// <summary>
    /// A null argument repaints the whole grid. Otherwise the column and row flags choose a single
    /// cell, a column or a row. If neither flag is set, nothing is repainted.
    /// </summary>
    private void refreshDataGridView(RefreshGrid r)
    {
        if (m_data.grid.InvokeRequired)
        {
            // When called off the UI thread, it re-invokes itself on the grid's thread and blocks
            // until that call finishes.
            RefreshGrid.EventHandler d = new RefreshGrid.EventHandler(refreshDataGridView);
            m_data.grid.Invoke(d, new object[] { r });
        }
        else
        {
            if (r == null)
            {
                m_data.grid.Invalidate();
            }
            else if (r.column && r.row)
            {
                m_data.grid.InvalidateCell(r.c, r.r);
            }
            else if (r.column)
            {
                m_data.grid.InvalidateColumn(r.c);
            }
            else if (r.row)
            {
                m_data.grid.InvalidateRow(r.r);
            }
        }
    }

    /// <summary>
    /// Dispatch uses reference equality against the stored frames. The raw answer bytes are not
    /// used, because each frame exposes its parsed value.
    /// </summary>
    private void onAnswer(object sender, byte[] answer)
    {
        if (sender == m_frame_temperature)
        {
            onTemperature(m_frame_temperature.Temperature);
        }
        else if (sender == m_frame_ub_available)
        {
            onMaskAvailable(m_frame_ub_available.Mask);
        }
        else if (sender == m_frame_ub_used)
        {
            onMaskUsed(m_frame_ub_used.Mask);
        }
        else if (sender == m_frame_ub_protected)
        {
            onMaskProtected(m_frame_ub_protected.Mask);
        }
    }

    /// <summary>
    /// Stores the mask in m_available so that onFrequency can later hide the frequencies of
    /// unavailable userbands. For example, mask 0b101 over three rows shows tick, cross, tick.
    /// </summary>
    private void onMaskAvailable(uint mask)
    {
        Image icon;
        int ub;

        m_available = mask;
        for (ub = 0; ub < m_ub.Length; ub++)
        {
            icon = (mask & (1 << ub)) != 0 ? m_tick : m_cross;
            m_ub[ub].Available = icon;
        }
        // Only the Available column is repainted.
        refreshDataGridView(new RefreshGrid(m_data.available.Index));
    }

    private void onMaskUsed(uint mask)
    {
        Image icon;
        int ub;

        for (ub = 0; ub < m_ub.Length; ub++)
        {
            icon = (mask & (1 << ub)) != 0 ? m_tick : m_cross;
            m_ub[ub].Used = icon;
        }
        refreshDataGridView(new RefreshGrid(m_data.used.Index));
    }

    private void onMaskProtected(uint mask)
    {
        Image icon;
        int ub;

        for (ub = 0; ub < m_ub.Length; ub++)
        {
            // A set bit shows a lock and a clear bit shows an unlock.
            icon = (mask & (1 << ub)) != 0 ? m_lock : m_unlock;
            m_ub[ub].Protected = icon;
        }
        refreshDataGridView(new RefreshGrid(m_data.locked.Index));
    }

    private void onFrequency(int ub, int freq)
    {
        // m_available keeps the last mask received and starts at 0, so a frequency read before any
        // mask arrives shows 0. For example, with m_available = 0b10, ub 0 shows 0 and ub 1 shows
        // freq.
        m_ub[ub].Frequency = (m_available & (1 << ub)) != 0 ? freq : 0;
        // Repaints only the frequency cell of this userband's row.
        refreshDataGridView(new RefreshGrid(m_data.frequency.Index, ub));
    }

    private void onSwitches(int ub, int switches)
    {
        m_ub[ub].Switches = switches;
        refreshDataGridView(new RefreshGrid(m_data.switches.Index, ub));
    }

    /// <summary>
    /// Runs as the probe request's Done callback. With no probe result it returns before any thread
    /// switch.
    /// </summary>
    private void onRequestPerformed(CRequest req)
    {
        string cf;
        string pf;

        CVersion.Probe probe = req.Probe;
        if (probe == null)
        {
            return;
        }
        if (m_data.panel.InvokeRequired)
        {
            Action<CRequest> d = onRequestPerformed;
            m_data.panel.Invoke(d, new object[] { req });
        }
        else
        {
            // Model shows "?" unless exactly one device is reported. Firmware and configuration
            // use the probe's values, or "?" when they are 0. A single reported device overrides
            // all three labels with its own name and runtime firmware and configuration.
            pf = "?";
            m_data.label[1, Data.LABEL_MODEL].Text = pf;
            if (probe.Firmware != 0)
            {
                cf = CStringConverter.firmware(probe.Firmware, '.');
            }
            else
            {
                cf = pf;
            }
            m_data.label[1, Data.LABEL_FIRMWARE].Text = cf;
            if (probe.Configuration != 0)
            {
                pf = CStringConverter.firmware(probe.Configuration, '.');
            }
            else
            {
                pf = "?";
            }
            m_data.label[1, Data.LABEL_CONFIG].Text = pf;
            if ((probe.Devices != null) && (probe.Devices.Length == 1))
            {
                m_data.label[1, Data.LABEL_MODEL].Text = probe.Devices[0].ToString();
                m_data.label[1, Data.LABEL_FIRMWARE].Text = CStringConverter.firmware(probe.Devices[0].RuntimeFw, '.');
                m_data.label[1, Data.LABEL_CONFIG].Text = CStringConverter.firmware(probe.Devices[0].RuntimeCfg, '.');
            }
        }
    }

    /// <summary>
    /// The INVALID_TEMPERATURE sentinel is shown as "?". Any other value is shown in degrees
    /// Celsius.
    /// </summary>
    private void onTemperature(int temperature)
    {
        string c;
        Action<int> d = null;

        if (m_data.label[1, Data.LABEL_TEMPERATURE].InvokeRequired)
        {
            d = onTemperature;
            m_data.label[1, Data.LABEL_TEMPERATURE].Invoke(d, new object[] { temperature });
        }
        else
        {
            c = "?";
            if (temperature != CFrameGetTemperature.INVALID_TEMPERATURE)
            {
                c = temperature.ToString() + "°C";
            }
            m_data.label[1, Data.LABEL_TEMPERATURE].Text = c;
        }
    }

    private Data m_data;
    private DB_UB_Status[] m_ub;
    private Image m_blank;
    private Image m_tick;
    private Image m_cross;
    private Image m_lock;
    private Image m_unlock;
    /// <summary>
    /// The most recent availability mask. It is not cleared when the tab is shown again.
    /// </summary>
    private uint m_available;
    private CFrameUbAvail m_frame_ub_available;
    private CFrameUbInUse m_frame_ub_used;
    private CFrameUbPin m_frame_ub_protected;
    private CFrameGetTemperature m_frame_temperature;
}
