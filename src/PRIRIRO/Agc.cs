/*
 * Dialog that edits a device's DAC attenuation and power threshold ranges. The constructor loads
 * both ranges into the spin boxes and shows their sum, adding the power value only while the
 * enable box is checked. Apply writes the box values back into the device's DataRange objects,
 * then closes.
 */
namespace PRIRIRO
{
	/// <summary>
	/// Summary description for Agc.
	/// </summary>
	public partial class Agc : System.Windows.Forms.Form
	{
		public Agc(CDevice device)
		{
			m_dev = device;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Constructor();
		}

		private CDevice m_dev;

		private void Constructor()
		{
			m_power_enable.CheckedChanged += new System.EventHandler(onCheckedChanged);
			button1.Click += new System.EventHandler(onClick);

			setNumericUpDown(this.m_atten, m_dev.DacAttenuation);
			setNumericUpDown(this.m_power, m_dev.PowerThreshold);
			m_atten.ValueChanged += new System.EventHandler(onValueChanged);
			m_power.ValueChanged += new System.EventHandler(onValueChanged);
			// Without a power threshold the checkbox is disabled and unchecked.
			this.m_power_enable.Enabled = (m_dev.PowerThreshold != null);
			this.m_power_enable.Checked = (m_dev.PowerThreshold != null && m_dev.PowerThreshold.Enabled);

			// Called directly so the sum label is filled before any event fires.
			onValueChanged(null, null);
		}

		private void Destructor()
		{
		}

		private void setNumericUpDown(System.Windows.Forms.NumericUpDown nud, DataRange dr)
		{
			if(dr != null)
			{
				decimal min = dr.Min;
				decimal max = dr.Max;
				// Bounds are ordered so a range with Min 0, Max -20 yields Minimum -20, Maximum 0.
				nud.Minimum = (min<max)?min:max;
				nud.Maximum = (min<max)?max:min;
				// Value is set after the bounds because NumericUpDown rejects a value outside
				// them.
				nud.Value = dr.Data;
				nud.Increment = dr.Increment;
				nud.DecimalPlaces = dr.DecimalPlaces;
			}

		}

		private void onValueChanged(object sender, System.EventArgs e)
		{
			decimal sum = m_atten.Value;
			if(m_power_enable.Checked)
			{
				sum += m_power.Value;
			}
			m_sum.Text = sum.ToString() + " dBm";
		}

		private void onClick(object sender, System.EventArgs e)
		{
			DataRange atten = null;
			DataRange power = null;

			atten = m_dev.DacAttenuation;
			if(atten != null)
			{
				atten.Data = m_atten.Value;
			}

			power = m_dev.PowerThreshold;
			if(power != null)
			{
				power.Enabled = m_power_enable.Checked;
				power.Data = m_power.Value;
			}

			Close();
		}

		private void onCheckedChanged(object sender, System.EventArgs e)
		{
			m_power_label.Enabled = m_power_enable.Checked;
			m_power.Enabled = m_power_enable.Checked;
			onValueChanged(null, null);
		}
	}
}
