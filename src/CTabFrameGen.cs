/*
 * Drives a tab for building and sending frames. It fills a list with predefined CFilter frames and
 * narrows that list with group checkboxes. It mirrors the selected frame's bytes and settings into
 * the editors, and it raises Request with either that frame or a CCustomFrame built from the
 * hand-edited bytes when manual mode is on. Replies come back through each frame's Answer event
 * and are marshalled to the UI thread, which then shows the hex and refreshes the property grid.
 * m_frame is the full frame set, and the visible list is rebuilt from it whenever the filter
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

public class CTabFrameGen
{
    public class Data
    {
        public Panel panel;
        public CheckedListBox filter;
        public ListBox frames;
        public NumericUpDown sendBytes;
        public NumericUpDown receiveBytes;
        public FlowLayoutPanel sendBuffer;
        public RichTextBox receiveBuffer;

        public CheckBox toggle;
        public CheckBox V13to18;
        public CheckBox V18to13;
        public NumericUpDown sleep;
        public Button crc;

        public CheckBox manual;
        public Button send;
        public PropertyGrid propertyGrid;
    }

    public CTabFrameGen(Data data)
    {
        // Every control in Data must be set before construction, because handlers are attached
        // here without null checks.
        m_data = data;

        m_data.crc.Text = "Compute CRC";
        m_data.sendBytes.ValueChanged += new EventHandler(onValueChanged);
        m_data.filter.SelectedIndexChanged += new EventHandler(onSelectedFilterChanged);
        m_data.filter.DoubleClick += new EventHandler(onSelectedFilterChanged);
        m_data.send.Click += new EventHandler(onClick);
        m_data.crc.Click += new EventHandler(onClick);
        m_data.manual.CheckedChanged += new EventHandler(onCheckedChanged);
        m_data.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(onPropertyValueChanged);

        // Send Buffer
        m_textBox = new TextBox[32];
        // A fixed pool of 32 hex boxes; sendBytes decides how many are visible.
        for (int i = 0; i < m_textBox.Length; i++)
        {
            TextBox tb = new TextBox();
            tb.Text = "00";
            tb.Size = new Size(20, 20);
            tb.Visible = false;
            m_textBox[i] = tb;
            m_data.sendBuffer.Controls.Add(tb);
        }

        // Global
        int textBoxMin = 0;
        // Limits the send and receive byte counts to the size of the text box pool.
        Program.InitRange(m_data.sendBytes, textBoxMin, textBoxMin, m_textBox.Length);
        Program.InitRange(m_data.receiveBytes, textBoxMin, textBoxMin, m_textBox.Length);
        int sleepMax = 3600;
        Program.InitRange(m_data.sleep, textBoxMin, textBoxMin, sleepMax);

        // frame
        CFilter[] arr = { 
                  
            #region original frames
            new CFrameDlnbCfgRequest(),
            new CFrameDlnbConfig(),
            new CFrameDlnbCommit(),

            // En50494
            new CFramePowerOffI(0),
            new CFrameChannelChangeI(0),
            new CFrameSwitchOnOscAndRefI(0,0),
            new CFrameSwitchOnPllI(0,0),
            
            // En50607
            new CFramePowerOffII(0),
            new CFrameSwitchOnCwCenterII(0),
            new CFrameSwitchOnCwCenter20MHZII(0),
            new CFrameSwitchAllOnII(0),
            new CFrameChannelChangeII(0),
            new CFrameChannelPresetChangeII(0,0),
            new CFrameConfigPinAndMiscellaneousII(0,0),
            new CFrameConfigBandwidthAndLfII(0,0),
            new CFrameMiscellaneousII(0,0),
            new CFrameConfigExtendedII(0,0),
            new CFrameUbAvail(),
            new CFrameUbPin(),
            new CFrameUbInUse(),
            new CFrameUbFreq(0),
            new CFrameUbSwitches(0),
            new CNvramEnterPersoWo(0),
            new CNvramEnterPersoRo(0),
            new CNvramEnterProgWo(0),
            new CNvramEnterProgRo(0),
            new CNvramEnterPersoWoRle(0),
            new CNvramEnterProgWoLz(0),
            new CNvramEnterProgWoLzBurst(0),
            new CNvramEnterCaptureRo(),
            new CSpectrumAcquisitionRun(),
            new CNvramRead(),
            new CNvramConfirm(0),

            // Lornerex
            new CLornerexResetPower(0),
            new CLornerexResetChannel(0),
            new CLornerexResetFreq(0),
            new CLornerexResetClk(0),
            new CLornerexResetLocalOsc(0),
            new CFrameUbBandwidth(0),
            new CFrameGetTemperature(),
            new CSelnoviaSetNoiseFigure(),
            new CFrameGetChannelPower(),
            new CFrameGetGPADC(),
            new CFrameGetCustFactory1(),
            new CFrameGetCustFactory2(),
            new CFrameSetCustFactory1(),
            new CFrameSetCustFactory2(),
            new CFrameGetCfgVersion(),
            new CLornerexGetTemperature(),
            new CSelnoviaUnlock(),
            new CFrameGetOutputPort(),
            new CLornerexResetDB(),
            new CNvramCodeRelocate(0),
            new CNvramCrc(),
            new CFrameReset(),

            // AGC,
            new CFrameAgcRestore(),
            new CFrameAgcAnalogEmulation(),
            new CFrameAgcFreezeOverall(),
            new CFrameAgcAutomatic(),
            new CFrameAgcFreezeInternal(),

            // SW Version
            new CFrameGetSwVersion(),

            // Custom 
            new CFrameGetCustSerial1(),
            new CFrameGetCustSerial2(),
            new CFrameSetCustSerial1(),
            new CFrameSetCustSerial2(),
            new CFrameTuneAllUB(),
            new CNvramBurnInRun(),
            new CNvramBurnInStatus(),
            new CNvramLtlStatus(),
            new CFrameSetGPADCLow(),
            new CFrameSetGPADCHigh(),

            new CFrameFriendlyName(),

            #endregion
        };

        m_frame = arr;

        for (int i = 0; i < m_frame.Length; i++)
        {
            // Each predefined frame reports its replies to onAnswer; onAnswer uses membership in
            // m_frame to decide whether to refresh the grid.
            m_frame[i].Answer += new CFilter.AnswerEventHandler(onAnswer);
            m_data.frames.Items.Add(m_frame[i]);
        }

        // Subscribing before setting SelectedIndex makes the first frame's data load into the
        // editors at once.
        m_data.frames.SelectedIndexChanged += new EventHandler(onSelectedFrameChanged);
        m_data.frames.SelectedIndex = 0;

        // Filter
        Group[] arrGroup = {
            new Group("EN50494", 256u),    
            new Group("EN50607", 512u),
            new Group("LORNEREX", 65536u),
            new Group("SELLADOR", 131072u),
            new Group("CUSTOM", 1024u),
            new Group("SKY", 2048u), 
            new Group("DLNB", 32u),
            new Group("AGC", 4096u),
        };

        m_group = arrGroup;

        m_data.filter.Items.Clear();
        m_data.filter.Items.AddRange(arrGroup);

        // All groups start checked, so at first no frame is hidden.
        for(int i=0; i < m_data.filter.Items.Count; i++)
        {
            m_data.filter.SetItemChecked(i, true);
        }
    }

    public event RequestEventHandler Request; 

    public void onTabVisibleChanged(bool visible)
    {
        m_data.panel.Visible = visible;
    }

    private class Group
    {
        public string Name;
        public uint Flag;
        public Group(string name, uint flag)
        {
            Name = name;
            Flag = flag;
        }
        public override string ToString()
        {
            return Name;
        }
    }

    private CFilter getSelectedFilter()
    {
        object o = m_data.frames.SelectedItem;
        for (int i = 0; i < m_frame.Length; i++)
        {
            // Matches by reference against the predefined frames; null when nothing is selected.
            if (o == m_frame[i])
            {
                return m_frame[i];
            }
        }
        return null;
    }

    private byte[] SendBuffer
    {
        get
        {
            int sendBytes = decimal.ToInt32(m_data.sendBytes.Value);
            byte[] buf = new byte[sendBytes];

            for (int i = 0; i < sendBytes; i++)
            {
                int x;
                // Each box is read as hex, for example "1F" gives 31, while "100" gives 256, which
                // fails the 0xFF mask. A bad byte shows "Invalid Frame" and returns null, and both
                // callers then stop.
                if (!int.TryParse(m_textBox[i].Text, NumberStyles.AllowHexSpecifier, null, out x) || (x & ~0xFF) != 0)
                {
                    m_data.receiveBuffer.Text = "Invalid Frame";
                    return null;
                }
                buf[i] = (byte)x;
            }

            return buf;
        }
    }

    private void onValueChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < m_textBox.Length; i++)
        {
            // Shows the first sendBytes boxes and hides the rest, for example a value of 5 shows
            // boxes 0 to 4.
            m_textBox[i].Visible = i < decimal.ToInt32(m_data.sendBytes.Value);
        }
    }

    private void onSelectedFrameChanged(object sender, EventArgs e)
    {
        CPic.Frame x = null;
        CFilter filter = getSelectedFilter();
        if (filter == null)
        {
            return;
        }
        else
        {
            // Assumes every selectable filter is a CPic.Frame; any other type throws here.
            x = (CPic.Frame)filter;
        }

        // Send Buffer
        m_data.sendBytes.Value = x.send.Length;
        // Only the first send.Length boxes are rewritten; the hidden boxes past that keep their
        // old text.
        for (int i = 0; i < x.send.Length; i++)
        {
            m_textBox[i].Text = x.send[i].ToString("X2");
        }

        // Receive Buffer
        m_data.receiveBytes.Value = x.receive;

        // toggle
        m_data.toggle.Checked = x.toggle;
        m_data.V13to18.Checked = x.init;
        m_data.V18to13.Checked = x.term;
        decimal d = x.sleep;
        Program.SetValue(m_data.sleep, d);

        // Showing the filter in the grid lets its properties be edited, and onPropertyValueChanged
        // then reloads these fields.
        m_data.propertyGrid.SelectedObject = filter;
    }

    private void onSelectedFilterChanged(object sender, EventArgs e)
    {
        uint group = 0;
        for (int i = 0; i < m_group.Length; i++ )
        {
            // Unchecked groups add their flag bits to an exclusion mask.
            if (!m_data.filter.GetItemChecked(i))
            {
                group |= m_group[i].Flag;
            }
        }

        m_data.frames.Items.Clear();
        for (int j = 0; j < m_frame.Length; j++)
        {
            // A frame is hidden if it shares any bit with the mask. For example, unchecking
            // EN50494 (256) hides every frame whose Flag has bit 256 set, whatever its other bits
            // are.
            if ((m_frame[j].Flag & group) == 0)
            {
                m_data.frames.Items.Add(m_frame[j]);
            }
        }
    }

    private void onClick(object sender, EventArgs e)
    {
        if (sender == m_data.send)
        {
            CFilter filter = null;
            m_data.receiveBuffer.Text = "";
            // Without manual mode the selected predefined frame is sent as it is, and the editors
            // are not read.
            if (!m_data.manual.Checked)
            {
                filter = getSelectedFilter();
            }
            else
            {
                byte[] buf = SendBuffer;
                if (buf == null)
                {
                    return;
                }

                // A new custom frame is built on each send from the current editor values, and it
                // gets its own Answer subscription.
                filter = new CCustomFrame(buf, decimal.ToInt32(m_data.receiveBytes.Value), m_data.toggle.Checked,
                    m_data.V13to18.Checked, m_data.V18to13.Checked, decimal.ToInt32(m_data.sleep.Value));

                filter.Answer += new CFilter.AnswerEventHandler(onAnswer);
            }

            if (Request != null)
            {
                Request(this, new CRequest(filter));
            }
        }
        else if (sender == m_data.crc)
        {
            byte[] buf = SendBuffer;
            if (buf == null)
            {
                return;
            }

            // The checksum over the buffer is written into the last visible box, which overwrites
            // its old value; one-byte or empty buffers are left alone.
            if (buf.Length > 1)
            {
                byte chk = CCrcFrame.checksum(buf, buf.Length);
                m_textBox[buf.Length-1].Text = chk.ToString("X2");
            }
        }
    }

    private void onCheckedChanged(object sender, EventArgs e)
    {
        bool en = m_data.manual.Checked;
        m_data.receiveBytes.Enabled = en;
        m_data.toggle.Enabled = en;
        m_data.V13to18.Enabled = en;
        m_data.V18to13.Enabled = en;
        m_data.sleep.Enabled = en;
        m_data.crc.Enabled= en;
        m_data.sendBytes.Enabled = en;
        m_data.receiveBytes.Enabled = en;
        m_data.sendBuffer.Enabled = en;
    }


    private void onPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
    {
        // Reloads the editors from the edited frame so that the byte view follows the property
        // changes.
        onSelectedFrameChanged(null, null);
    }

    private void onAnswer(object sender, byte[] answer)
    {
        onRichTextChanged(answer);

        // Replies to custom frames only update the text; only the predefined frames shown in the
        // grid trigger a grid refresh.
        for (int j = 0; j < m_frame.Length; j++)
        {
            if (m_frame[j] == sender)
            {
                onPropertyChanged(answer);
                break;
            }
        }
    }

    private delegate void AnswerEventHandler(byte[] answer);

    private void onPropertyChanged(byte[] answer)
    {
        // A reply may arrive off the UI thread, so the call re-enters itself through Invoke on the
        // control's thread.
        if (m_data.propertyGrid.InvokeRequired)
        {
            AnswerEventHandler handler = new AnswerEventHandler(onPropertyChanged);
            m_data.propertyGrid.Invoke(handler, new object[]{answer});
            return;
        }

        m_data.propertyGrid.Refresh();
    }

    private void onRichTextChanged(byte[] answer)
    {
        if (m_data.receiveBuffer.InvokeRequired)
        {
            AnswerEventHandler handler = new AnswerEventHandler(onRichTextChanged);
            m_data.receiveBuffer.Invoke(handler, new object[]{answer});
            return;
        }

        // Replaces rather than appends, so only the latest reply is shown.
        m_data.receiveBuffer.Text = CStringConverter.ToHex(answer);
    }

    private Data m_data;
    private TextBox[] m_textBox;
    private Group[] m_group;
    private CFilter[] m_frame;
}
