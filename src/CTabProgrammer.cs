/*
 * Drives a Windows Forms tab for a programmer device. The constructor labels the supplied controls
 * and wires every button to one click handler. Button clicks and the tab becoming visible are
 * turned into CRequest objects, which are raised through the Request event. Replies come back
 * through onRequestPerformed, which moves to the UI thread and copies voltages, the supply, tone
 * and loop selections, and timing values into the controls. Timing spinners are only filled
 * through init_timing, which needs as many timings as there are spinners.
 */
using System;
using System.Windows.Forms;

public class CTabProgrammer {
    public event RequestEventHandler Request;

    /// <summary>
    /// Holds controls created elsewhere; every field must be set before constructing
    /// CTabProgrammer, because the constructor dereferences them.
    /// </summary>
    public class Data {
        public Panel panel;

        public class Timing {
            public NumericUpDown[] value;
            public Button programmer, dflt, apply;
        }

        public class Status {
            public Label DC_in, lnb_in, lnb_loop;
            public RadioButton V0, V13, V18;
            public RadioButton tone_on, tone_off;
            public RadioButton loop_on, loop_off;
            public Button refresh, apply;
        }

        public Timing timing;
        public Status status;

        public Data() {
            timing = new Timing();
            status = new Status();
        }
    }

    /// <summary>
    /// A new array is built on each read, so changing a returned copy never alters later defaults;
    /// the fourth entry is the one init_timing allows up to 16 bits.
    /// </summary>
    public static int[] Default_Timings {
        get {
            return new int[] { 4, 4, 4, 50, 4 };
        }
    }

    public CTabProgrammer(Data data) {
        m_data = data;

        // If the value array does not hold five spinners, init_timing leaves them untouched.
        init_timing(Default_Timings);

        m_data.timing.programmer.Text = "Programmer's values";
        m_data.timing.programmer.Click += onClick;
        m_data.timing.dflt.Text = "Default values";
        m_data.timing.dflt.Click += onClick;
        m_data.timing.apply.Text = "Apply";
        m_data.timing.apply.Click += onClick;

        m_data.status.refresh.Text = "Refresh";
        m_data.status.refresh.Click += onClick;
        m_data.status.apply.Text = "Apply";
        m_data.status.apply.Click += onClick;

        m_data.status.DC_in.Text = "";
        m_data.status.lnb_in.Text = "";
        m_data.status.lnb_loop.Text = "";
        m_data.status.V0.Text = "0 V";
        m_data.status.V13.Text = "13 V";
        m_data.status.V18.Text = "18 V";
        m_data.status.tone_on.Text = "On";
        m_data.status.tone_off.Text = "Off";
        m_data.status.loop_on.Text = "On";
        m_data.status.loop_off.Text = "Off";
    }

    /// <summary>
    /// Only the buttons that exchange timings with the device are gated; the default and status
    /// buttons stay enabled.
    /// </summary>
    public void onProgrammerDetection(bool detected) {
        m_data.timing.programmer.Enabled = detected;
        m_data.timing.apply.Enabled = detected;
    }

