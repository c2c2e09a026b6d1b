/*
 * Drives a grid of device output channel settings. The constructor fills the fixed combo lists and
 * hooks the grid events. setConfig keeps the channels whose group matches Mask, shows only the
 * columns the channel config flags allow, and binds those rows. The user band helpers then share
 * that row array: updateUserband numbers bands per standard, map packs the EN50607 band indices
 * into a bit mask, updateUserbandMapping turns a mask back into indices and remap choices, and
 * remap shifts neighbours when one index is edited. The context menu copies the visible columns as
 * comma-separated text or opens the reference transponder editor, and m_cfg is assigned only by
 * setConfig.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
public class CTabDevOut
{
	/// <summary>
	/// Group bits of the channels to show: setConfig keeps only available channels whose Group
	/// shares a bit with this, so a zero mask leaves the grid empty.
	/// </summary>
	private int m_mask;

	private CTabDevOut.Data m_data;

	private Image m_blank;

	private Image m_tick;

	private Image m_warning;

	private Image m_cross;

	private Image m_paste;

	private Image m_edit;

	/// <summary>
	/// Display names of the three standards, used as column headers, as the standard combo's names
	/// and in copied text.
	/// </summary>
	private string m_en50494;

	private string m_en50607;

	private string m_en50XXX;

	/// <summary>
	/// Rows bound to the grid, in grid row order; every user band helper reads and writes through
	/// this array, and it stays null until setConfig runs.
	/// </summary>
	private DB_DEV_Config[] m_cfg;

	/// <summary>
	/// dev.UbGapMin truncated to int, passed on unchanged to both editors.
	/// </summary>
	private int m_gap;

	private CUbEditor m_editor;

	private CTabRefTp m_refTp;

	public int Mask
	{
		get
		{
			return this.m_mask;
		}
		set
		{
			this.m_mask = value;
		}
	}

	public CTabDevOut(CResource resource, Panel panel, CTabDevOut.Data data, CTabRefTp refTp)
	{
		this.m_data = data;
		this.m_refTp = refTp;
		this.m_en50494 = resource.get(CResource.STRING.STANDARD_50494);
		this.m_en50607 = resource.get(CResource.STRING.STANDARD_50607);
		this.m_en50XXX = resource.get(CResource.STRING.STANDARD_50XXX);
		this.m_data.en50494.HeaderText = this.m_en50494;
		this.m_data.en50607.HeaderText = this.m_en50607;
		// The remap column stands in for the EN50607 column when remapping is on, so it carries
		// the same header; setConfig shows exactly one of the two.
		this.m_data.remap.HeaderText = this.m_en50607;
		// Combo edits are committed as soon as a choice is made, and data errors from combo cells
		// are handled below.
		this.m_data.grid.CurrentCellDirtyStateChanged += new EventHandler(this.onCurrentCellDirtyStateChanged);
		this.m_data.grid.DataError += new DataGridViewDataErrorEventHandler(this.onDataError);
		this.m_data.grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.onEditingControlShowing);
		this.m_data.position.ValueType = typeof(POSITION);
		this.m_data.position.DataSource = Enum.GetValues(typeof(POSITION));
		this.m_data.polarization.ValueType = typeof(POLARIZATION);
		this.m_data.polarization.DataSource = Enum.GetValues(typeof(POLARIZATION));
		// IDs are typed as STANDARD so the combo's value can be matched against a row's enum
		// value, with the resource names shown instead.
		System.Data.DataTable dataTable = new System.Data.DataTable("dtStandard");
		dataTable.Columns.Add("ID", typeof(STANDARD));
		dataTable.Columns.Add("Name", typeof(string));
		System.Data.DataRow dataRow = dataTable.NewRow();
		dataRow["ID"] = STANDARD.EN50494;
		dataRow["Name"] = this.standard(STANDARD.EN50494);
		dataTable.Rows.Add(dataRow);
		dataRow = dataTable.NewRow();
		dataRow["ID"] = STANDARD.EN50607;
		dataRow["Name"] = this.standard(STANDARD.EN50607);
		dataTable.Rows.Add(dataRow);
		dataRow = dataTable.NewRow();
		dataRow["ID"] = STANDARD.EN50XXX;
		dataRow["Name"] = this.standard(STANDARD.EN50XXX);
		dataTable.Rows.Add(dataRow);
		this.m_data.standard.DataSource = dataTable;
		this.m_data.standard.DisplayMember = "Name";
		this.m_data.standard.ValueMember = "ID";
		System.Data.DataTable pinTable = new System.Data.DataTable("dtPin");
		pinTable.Columns.Add("ID", typeof(int));
		pinTable.Columns.Add("Name", typeof(string));
		// Pin choices run from 0 to 255 inclusive, 256 entries, each shown as its number.
		for (int i = 0; i <= 255; i++)
		{
			DataRow pinRow = pinTable.NewRow();
			pinRow["ID"] = i;
			pinRow["Name"] = i.ToString();
			pinTable.Rows.Add(pinRow);
		}
		this.m_data.pin.DataSource = pinTable;
		this.m_data.pin.DisplayMember = "Name";
		this.m_data.pin.ValueMember = "ID";
		this.m_blank = resource.get(CResource.ICON.BLANK);
		this.m_tick = resource.get(CResource.ICON.TICK);
		this.m_warning = resource.get(CResource.ICON.WARNING);
		this.m_cross = resource.get(CResource.ICON.CROSS);
		this.m_paste = resource.get(CResource.ICON.PASTE);
		this.m_edit = resource.get(CResource.ICON.TABLE_EDIT);
		this.m_editor = new CUbEditor(resource, panel);
	}

	public void setConfig(CDevice dev)
	{
		// The AGC header shows the average only when DAC attenuation plus power threshold is
		// non-zero.
		CRange range = dev.Range;
		CDevChannel.Config currentChannelConfig = dev.CurrentChannelConfig;
		bool remap = dev.Config.Remap;
		// Sized for every channel and then cut down to the matches; for example, 8 channels with 3
		// matching leave a 3-entry array after the resize below.
		this.m_cfg = new DB_DEV_Config[currentChannelConfig.cfg.Length];
		this.m_gap = (int)dev.UbGapMin;
		int count = 0;
		for (int i = 0; i < currentChannelConfig.cfg.Length; i++)
		{
			if (currentChannelConfig.cfg[i].Available && (currentChannelConfig.cfg[i].Group & this.Mask) != 0)
			{
				currentChannelConfig.cfg[i].Checked = this.m_blank;
				this.m_cfg[count] = currentChannelConfig.cfg[i];
				count++;
			}
		}
		Array.Resize<DB_DEV_Config>(ref this.m_cfg, count);
		// Unbinding first keeps the old rows off the grid while columns change; the new array is
		// bound only after positions are adjusted.
		this.m_data.grid.DataSource = null;
		this.m_data.grid.SuspendLayout();
		this.m_data.channelizer.Visible = true;
		this.m_data.standard.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_STANDARD) != 0);
		this.m_data.en50494.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_STANDARD) != 0);
		this.m_data.en50607.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_STANDARD) != 0 && !remap);
		this.m_data.remap.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_STANDARD) != 0 && remap);
		this.m_data.frequency.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_FREQ) != 0);
		this.m_data.transponder.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_TRANSPONDER) != 0);
		this.m_data.position.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_POSITION) != 0);
		this.m_data.polarization.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_POLARIZATION) != 0);
		this.m_data.bandwidth.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_BW) != 0);
		this.m_data.power.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_POWER) != 0);
		// AGC needs both its flag and an AgcCorrection range, the same object that later supplies
		// the AGC tooltip.
		this.m_data.agc.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_AGC) != 0 && range.AgcCorrection != null);
		this.m_data.pin.Visible = (((int)currentChannelConfig.flag & CDevChannel.Config.FLAG_PIN) != 0);
		this.m_data.@checked.Visible = true;
		this.m_data.agc.HeaderText = "Channelizer\u00A0AGC\u00A0Offset";
		// Example: an attenuation of -10 and a threshold of -20 sum to -30, giving the header
		// suffix "(average -30 dBm)".
		decimal average = 0;
		if (dev.DacAttenuation != null)
		{
			decimal value = (decimal)dev.DacAttenuation.Data;
			average += value;
		}
		if (dev.PowerThreshold != null)
		{
			decimal value2 = (decimal)dev.PowerThreshold.Data;
			average += value2;
		}
		if (average != 0)
		{
			this.m_data.agc.HeaderText = this.m_data.agc.HeaderText + "\n(average\u00A0" + average + "\u00A0dBm)";
		}
		// Outside dynamic mode, positions are limited to A and B, and the position column shows
		// only for a switch device with wideband input.
		if (currentChannelConfig.mode != CDevChannel.MODE.DYNAMIC)
		{
			this.m_data.position.Visible = (this.m_data.position.Visible && ((int)dev.Config.Input & CDevConfig.MASK_WIDEBAND) != 0 && dev.Type == CDevice.TYPE.SWITCH);
			System.Array positions = Array.CreateInstance(typeof(POSITION), 2);
			positions.SetValue(POSITION.A, 0);
			positions.SetValue(POSITION.B, 1);
			this.m_data.position.DataSource = positions;
			// Quattro input is tested first, so it wins when both input bits are set and moves
			// every row to A.
			if (((int)dev.Config.Input & CDevConfig.MASK_QUATTRO) != 0)
			{
				for (int j = 0; j < this.m_cfg.Length; j++)
				{
					this.m_cfg[j].Position = POSITION.A;
				}
			}
			else if (((int)dev.Config.Input & CDevConfig.MASK_WIDEBAND) != 0)
			{
				// Wideband input folds C onto A and D onto B; rows already at A or B keep their
				// position.
				for (int k = 0; k < this.m_cfg.Length; k++)
				{
					if (this.m_cfg[k].Position == POSITION.C)
					{
						this.m_cfg[k].Position = POSITION.A;
					}
					else if (this.m_cfg[k].Position == POSITION.D)
					{
						this.m_cfg[k].Position = POSITION.B;
					}
				}
			}
		}
		this.m_data.grid.DataSource = this.m_cfg;
		// updateUserband must run before map, because map reads the _Index values it assigns; with
		// three EN50607 rows these are 0, 1 and 2, so map returns 7.
		this.updateUserband();
		if (this.m_data.remap.Visible)
		{
			// Remapping just switched on starts from the bands in their own order.
			if (currentChannelConfig.map == 0)
				currentChannelConfig.map = this.map();
			this.updateUserbandMapping(currentChannelConfig.map);
		}
		this.m_data.grid.ResumeLayout();
		this.m_editor.setConfig(currentChannelConfig.mode, this.m_cfg, this.m_gap);
		CContextMenu.Item[] items = new CContextMenu.Item[]
		{
			new CContextMenu.Item(this.m_paste, "Copy to clipboard", new EventHandler(this.onContextMenuCopy)),
			new CContextMenu.Item(this.m_edit, "Edit configuration", new EventHandler(this.onContextMenuEdit))
		};
		// With no handler, the edit item does nothing; this covers dynamic mode and a grid without
		// rows.
		if (currentChannelConfig.mode == CDevChannel.MODE.DYNAMIC || this.m_cfg.Length == 0)
		{
			items[1].Handler = null;
		}
		this.m_data.grid.ContextMenuStrip = new CContextMenu(items);
		string frequencyTip = Program.RangeText("Intermediate Frequency", range.OutFreqMin, range.OutFreqMax);
		string bandwidthTip = Program.RangeText("Bandwidth", range.BandwidthMin, range.BandwidthMax);
		string transponderTip = Program.RangeText("Frequency", range.TransponderMin, range.TransponderMax);
		string agcTip = null;
		if (range.AgcCorrection != null)
		{
			decimal negativeTilt = range.AgcCorrection.getNegativeTilt();
			decimal positiveTilt = range.AgcCorrection.getPositiveTilt();
			agcTip = "AGC Boost (from " + negativeTilt + "dBm to " + positiveTilt + "dBm)";
		}
		// Tooltips are set per cell after binding; agcTip stays null without an AgcCorrection,
		// which leaves the AGC cells without a tooltip.
		for (int l = 0; l < this.m_data.grid.RowCount; l++)
		{
			this.m_data.grid[this.m_data.frequency.Index, l].ToolTipText = frequencyTip;
			this.m_data.grid[this.m_data.bandwidth.Index, l].ToolTipText = bandwidthTip;
			this.m_data.grid[this.m_data.transponder.Index, l].ToolTipText = transponderTip;
			this.m_data.grid[this.m_data.agc.Index, l].ToolTipText = agcTip;
			decimal agc = this.m_cfg[l].AGC;
			this.m_cfg[l].AGC = agc;
		}
	}

	/// <summary>
	/// True when any shown row compares equal to cfg with ==, so a caller can tell whether a config
	/// belongs to this grid.
	/// </summary>
	public bool hold(DB_DEV_Config cfg)
	{
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			if (this.m_cfg[i] == cfg)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets the edited row's _Index and shifts other EN50607 rows so indices stay ascending.
	/// Example: indices 0,1,2,3 with row 1 set to 3 gives 0,3,4,5, because the forward pass raises
	/// rows 2 and 3 and the backward pass changes nothing.
	/// </summary>
	public void remap(DB_DEV_Config cfg, int index)
	{
		int row = -1;
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			if (this.m_cfg[i] == cfg)
			{
				this.m_cfg[i]._Index = index;
				row = i;
			}
		}
		// Forward pass from the edited row: every later EN50607 row must sit above the one before
		// it, so any that does not is raised to one past it.
		int last = index - 1;
		for (int j = row; j < this.m_cfg.Length; j++)
		{
			if (((byte)this.m_cfg[j]._Standard & (byte)STANDARD.EN50607) != 0)
			{
				if (last >= this.m_cfg[j]._Index)
				{
					this.m_cfg[j]._Index = (byte)(last + 1);
				}
				last = this.m_cfg[j]._Index;
			}
		}
		// Backward pass does the same toward the start, pulling earlier indices below their
		// successor. This pass and the forward pass together keep the sequence strictly ascending
		// around the edited row. If cfg is not held, row stays -1, and both loops then index the
		// array at -1.
		last = index + 1;
		for (int k = row; k >= 0; k--)
		{
			if (((byte)this.m_cfg[k]._Standard & (byte)STANDARD.EN50607) != 0)
			{
				if (last <= this.m_cfg[k]._Index)
				{
					this.m_cfg[k]._Index = (byte)(last - 1);
				}
				last = this.m_cfg[k]._Index;
			}
		}
	}

	/// <summary>
	/// Sets one bit per EN50607 row at its _Index; indices 0, 3 and 4 give 25. Rows sharing an
	/// index share a bit.
	/// </summary>
	public uint map()
	{
		uint mask = 0u;
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			if (((byte)this.m_cfg[i]._Standard & (byte)STANDARD.EN50607) != 0)
			{
				// C# uses only the low five bits of a uint shift count, so an index of 32 or more
				// lands on a lower bit.
				mask |= 1u << this.m_cfg[i]._Index;
			}
		}
		return mask;
	}

	/// <summary>
	/// Numbers the bands per standard in row order. Example: rows EN50494, EN50607, EN50607 get
	/// EN50494 names UBName(0), "", "" and EN50607 names "", UBName(0), UBName(1), with _Index 0,
	/// 0, 1. It also resets every check icon to blank.
	/// </summary>
	public void updateUserband()
	{
		int count50494 = 0;
		int count50607 = 0;
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			string en = (((byte)this.m_cfg[i]._Standard & (byte)STANDARD.EN50494) != 0) ? Program.UBName(count50494++) : "";
			this.m_cfg[i].EN50494 = en;
			// _Index is stored before count50607 is incremented, so it equals the position of this row's
			// name in the sequence. Rows without bit 1 get the next index but do not consume it.
			this.m_cfg[i]._Index = (byte)count50607;
			string en2 = (((byte)this.m_cfg[i]._Standard & (byte)STANDARD.EN50607) != 0) ? Program.UBName(count50607++) : "";
			this.m_cfg[i].EN50607 = en2;
			this.m_cfg[i].Checked = this.m_blank;
		}
		this.m_data.grid.InvalidateColumn(this.m_data.en50494.Index);
		this.m_data.grid.InvalidateColumn(this.m_data.en50607.Index);
	}

	/// <summary>
	/// Hands the set bits of mask, in the order Program.FirstBit yields them, to the EN50607 rows
	/// from top to bottom as their _Index. It clears each bit once used and rebuilds every remap
	/// cell's choice list.
	/// </summary>
	public void updateUserbandMapping(uint mask)
	{
		DataGridViewCell dataGridViewCell = null;
		DataGridViewComboBoxCell dataGridViewComboBoxCell = null;
		System.Data.DataTable dataTable = null;
		DataRow dataRow = null;
		DataRow dataRow2 = null;
		// count is the number of user bands set in mask. Each remappable row is offered 33 - count
		// consecutive choices starting at its ordinal. That leaves room for every later row to
		// still get a distinct, higher band. Example: with 4 bits set, row 0 gets bands 0..29 and
		// row 1 gets 1..30.
		int count = Program.CountBits(mask);
		int ordinal = 0;
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			dataGridViewCell = this.m_data.grid[this.m_data.remap.Index, i];
			// Only combo cells are rebuilt; any other cell is skipped without advancing ordinal.
			if (dataGridViewCell.GetType() == typeof(DataGridViewComboBoxCell))
			{
				dataGridViewComboBoxCell = (DataGridViewComboBoxCell)dataGridViewCell;
				dataTable = new System.Data.DataTable("dtRemap");
				dataTable.Columns.Add("ID", typeof(int));
				dataTable.Columns.Add("Name", typeof(string));
				if (((byte)this.m_cfg[i]._Standard & (byte)STANDARD.EN50607) != 0)
				{
					int bit = Program.FirstBit(mask);
					this.m_cfg[i]._Index = (byte)bit;
					mask &= ~(1u << bit);
					for (int j = 0; j <= 32 - count; j++)
					{
						dataRow = dataTable.NewRow();
						dataRow["ID"] = ordinal + j;
						dataRow["Name"] = Program.UBName(ordinal + j);
						dataTable.Rows.Add(dataRow);
					}
					ordinal++;
				}
				else
				{
					// Rows of other standards get one blank choice whose ID is the row's Index, so
					// the cell shows nothing.
					dataRow2 = dataTable.NewRow();
					dataRow2["ID"] = this.m_cfg[i].Index;
					dataRow2["Name"] = "";
					dataTable.Rows.Add(dataRow2);
				}
				dataGridViewComboBoxCell.DataSource = dataTable;
				dataGridViewComboBoxCell.DisplayMember = "Name";
				dataGridViewComboBoxCell.ValueMember = "ID";
			}
		}
		this.m_data.grid.InvalidateColumn(this.m_data.remap.Index);
	}

	/// <summary>
	/// Errors win over warnings: a row with both shows the cross and only the error text, and a row
	/// with neither shows the tick and no tooltip.
	/// </summary>
	public void updateUserbandChecking()
	{
		string tooltip = null;
		Image bitmap = null;
		for (int i = 0; i < this.m_cfg.Length; i++)
		{
			tooltip = null;
			bitmap = this.m_tick;
			if (this.m_cfg[i].Errors != null)
			{
				tooltip = this.m_cfg[i].Errors;
				bitmap = this.m_cross;
			}
			else if (this.m_cfg[i].Warnings != null)
			{
				tooltip = this.m_cfg[i].Warnings;
				bitmap = this.m_warning;
			}
			this.m_cfg[i].Checked = bitmap;
			this.m_data.grid[this.m_data.@checked.Index, i].ToolTipText = tooltip;
		}
		this.m_data.grid.InvalidateColumn(this.m_data.@checked.Index);
	}

	/// <summary>
	/// Returns the resource name for the three listed standards and null for any other value.
	/// </summary>
	private string standard(STANDARD standard)
	{
		string result;
		if (standard == STANDARD.EN50494)
		{
			result = this.m_en50494;
		}
		else if (standard == STANDARD.EN50607)
		{
			result = this.m_en50607;
		}
		else if (standard == STANDARD.EN50XXX)
		{
			result = this.m_en50XXX;
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Committing while the combo cell is still dirty pushes the choice to the bound row at once
	/// instead of waiting for the cell to lose focus.
	/// </summary>
	private void onCurrentCellDirtyStateChanged(object sender, EventArgs e)
	{
		DataGridViewCell currentCell = this.m_data.grid.CurrentCell;
		if (currentCell != null && this.m_data.grid.IsCurrentCellDirty && currentCell.GetType() == typeof(DataGridViewComboBoxCell))
		{
			this.m_data.grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}
	}

	private void onEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
	{
		// Mono opens the editing combo on the last choice made in its list: it starts on the cell's
		// value (the lists keep some values in their underlying type).
		ComboBox comboBox = e.Control as ComboBox;
		if (comboBox != null && comboBox.SelectedValue != null)
		{
			// The cell value is converted to the type of the combo's current value before
			// matching; for example, an int pin ID is matched against the int IDs of the pin list.
			comboBox.SelectedValue = Convert.ChangeType(this.m_data.grid.CurrentCell.Value, comboBox.SelectedValue.GetType());
		}
	}

	private void onDataError(object sender, DataGridViewDataErrorEventArgs e)
	{
		// Every data error is logged with the grid name, column and row, even when no combo editor
		// is open.
		Console.WriteLine("{0}: column({1}) row({2})", this.m_data.grid.Name, e.ColumnIndex, e.RowIndex);
		// Mono parses a combo cell's shown text into the value type and fails: the choice is taken
		// from the editing combo instead.
		ComboBox comboBox = this.m_data.grid.EditingControl as ComboBox;
		// Without a combo editor open, the error is only logged and the cell is left as it was.
		if (comboBox != null)
		{
			this.m_data.grid.CurrentCell.Value = comboBox.SelectedValue;
			this.m_data.grid.CancelEdit();
		}
	}

	/// <summary>
	/// Builds comma-separated text with a header line of the visible columns and one line per row,
	/// leaving out the check column. Nothing is copied before setConfig has assigned the rows.
	/// </summary>
	private void onContextMenuCopy(object sender, EventArgs e)
	{
		if (this.m_cfg == null)
		{
			return;
		}
		string text = null;
		bool flag = true;
		for (int i = 0; i < this.m_data.grid.ColumnCount; i++)
		{
			if (this.m_data.grid.Columns[i].Visible && i != this.m_data.@checked.Index)
			{
				if (!flag)
				{
					text += ",";
				}
				text += this.m_data.grid.Columns[i].HeaderText;
				// Frequency, transponder and bandwidth headers get a " [MHz]" unit suffix.
				if (i == this.m_data.frequency.Index || i == this.m_data.transponder.Index || i == this.m_data.bandwidth.Index)
				{
					text += " [MHz]";
				}
				flag = false;
			}
		}
		text += "\n";
		for (int j = 0; j < this.m_cfg.Length; j++)
		{
			flag = true;
			for (int k = 0; k < this.m_data.grid.ColumnCount; k++)
			{
				if (this.m_data.grid.Columns[k].Visible && k != this.m_data.@checked.Index)
				{
					if (!flag)
					{
						text += ",";
					}
					// The remap field shows the band name for EN50607 rows; for other rows no
					// branch matches, so the field stays empty.
					if (k == this.m_data.remap.Index && ((byte)this.m_cfg[j].Standard & (byte)STANDARD.EN50607) != 0)
					{
						text += Program.UBName(this.m_cfg[j].Index);
					}
					else if (k == this.m_data.channelizer.Index)
					{
						text += this.m_cfg[j].Channelizer;
					}
					else if (k == this.m_data.standard.Index)
					{
						text += this.standard(this.m_cfg[j].Standard);
					}
					else if (k == this.m_data.en50494.Index)
					{
						text += this.m_cfg[j].EN50494;
					}
					else if (k == this.m_data.en50607.Index)
					{
						text += this.m_cfg[j].EN50607;
					}
					else if (k == this.m_data.frequency.Index)
					{
						text += this.m_cfg[j].Frequency;
					}
					else if (k == this.m_data.transponder.Index)
					{
						text += this.m_cfg[j].Transponder;
					}
					else if (k == this.m_data.position.Index)
					{
						text += this.m_cfg[j].Position.ToString();
					}
					else if (k == this.m_data.polarization.Index)
					{
						text += this.m_cfg[j].Polarization.ToString();
					}
					else if (k == this.m_data.bandwidth.Index)
					{
						text += this.m_cfg[j].Bandwidth;
					}
					else if (k == this.m_data.power.Index)
					{
						text += this.m_cfg[j].Power;
					}
					else if (k == this.m_data.agc.Index)
					{
						text += this.m_cfg[j].AGC;
					}
					else if (k == this.m_data.pin.Index)
					{
						text += this.m_cfg[j].Pin;
					}
					flag = false;
				}
			}
			text += "\n";
		}
		// Passing true asks for the text to stay on the clipboard after the application exits.
		Clipboard.SetDataObject(text, true);
	}

	/// <summary>
	/// Opens the reference transponder editor in fixed mode on the shown rows, telling it whether
	/// the position column is visible; setConfig removes this handler in dynamic mode or when there
	/// are no rows.
	/// </summary>
	private void onContextMenuEdit(object sender, EventArgs e)
	{
		this.m_refTp.setConfig(CDevChannel.MODE.FIXED, this.m_cfg, this.m_gap, this.m_data.position.Visible);
		this.m_refTp.Visible = true;
	}

	/// <summary>
	/// Grid and columns supplied by the caller; the constructor and setConfig set their lists,
	/// headers and visibility but never create them.
	/// </summary>
	public class Data
	{
		public DataGridView grid;

		public DataGridViewTextBoxColumn channelizer;

		public DataGridViewComboBoxColumn standard;

		public DataGridViewTextBoxColumn en50494;

		public DataGridViewTextBoxColumn en50607;

		public DataGridViewComboBoxColumn remap;

		public DataGridViewTextBoxColumn frequency;

		public DataGridViewTextBoxColumn transponder;

		public DataGridViewComboBoxColumn position;

		public DataGridViewComboBoxColumn polarization;

		public DataGridViewTextBoxColumn bandwidth;

		public DataGridViewTextBoxColumn power;

		public DataGridViewTextBoxColumn agc;

		public DataGridViewComboBoxColumn pin;

		public DataGridViewImageColumn @checked;
	}
}
