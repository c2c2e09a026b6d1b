using System.Drawing;
using System.Windows.Forms;

namespace PRIRIRO
{
	/// <summary>
	/// Edits, for each output whose bit is set in the mask, what the device holds about it: the
	/// output enable bit (OutputMask), the DiSEqC enable bit (DiseqcMask) and which available
	/// channels of the current mode feed it (the channel's Group). Apply writes into the device.
	/// </summary>
	public class Output : Form
	{
		private CDevice m_device;
		private int[] m_ports;
		private CheckBox[] m_enabled;
		private CheckBox[] m_diseqc;
		private CheckedListBox[] m_channels;
		private DB_DEV_Config[] m_cfg;

		public Output(CResource resource, CDevice device, int mask)
		{
			m_device = device;
			// Each set bit of mask gives one column, in ascending bit order; a mask of 5 gives
			// ports 0 and 2.
			m_ports = new int[0];
			for(int i = 0; i < 32; i++)
			{
				if((mask & (1 << i)) != 0)
				{
					System.Array.Resize(ref m_ports, m_ports.Length + 1);
					m_ports[m_ports.Length - 1] = i;
				}
			}
			CDevChannel.Config channel = device.CurrentChannelConfig;
			// Without a current channel configuration the lists stay empty and only the two check
			// boxes are edited.
			m_cfg = (channel != null) ? channel.cfg : new DB_DEV_Config[0];
			m_enabled = new CheckBox[m_ports.Length];
			m_diseqc = new CheckBox[m_ports.Length];
			m_channels = new CheckedListBox[m_ports.Length];
			for(int i = 0; i < m_ports.Length; i++)
			{
				GroupBox box = new GroupBox();
				// The column pitch is 216: a 208-wide box plus an 8-pixel gap.
				box.SetBounds(8 + i * 216, 8, 208, 300);
				box.Text = "Output " + (m_ports[i] + 1);
				int bit = 1 << m_ports[i];
				m_enabled[i] = new CheckBox();
				m_enabled[i].SetBounds(8, 20, 190, 22);
				m_enabled[i].Text = "Output enabled";
				m_enabled[i].Checked = (device.OutputMask & bit) != 0;
				m_diseqc[i] = new CheckBox();
				m_diseqc[i].SetBounds(8, 44, 190, 22);
				m_diseqc[i].Text = "DiSEqC commands";
				m_diseqc[i].Checked = (device.DiseqcMask & bit) != 0;
				m_channels[i] = new CheckedListBox();
				m_channels[i].SetBounds(8, 72, 190, 220);
				m_channels[i].CheckOnClick = true;
				// Only available channels are listed; unavailable ones keep their group.
				for(int j = 0; j < m_cfg.Length; j++)
				{
					if(m_cfg[j].Available)
					{
						m_channels[i].Items.Add(new Item(m_cfg[j]), (m_cfg[j].Group & bit) != 0);
					}
				}
				box.Controls.AddRange(new Control[]{m_enabled[i], m_diseqc[i], m_channels[i]});
				Controls.Add(box);
			}
			// At least one column is counted, so a mask of 0 still leaves room for the buttons;
			// two ports give 16 + 432 = 448.
			int width = 16 + 216 * System.Math.Max(m_ports.Length, 1);
			Button apply = new Button();
			apply.Text = "Apply";
			apply.SetBounds(width - 170, 316, 75, 25);
			apply.Click += new System.EventHandler(onApply);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.SetBounds(width - 90, 316, 75, 25);
			cancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[]{apply, cancel});
			AcceptButton = apply;
			CancelButton = cancel;
			ClientSize = new Size(width, 350);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Output Settings";
		}

		private void onApply(object sender, System.EventArgs e)
		{
			for(int i = 0; i < m_ports.Length; i++)
			{
				int bit = 1 << m_ports[i];
				// Only the bits of the listed ports are set or cleared; the bits of every other
				// output keep their values.
				m_device.OutputMask = m_enabled[i].Checked ? (m_device.OutputMask | bit) : (m_device.OutputMask & ~bit);
				m_device.DiseqcMask = m_diseqc[i].Checked ? (m_device.DiseqcMask | bit) : (m_device.DiseqcMask & ~bit);
				// Unavailable channels were never listed, so their Group bits are left as they
				// were.
				for(int j = 0; j < m_channels[i].Items.Count; j++)
				{
					DB_DEV_Config cfg = ((Item)m_channels[i].Items[j]).cfg;
					cfg.Group = m_channels[i].GetItemChecked(j) ? (cfg.Group | bit) : (cfg.Group & ~bit);
				}
			}
			// Setting DialogResult closes the modal dialog; Cancel closes it without writing
			// anything.
			DialogResult = DialogResult.OK;
		}

		private class Item
		{
			public DB_DEV_Config cfg;

			public Item(DB_DEV_Config cfg)
			{
				this.cfg = cfg;
			}

			public override string ToString()
			{
				return "Channel " + cfg.Channelizer + " (" + cfg.Frequency + " MHz)";
			}
		}
	}
}