    public void onTabVisibleChanged(bool visible) {
        if (visible) {
            // force update: timings then status, in one chain
            CRequest timings = new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS), status = new CRequest(CRequest.TYPE.PROGRAMMER_STATUS);
            // Both parts report to the same callback, so one visit fills the timings and then the
            // status.
            timings.Done = status.Done = onRequestPerformed;
            raise_Request(this, new CRequest(new CRequest[] { timings, status }));
        }
        m_data.panel.Visible = visible;
    }

    public void setDefault() {
        // One composite request sends the default timings, then a send-frame request; the spinners
        // are not changed here.
        CRequest[] tmp = { new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS), new CRequest(CRequest.TYPE.PROGRAMMER_SEND_FRAME) };

        tmp[0].Timings = Default_Timings;
        raise_Request(this, new CRequest(tmp));
    }

    protected void raise_Request(Object sender, CRequest req) {
        // The delegate is copied so the null check and the call see the same subscribers even if
        // one detaches in between.
        RequestEventHandler handler = Request;
        if (handler != null)
            handler(sender, req);
    }

    private Data m_data;

    private void init_timing(int[] timings) {
        const int MAX8 = 0xff, MAX16 = 0xffff, MIN8 = 0x0;

        // A length mismatch is ignored silently, e.g. a reply with 4 timings leaves 5 spinners as
        // they were.
        if (timings.Length != m_data.timing.value.Length)
            return;

        // Bounds are set before Value because NumericUpDown throws ArgumentOutOfRangeException for
        // an out-of-range Value, e.g. 300 in an 8-bit spinner.
        m_data.timing.value[0].Minimum = MIN8;
        m_data.timing.value[0].Maximum = MAX8;
        m_data.timing.value[0].Value = timings[0];
        m_data.timing.value[1].Minimum = MIN8;
        m_data.timing.value[1].Maximum = MAX8;
        m_data.timing.value[1].Value = timings[1];
        m_data.timing.value[2].Minimum = MIN8;
        m_data.timing.value[2].Maximum = MAX8;
        m_data.timing.value[2].Value = timings[2];
        m_data.timing.value[3].Minimum = MIN8;
        m_data.timing.value[3].Maximum = MAX16;
        m_data.timing.value[3].Value = timings[3];
        m_data.timing.value[4].Minimum = MIN8;
        m_data.timing.value[4].Maximum = MAX8;
        m_data.timing.value[4].Value = timings[4];
    }

    private void onRequestPerformed(CRequest req) {
        // Replies may arrive on another thread; Invoke re-enters this method on the panel's thread
        // and blocks until it finishes.
        if (m_data.panel.InvokeRequired) {
            Action<CRequest> cb = onRequestPerformed;
            m_data.panel.Invoke(cb, new Object[] { req });
            return;
        }

        if (req.Status != null) {
            // Rounded to two decimals, so 13.4567 shows as "13.46 V".
            m_data.status.DC_in.Text = Math.Round(req.Status.voltages[0], 2) + " V";
            m_data.status.lnb_in.Text = Math.Round(req.Status.voltages[1], 2) + " V";
            m_data.status.lnb_loop.Text = Math.Round(req.Status.voltages[2], 2) + " V";

            // If sta_voltage matches none of the three settings, all voltage buttons end up
            // unchecked.
            m_data.status.V0.Checked = (req.Status.sta_voltage == CPic.CFG.CFG_SET_0V);
            m_data.status.V13.Checked = (req.Status.sta_voltage == CPic.CFG.CFG_SET_13V);
            m_data.status.V18.Checked = (req.Status.sta_voltage == CPic.CFG.CFG_SET_18V);
            m_data.status.tone_on.Checked = req.Status.sta_22kHz;
            m_data.status.tone_off.Checked = !m_data.status.tone_on.Checked;
            m_data.status.loop_on.Checked = req.Status.sta_loop;
            m_data.status.loop_off.Checked = !m_data.status.loop_on.Checked;
        }

        if (req.Timings != null)
            init_timing(req.Timings);
    }

    private void onClick(Object sender, EventArgs e) {
        if (sender == m_data.timing.programmer || sender == m_data.timing.apply) {
            CRequest req = new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS);
            // The programmer button sends no timings and only reads them back through Done; Apply
            // sends the spinner values with no Done, so the reply does not refresh the form.
            if (sender == m_data.timing.programmer)
                req.Done = onRequestPerformed;
            else if (sender == m_data.timing.apply) {
                req.Timings = new int[m_data.timing.value.Length];
                for (int i = 0; i < m_data.timing.value.Length; ++i) {
                    decimal tmp = m_data.timing.value[i].Value;
                    req.Timings[i] = decimal.ToInt32(tmp);
                }
            }
            raise_Request(this, req);
        } else if (sender == m_data.timing.dflt) {
            // Resets the spinners locally only; nothing reaches the device until Apply is pressed.
            init_timing(Default_Timings);
        } else if (sender == m_data.status.refresh || sender == m_data.status.apply) {
            CRequest req = new CRequest(CRequest.TYPE.PROGRAMMER_STATUS);
            req.Done = onRequestPerformed;
            if (sender == m_data.status.apply) {
                // If no voltage button is checked, the request carries INVALID.
                CPic.CFG voltage = CPic.CFG.INVALID;
                bool tone_enabled = m_data.status.tone_on.Checked;
                bool loop_enabled = m_data.status.loop_on.Checked;
                if (m_data.status.V0.Checked)
                    voltage = CPic.CFG.CFG_SET_0V;
                else if (m_data.status.V13.Checked)
                    voltage = CPic.CFG.CFG_SET_13V;
                else if (m_data.status.V18.Checked)
                    voltage = CPic.CFG.CFG_SET_18V;
                req.Status = new CPic.Status(voltage, tone_enabled, loop_enabled);
            }
            raise_Request(this, req);
        }
    }
}
