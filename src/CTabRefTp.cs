/*
 * Binds a panel of WinForms controls to an array of per-channelizer device configurations, so the
 * user can edit polarization, satellite position, transponder, frequency and bandwidth of the
 * selected channelizer. The constructor creates a database manager, a transponder plot and a
 * user-band plot, and subscribes to control and editor events. setConfig supplies the config array
 * that the handlers read and write. The m_src field records which code path is currently writing
 * to the controls, so onValueChanged writes back into the config only when a change came from the
 * user.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
public class CTabRefTp
{
	/// <summary>
	/// Holds controls supplied by the caller; only editor is created here, for the database manager
	/// built in the CTabRefTp constructor.
	/// </summary>
	public class Data
	{
		public Panel panel;
		public ComboBox sat_input;
		public ComboBox sat_entry;
		public Button config;
		public CDbManager.Data editor;
		public Panel tp;
		public Panel ub;
		public ComboBox channelizer;
		public GroupBox group_sat;
		public RadioButton sat_A;
		public RadioButton sat_B;
		public RadioButton vertical;
		public RadioButton horizontal;
		public NumericUpDown transponder;
		public NumericUpDown frequency;
		public NumericUpDown bandwidth;
		public Button done;
		public Data()
		{
			this.editor = new CDbManager.Data();
		}
	}
	/// <summary>
	/// Identifies who is currently driving the controls; USER means no programmatic update is in
	/// progress.
	/// </summary>
	private enum SOURCE
	{
		USER = 0,
		CONFIG = 1,
		COMBOBOX = 2,
		TP_EDITOR = 3,
		UB_EDITOR = 4
	}
	private CTabRefTp.Data m_data;
	private DB_DEV_Config[] m_cfg;
	/// <summary>
	/// Only one non-USER source holds this at a time: setSource claims it only from USER, and
	/// clrSource releases it only for the same source. Example: onUserBandModified claims
	/// UB_EDITOR, then setting channelizer.SelectedIndex runs onSelectedIndexChanged, whose
	/// setSource(COMBOBOX) is ignored and whose clrSource(COMBOBOX) leaves UB_EDITOR in place, so
	/// the control changes in updateInfo still skip write-back.
	/// </summary>
	private CTabRefTp.SOURCE m_src;
	private CDbManager m_db;
	/// <summary>
	/// Maps the sat_input index to a position: index 0 is A and index 1 is B.
	/// </summary>
	private POSITION[] m_position;
	private CTpEditor m_tpEditor;
	private CUbEditor m_ubEditor;
	public event HelpTopicEventHandler Help;
	protected void raise_Help(TOPIC topic)
	{
		// Copies the delegate to a local so an unsubscribe between the null check and the call
		// cannot leave it null.
		HelpTopicEventHandler help = this.Help;
		if (help != null)
		{
			help(topic);
		}
	}
	public CTabRefTp(CResource resource, CTabRefTp.Data data)
	{
		this.m_data = data;
		this.m_src = CTabRefTp.SOURCE.USER;
		this.m_db = new CDbManager(resource, this.m_data.editor);
		// Fills sat_entry before its SelectedIndexChanged handler is attached; m_tpEditor does not
		// exist yet, so the handler must not run here.
		this.onDatabaseUpdate(this.m_db.Entries);
		this.m_db.DatabaseUpdate += new CDbManager.DatabaseUpdateEventHandler(this.onDatabaseUpdate);
		this.m_db.DatabaseEdited += new CDbManager.DatabaseEditedEventHandler(this.onDatabaseEdited);
		this.m_tpEditor = new CTpEditor(resource, this.m_data.tp);
		this.m_tpEditor.autoscaleX();
		this.m_ubEditor = new CUbEditor(resource, this.m_data.ub);
		this.m_ubEditor.UserBandModified += new CUbEditor.UserBandModifiedEventHandler(this.onUserBandModified);
		this.m_ubEditor.UserBandSelected += new CUbEditor.UserBandSelectedEventHandler(this.onUserBandSelected);
		this.m_position = new POSITION[]
		{
			POSITION.A,
			POSITION.B
		};
		for (int i = 0; i < this.m_position.Length; i++)
		{
			this.m_data.sat_input.Items.Add("SAT " + this.m_position[i]);
		}
		// Set before the handler is attached, so m_tpEditor.Position is not pushed from here.
		this.m_data.sat_input.SelectedIndex = 0;
		this.m_data.sat_input.SelectedIndexChanged += new EventHandler(this.onSelectedIndexChanged);
		this.m_data.sat_entry.SelectedIndexChanged += new EventHandler(this.onSelectedIndexChanged);
		this.m_data.channelizer.SelectedIndexChanged += new EventHandler(this.onSelectedIndexChanged);
		this.m_data.vertical.Text = "Vertical";
		this.m_data.vertical.CheckedChanged += new EventHandler(this.onValueChanged);
		this.m_data.horizontal.Text = "Horizontal";
		this.m_data.horizontal.CheckedChanged += new EventHandler(this.onValueChanged);
		this.m_data.sat_A.Text = "Sat A";
		this.m_data.sat_A.CheckedChanged += new EventHandler(this.onValueChanged);
		this.m_data.sat_B.Text = "Sat B";
		this.m_data.sat_B.CheckedChanged += new EventHandler(this.onValueChanged);
		this.m_data.transponder.ValueChanged += new EventHandler(this.onValueChanged);
		this.m_data.frequency.ValueChanged += new EventHandler(this.onValueChanged);
		this.m_data.bandwidth.ValueChanged += new EventHandler(this.onValueChanged);
		this.m_data.config.Text = "Edit Database";
		this.m_data.config.Image = resource.get(CResource.ICON.EDIT);
		this.m_data.config.Click += new EventHandler(this.onClick);
		this.m_data.done.Text = "Done";
		this.m_data.done.Image = resource.get(CResource.ICON.ARROW_RETURN);
		this.m_data.done.Click += new EventHandler(this.onClick);
		// Setting Visible also calls BringToFront, and only showing the panel raises the Help
		// topic.
		this.Visible = false;
	}
	public bool Visible
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return this.m_data.panel.Visible;
		}
		[param: MarshalAs(UnmanagedType.U1)]
		set
		{
			this.m_data.panel.BringToFront();
			this.m_data.panel.Visible = value;
			if (value)
			{
				this.raise_Help(TOPIC.static_editor);
			}
		}
	}
	/// <summary>
	/// Keeps the config array by reference, so edits in onValueChanged change these elements
	/// directly. The position flag enables the satellite selectors. CONFIG as the source keeps the
	/// range and selection resets from writing back.
	/// </summary>
	public void setConfig(CDevChannel.MODE mode, DB_DEV_Config[] config, int gap, [MarshalAs(UnmanagedType.U1)] bool position)
	{
		this.setSource(CTabRefTp.SOURCE.CONFIG);
		this.m_cfg = config;
		this.m_data.sat_input.Enabled = position;
		this.m_data.group_sat.Enabled = position;
		CRange range;
		if (this.m_cfg.Length != 0)
		{
			range = this.m_cfg[0].Range;
		}
		else
		{
			range = new CRange(CBand.Ku(), LO.LO_9750_10600());
		}
		// Spinner ranges come from the first config, so every channelizer shares them.
		if (this.m_cfg.Length != 0)
		{
			Program.InitRange(this.m_data.transponder, range.TransponderMin, range.TransponderMin, range.TransponderMax);
			Program.InitRange(this.m_data.frequency, range.OutFreqMin, range.OutFreqMin, range.OutFreqMax);
			Program.InitRange(this.m_data.bandwidth, range.BandwidthMin, range.BandwidthMin, range.BandwidthMax);
		}
		this.m_data.channelizer.Items.Clear();
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			this.m_data.channelizer.Items.Add("Channelizer " + this.m_cfg[i].Channelizer);
		}
		if (this.m_data.channelizer.Items.Count > 0)
		{
			// Selecting index 0 runs onSelectedIndexChanged, which loads config 0 into the
			// controls and both plots. While CONFIG holds m_src, that load does not write back.
			this.m_data.channelizer.SelectedIndex = 0;
		}
		// The plots receive the same array reference, so they draw the values onValueChanged
		// writes.
		this.m_tpEditor.setConfig(mode, config, gap);
		this.m_tpEditor.autoscaleX();
		this.m_ubEditor.setConfig(mode, config, gap);
		this.m_ubEditor.autoscaleX();
		this.clrSource(CTabRefTp.SOURCE.CONFIG);
	}
	private void setSource(CTabRefTp.SOURCE source)
	{
		if (this.m_src == CTabRefTp.SOURCE.USER)
		{
			this.m_src = source;
		}
	}
	private void clrSource(CTabRefTp.SOURCE source)
	{
		if (this.m_src == source)
		{
			this.m_src = CTabRefTp.SOURCE.USER;
		}
	}
	/// <summary>
	/// Finds the modified config with == and selects it. If it is already selected, no selection
	/// event fires, so the controls and transponder plot are refreshed here. This does nothing
	/// before setConfig or when cfg is not in the array.
	/// </summary>
	private void onUserBandModified(DB_DEV_Config cfg)
	{
		if (this.m_cfg == null)
		{
			return;
		}
		this.setSource(CTabRefTp.SOURCE.UB_EDITOR);
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			if (cfg == this.m_cfg[i])
			{
				if (this.m_data.channelizer.SelectedIndex != i)
				{
					this.m_data.channelizer.SelectedIndex = i;
				}
				else
				{
					this.updateInfo(cfg);
					this.m_tpEditor.Invalidate();
				}
				break;
			}
		}
		this.clrSource(CTabRefTp.SOURCE.UB_EDITOR);
	}
	/// <summary>
	/// Like onUserBandModified, but makes no refresh when the channelizer is already selected.
	/// </summary>
	private void onUserBandSelected(DB_DEV_Config cfg)
	{
		if (this.m_cfg == null)
		{
			return;
		}
		this.setSource(CTabRefTp.SOURCE.UB_EDITOR);
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			if (cfg == this.m_cfg[i])
			{
				if (this.m_data.channelizer.SelectedIndex != i)
				{
					this.m_data.channelizer.SelectedIndex = i;
				}
				break;
			}
		}
		this.clrSource(CTabRefTp.SOURCE.UB_EDITOR);
	}
	/// <summary>
	/// Setting these controls raises CheckedChanged and ValueChanged. Callers claim a non-USER
	/// source first, so the displayed values are not written back into cfg.
	/// </summary>
	private void updateInfo(DB_DEV_Config cfg)
	{
		this.m_data.vertical.Checked = (cfg.Polarization == POLARIZATION.VERTICAL);
		this.m_data.horizontal.Checked = (cfg.Polarization == POLARIZATION.HORIZONTAL);
		this.m_data.sat_A.Checked = (cfg.Position == POSITION.A);
		this.m_data.sat_B.Checked = (cfg.Position == POSITION.B);
		Program.SetValue(this.m_data.transponder, cfg.Transponder);
		Program.SetValue(this.m_data.frequency, cfg.Frequency);
		Program.SetValue(this.m_data.bandwidth, cfg.Bandwidth);
	}
	/// <summary>
	/// Rebuilds the list of entry descriptions. Once subscribed, selecting index 0 pushes the first
	/// entry into the transponder plot. With no entries the list stays empty and the plot keeps its
	/// previous transponders.
	/// </summary>
	private void onDatabaseUpdate(DB_Ref_Entry[] entries)
	{
		this.m_data.sat_entry.Items.Clear();
		for (int i = 0; i < entries.Length; i++)
		{
			this.m_data.sat_entry.Items.Add(entries[i].Description);
		}
		if (entries.Length > 0)
		{
			this.m_data.sat_entry.SelectedIndex = 0;
		}
	}
	private void onDatabaseEdited()
	{
		this.raise_Help(TOPIC.static_editor);
	}
	/// <summary>
	/// Dispatches on sender, and each branch checks its index bounds, so SelectedIndex -1 (no
	/// selection) is ignored.
	/// </summary>
	private void onSelectedIndexChanged(object sender, EventArgs e)
	{
		if (sender == this.m_data.channelizer)
		{
			int selectedIndex;
			if ((selectedIndex = this.m_data.channelizer.SelectedIndex) >= 0 && selectedIndex < this.m_cfg.Length)
			{
				// The COMBOBOX source covers only the control refresh; the plots are updated
				// afterwards.
				this.setSource(CTabRefTp.SOURCE.COMBOBOX);
				this.updateInfo(this.m_cfg[selectedIndex]);
				this.clrSource(CTabRefTp.SOURCE.COMBOBOX);
				this.m_tpEditor.Channelizer = selectedIndex;
				this.m_tpEditor.Invalidate();
				this.m_ubEditor.Channelizer = selectedIndex;
				this.m_ubEditor.Invalidate();
			}
		}
		else if (sender == this.m_data.sat_input)
		{
			int selectedIndex;
			if ((selectedIndex = this.m_data.sat_input.SelectedIndex) >= 0 && selectedIndex < this.m_position.Length)
			{
				this.m_tpEditor.Position = this.m_position[selectedIndex];
			}
		}
		else if (sender == this.m_data.sat_entry)
		{
			int selectedIndex;
			if ((selectedIndex = this.m_data.sat_entry.SelectedIndex) >= 0 && selectedIndex < this.m_db.Entries.Length)
			{
				this.m_tpEditor.Database = this.m_db.Entries[selectedIndex];
			}
		}
	}
	/// <summary>
	/// Writes a user edit into the selected config, then redraws both plots. Programmatic updates
	/// return early through m_src.
	/// </summary>
	private void onValueChanged(object sender, EventArgs e)
	{
		if (this.m_src != CTabRefTp.SOURCE.USER)
		{
			return;
		}
		int selectedIndex;
		if ((selectedIndex = this.m_data.channelizer.SelectedIndex) >= 0 && selectedIndex < this.m_cfg.Length)
		{
			if (sender == this.m_data.vertical)
			{
				this.m_cfg[selectedIndex].Polarization = POLARIZATION.VERTICAL;
			}
			else if (sender == this.m_data.horizontal)
			{
				this.m_cfg[selectedIndex].Polarization = POLARIZATION.HORIZONTAL;
			}
			else if (sender == this.m_data.sat_A)
			{
				this.m_cfg[selectedIndex].Position = POSITION.A;
			}
			else if (sender == this.m_data.sat_B)
			{
				this.m_cfg[selectedIndex].Position = POSITION.B;
			}
			else if (sender == this.m_data.transponder)
			{
				// decimal.ToInt32 truncates toward zero, so a spinner value of 1200.7 stores 1200,
				// and the spinner is set back to the stored integer.
				this.m_cfg[selectedIndex].Transponder = decimal.ToInt32(this.m_data.transponder.Value);
				Program.SetValue(this.m_data.transponder, this.m_cfg[selectedIndex].Transponder);
			}
			else if (sender == this.m_data.frequency)
			{
				this.m_cfg[selectedIndex].Frequency = decimal.ToInt32(this.m_data.frequency.Value);
				Program.SetValue(this.m_data.frequency, this.m_cfg[selectedIndex].Frequency);
			}
			else if (sender == this.m_data.bandwidth)
			{
				this.m_cfg[selectedIndex].Bandwidth = decimal.ToInt32(this.m_data.bandwidth.Value);
				Program.SetValue(this.m_data.bandwidth, this.m_cfg[selectedIndex].Bandwidth);
			}
			this.m_tpEditor.Channelizer = selectedIndex;
			this.m_tpEditor.Invalidate();
			this.m_ubEditor.Channelizer = selectedIndex;
			this.m_ubEditor.Invalidate();
		}
	}
	/// <summary>
	/// Done raises the config_edition topic and hides the panel. Edit Database raises db_editor and
	/// shows the database manager.
	/// </summary>
	private void onClick(object sender, EventArgs e)
	{
		if (sender == this.m_data.done)
		{
			this.raise_Help(TOPIC.config_edition);
			this.Visible = false;
		}
		if (sender == this.m_data.config)
		{
			this.raise_Help(TOPIC.db_editor);
			this.m_db.Visible = true;
		}
	}
}
