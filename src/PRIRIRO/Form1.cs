/*
 * Builds the main window of a device configuration tool and routes user actions to a background
 * worker. The constructor hands groups of designer controls to one helper object per tab, wires
 * each helper's Request event to onRequest, and that method posts every request to the worker's
 * IPC queue. Results come back either as worker events or as Done callbacks attached to requests,
 * and these may arrive off the UI thread, so most handlers marshal themselves with Invoke first.
 * The View property keeps exactly one tab visible and selects the matching help topic, while the
 * help menu and WndProc tie in F1 help and USB arrival or removal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace PRIRIRO
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Wires every tab helper to its controls and events, styles the shared grid columns, then
		/// shows the start view and starts programmer detection. The order matters: m_menu and all
		/// tab helpers must exist before View is first assigned, because that setter builds its
		/// table from each tab's onTabVisibleChanged and calls m_menu. The worker events are hooked
		/// before the first detection request is posted, so that request's result cannot be missed.
		/// </summary>
		private void Constructor()
		{
			m_resource = m_worker.Resource;
			base.Text = m_resource.get(CResource.STRING.PROGRAM_NAME) + " (V0.1.0-26)";
			Icon = m_resource.Icon;
			pictureBox3.Image = m_resource.get(CResource.IMAGE.START);
			m_menu = new CMenu(m_resource, menuStrip1);
			m_menu.TaskItemClicked += new CMenu.TaskItemClickedEventHandler(onTaskItemClicked);
			m_menu.SetupItemClicked += new CMenu.SetupItemClickedEventHandler(onSetupItemClicked);
			m_menu.DebugItemClicked += new CMenu.DebugItemClickedEventHandler(onDebugItemClicked);
			m_menu.HelpItemClicked += new CMenu.HelpItemClickedEventHandler(onHelpItemClicked);
			m_version = m_worker.Version;
			m_dialog = new CFileDialog();
			// Pop-ups are owned by this form from here on, so any warning raised later by a tab is
			// parented to the main window.
			CPopUp.Owner = this;
			CTabDevStatus.Data dataStatus = new CTabDevStatus.Data();
			dataStatus.panel = panel1;
			dataStatus.grid = dataGridView1;
			dataStatus.label[0, CTabDevStatus.Data.LABEL_MODEL] = label1;
			dataStatus.label[1, CTabDevStatus.Data.LABEL_MODEL] = label2;
			dataStatus.label[0, CTabDevStatus.Data.LABEL_FIRMWARE] = label3;
			dataStatus.label[1, CTabDevStatus.Data.LABEL_FIRMWARE] = label4;
			dataStatus.label[0, CTabDevStatus.Data.LABEL_CONFIG] = label5;
			dataStatus.label[1, CTabDevStatus.Data.LABEL_CONFIG] = label6;
			dataStatus.label[0, CTabDevStatus.Data.LABEL_TEMPERATURE] = label7;
			dataStatus.label[1, CTabDevStatus.Data.LABEL_TEMPERATURE] = label8;
			dataStatus.agcControl = checkBox16;
			dataStatus.ub = uBDataGridViewTextBoxColumn;
			dataStatus.available = availableDataGridViewImageColumn;
			dataStatus.used = usedDataGridViewImageColumn;
			dataStatus.locked = protectedDataGridViewImageColumn;
			dataStatus.frequency = frequencyDataGridViewTextBoxColumn;
			dataStatus.switches = switchesDataGridViewTextBoxColumn;
			// Each tab helper receives a Data bag filled with the designer controls it drives, and
			// none of them touches the form directly. Requests from the tabs all reach the worker
			// through the same onRequest path.
			m_tabDevStatus = new CTabDevStatus(m_resource, dataStatus);
			m_tabDevStatus.Request += new RequestEventHandler(onRequest);
			CTabFrameGen.Data dataFrame = new CTabFrameGen.Data();
			dataFrame.panel = panel2;
			dataFrame.filter = checkedListBox1;
			dataFrame.frames = listBox1;
			dataFrame.sendBytes = numericUpDown1;
			dataFrame.receiveBytes = numericUpDown2;
			dataFrame.sendBuffer = flowLayoutPanel1;
			dataFrame.receiveBuffer = richTextBox1;
			dataFrame.toggle = checkBox1;
			dataFrame.V13to18 = checkBox2;
			dataFrame.V18to13 = checkBox3;
			dataFrame.sleep = numericUpDown23;
			dataFrame.crc = button22;
			dataFrame.manual = checkBox4;
			dataFrame.send = button1;
			dataFrame.propertyGrid = propertyGrid1;
			m_tabFrameGen = new CTabFrameGen(dataFrame);
			m_tabFrameGen.Request += new RequestEventHandler(onRequest);
			CTabUbCmd.Data dataUbCmd = new CTabUbCmd.Data();
			dataUbCmd.panel = panel3;
			dataUbCmd.grid = dataGridView2;
			dataUbCmd.standard = checkedListBox3;
			dataUbCmd.oscillator = checkedListBox2;
			dataUbCmd.read = button2;
			dataUbCmd.load = button3;
			dataUbCmd.reset = button23;
			dataUbCmd.selected = selectedDataGridViewCheckBoxColumn;
			dataUbCmd.ub = uBDataGridViewTextBoxColumn1;
			dataUbCmd.available = availableDataGridViewImageColumn1;
			dataUbCmd.used = usedDataGridViewImageColumn1;
			dataUbCmd.locked = protectedDataGridViewImageColumn1;
			dataUbCmd.frequency = frequencyDataGridViewTextBoxColumn1;
			dataUbCmd.transponder = transponderDataGridViewTextBoxColumn;
			dataUbCmd.polarization = polarizationDataGridViewComboBoxColumn;
			dataUbCmd.position = positionDataGridViewComboBoxColumn;
			dataUbCmd.pin = pinDataGridViewComboBoxColumn;
			dataUbCmd.switchOn = switchOnDataGridViewButtonColumn;
			dataUbCmd.switchOff = switchOffDataGridViewButtonColumn;
			m_tabUbCmd = new CTabUbCmd(m_resource, dataUbCmd);
			m_tabUbCmd.Request += new RequestEventHandler(onRequest);
			CTabDevConfig.Data dataConfig = new CTabDevConfig.Data();
			dataConfig.panel = panel4;
			dataConfig.picture = pictureBox2;
			dataConfig.file = button5;
			dataConfig.programmer = button7;
			dataConfig.device = button8;
			dataConfig.input_panel = panel9;
			dataConfig.checkBox = checkBox5;
			dataConfig.item = label61;
			// Input slots are filled by index, not in order, so input[0] is pictureBox6/label15
			// and not the first pair listed.
			dataConfig.input[1] = new CTabDevConfig.Data.Input(pictureBox4, label13);
			dataConfig.input[2] = new CTabDevConfig.Data.Input(pictureBox5, label14);
			dataConfig.input[0] = new CTabDevConfig.Data.Input(pictureBox6, label15);
			dataConfig.output[0] = new CTabDevConfig.Data.Output(panel5, button9);
			dataConfig.output[0].@out.grid = dataGridView3;
			dataConfig.output[0].@out.channelizer = channelizerDataGridViewTextBoxColumn;
			dataConfig.output[0].@out.standard = standardDataGridViewComboBoxColumn;
			dataConfig.output[0].@out.en50494 = eN50494DataGridViewTextBoxColumn;
			dataConfig.output[0].@out.en50607 = eN50607DataGridViewTextBoxColumn;
			dataConfig.output[0].@out.remap = indexDataGridViewComboBoxColumn;
			dataConfig.output[0].@out.frequency = frequencyDataGridViewTextBoxColumn2;
			dataConfig.output[0].@out.transponder = transponderDataGridViewTextBoxColumn1;
			dataConfig.output[0].@out.position = positionDataGridViewComboBoxColumn1;
			dataConfig.output[0].@out.polarization = polarizationDataGridViewComboBoxColumn1;
			dataConfig.output[0].@out.bandwidth = bandwidthDataGridViewTextBoxColumn;
			dataConfig.output[0].@out.power = powerDataGridViewTextBoxColumn;
			dataConfig.output[0].@out.agc = aGCDataGridViewTextBoxColumn;
			dataConfig.output[0].@out.pin = pinDataGridViewComboBoxColumn1;
			dataConfig.output[0].@out.@checked = checkedDataGridViewImageColumn;
			dataConfig.output[1] = new CTabDevConfig.Data.Output(panel6, button10);
			dataConfig.output[1].@out.grid = dataGridView4;
			dataConfig.output[1].@out.channelizer = dataGridViewTextBoxColumn4;
			dataConfig.output[1].@out.standard = dataGridViewComboBoxColumn2;
			dataConfig.output[1].@out.en50494 = dataGridViewTextBoxColumn5;
			dataConfig.output[1].@out.en50607 = dataGridViewTextBoxColumn6;
			dataConfig.output[1].@out.remap = dataGridViewComboBoxColumn6;
			dataConfig.output[1].@out.frequency = dataGridViewTextBoxColumn7;
			dataConfig.output[1].@out.transponder = dataGridViewTextBoxColumn8;
			dataConfig.output[1].@out.position = dataGridViewComboBoxColumn3;
			dataConfig.output[1].@out.polarization = dataGridViewComboBoxColumn4;
			dataConfig.output[1].@out.bandwidth = dataGridViewTextBoxColumn9;
			dataConfig.output[1].@out.power = dataGridViewTextBoxColumn10;
			dataConfig.output[1].@out.agc = dataGridViewTextBoxColumn11;
			dataConfig.output[1].@out.pin = dataGridViewComboBoxColumn5;
			dataConfig.output[1].@out.@checked = dataGridViewImageColumn1;
			dataConfig.ref_tp.panel = panel18;
			dataConfig.ref_tp.sat_input = comboBox1;
			dataConfig.ref_tp.sat_entry = comboBox2;
			dataConfig.ref_tp.config = button24;
			dataConfig.ref_tp.tp = panel19;
			dataConfig.ref_tp.ub = panel21;
			dataConfig.ref_tp.channelizer = comboBox3;
			dataConfig.ref_tp.group_sat = groupBox15;
			dataConfig.ref_tp.sat_A = radioButton23;
			dataConfig.ref_tp.sat_B = radioButton24;
			dataConfig.ref_tp.vertical = radioButton21;
			dataConfig.ref_tp.horizontal = radioButton22;
			dataConfig.ref_tp.transponder = numericUpDown24;
			dataConfig.ref_tp.frequency = numericUpDown25;
			dataConfig.ref_tp.bandwidth = numericUpDown26;
			dataConfig.ref_tp.done = button25;
			dataConfig.ref_tp.editor.panel = panel22;
			dataConfig.ref_tp.editor.selector = toolStripComboBox1;
			dataConfig.ref_tp.editor.add = toolStripButton1;
			dataConfig.ref_tp.editor.del = toolStripButton2;
			dataConfig.ref_tp.editor.edit = toolStripButton3;
			dataConfig.ref_tp.editor.copy = toolStripButton4;
			dataConfig.ref_tp.editor.control = panel23;
			dataConfig.ref_tp.editor.name = textBox1;
			dataConfig.ref_tp.editor.apply = button26;
			dataConfig.ref_tp.editor.cancel = button27;
			dataConfig.ref_tp.editor.import = button29;
			dataConfig.ref_tp.editor.grid = dataGridView5;
			dataConfig.ref_tp.editor.frequency = frequencyDataGridViewTextBoxColumn3;
			dataConfig.ref_tp.editor.country = countryDataGridViewTextBoxColumn;
			dataConfig.ref_tp.editor.provider = providerDataGridViewTextBoxColumn;
			dataConfig.ref_tp.editor.polarization = polarizationDataGridViewTextBoxColumn;
			dataConfig.ref_tp.editor.rollOff = rollOffDataGridViewTextBoxColumn;
			dataConfig.ref_tp.editor.symbolRate = symbolRateDataGridViewTextBoxColumn;
			dataConfig.ref_tp.editor.db_import = button31;
			dataConfig.ref_tp.editor.db_export = button32;
			dataConfig.ref_tp.editor.back = button30;
			dataConfig.ref_tp.editor.save = button28;
			// Lets the configuration tab change the F1 help topic on its own, for example when it
			// switches to an inner editor, without going through View.
			dataConfig.help_topic = new HelpTopicEventHandler(topic => Help = topic);
			m_tabDevCfg = new CTabDevConfig(m_resource, dataConfig);
			m_tabDevCfg.Request += new RequestEventHandler(onRequest);
			m_tabDevCfg.GroupChange += new CTabDevConfig.GroupChangeEventHandler(onGroupChange);
			m_tabDevCfg.LoadFile += new CTabDevConfig.LoadFileEventHandler(onLoadFromFile);
			CTabDevSelect.Data dataSelect = new CTabDevSelect.Data();
			dataSelect.panel = panel7;
			dataSelect.list = listBox2;
			dataSelect.picture = pictureBox1;
			dataSelect.ok = button6;
			dataSelect.detect = button4;
			// The device selection tab gets the device list known to the version object, not a
			// list from the worker.
			m_tabDevSelect = new CTabDevSelect(dataSelect, m_version.Devices);
			m_tabDevSelect.Request += new RequestEventHandler(onRequest);
			m_tabDevSelect.DeviceSelected += new CTabDevSelect.DeviceSelectedEventHandler(onDeviceSelected);
			m_tabDevSelect.LoadFile += new CTabDevSelect.LoadFileEventHandler(onLoadFromFile);
			CTabBackground.Data dataBackground = new CTabBackground.Data();
			dataBackground.panel = panel8;
			dataBackground.picture = pictureBox3;
			m_tabBackground = new CTabBackground(dataBackground);
			m_tabBackground.LoadFile += new CTabBackground.LoadFileEventHandler(onLoadFromFile);
			CTabDevSelftest.Data dataSelftest = new CTabDevSelftest.Data();
			dataSelftest.panel = panel10;
			dataSelftest.plot = panel16;
			dataSelftest.modeBurnIn = radioButton5;
			dataSelftest.modeLTL = radioButton6;
			dataSelftest.modeSpectrum = radioButton7;
			dataSelftest.read = button11;
			dataSelftest.burnInRun.panel = panel12;
			dataSelftest.burnInRun.pattern_all = radioButton1;
			dataSelftest.burnInRun.pattern_seq = radioButton2;
			dataSelftest.burnInRun.duration = numericUpDown14;
			dataSelftest.burnInRun.errors = numericUpDown13;
			dataSelftest.burnInRun.delay = checkBox14;
			dataSelftest.burnInRun.halt = checkBox13;
			dataSelftest.burnInRun.start = button17;
			dataSelftest.burnInRun.stop = button16;
			dataSelftest.burnInStatus.panel = panel13;
			dataSelftest.burnInStatus.update = button12;
			dataSelftest.burnInStatus.set = checkBox12;
			dataSelftest.burnInStatus.completed = checkBox11;
			dataSelftest.burnInStatus.failed = checkBox10;
			dataSelftest.burnInStatus.reboot = label20;
			dataSelftest.burnInStatus.samples = label19;
			dataSelftest.ltlStatus.panel = panel15;
			dataSelftest.ltlStatus.update = button13;
			dataSelftest.ltlStatus.hours = label39;
			dataSelftest.ltlStatus.reboot = label40;
			dataSelftest.ltlStatus.Tmin = label45;
			dataSelftest.ltlStatus.Tmax = label44;
			dataSelftest.spectrumRun.panel = panel14;
			dataSelftest.spectrumRun.freq_start = numericUpDown18;
			dataSelftest.spectrumRun.freq_stop = numericUpDown17;
			dataSelftest.spectrumRun.samples = numericUpDown16;
			dataSelftest.spectrumRun.wideband = checkBox15;
			dataSelftest.spectrumRun.band = groupBox6;
			dataSelftest.spectrumRun.sat_A = radioButton10;
			dataSelftest.spectrumRun.sat_B = radioButton11;
			dataSelftest.spectrumRun.sat_C = radioButton12;
			dataSelftest.spectrumRun.sat_D = radioButton13;
			dataSelftest.spectrumRun.vertical = radioButton3;
			dataSelftest.spectrumRun.horizontal = radioButton4;
			dataSelftest.spectrumRun.low = radioButton8;
			dataSelftest.spectrumRun.high = radioButton9;
			dataSelftest.spectrumRun.start = button18;
			dataSelftest.display.panel = panel11;
			dataSelftest.display.Xscale.axis = checkBox7;
			dataSelftest.display.Xscale.autoscale = checkBox8;
			dataSelftest.display.Xscale.origin = numericUpDown3;
			dataSelftest.display.Xscale.graduation = numericUpDown4;
			dataSelftest.display.Xscale.step = numericUpDown5;
			dataSelftest.display.Xscale.min = numericUpDown6;
			dataSelftest.display.Xscale.max = numericUpDown7;
			dataSelftest.display.Yscale.axis = checkBox6;
			dataSelftest.display.Yscale.autoscale = checkBox9;
			dataSelftest.display.Yscale.origin = numericUpDown12;
			dataSelftest.display.Yscale.graduation = numericUpDown11;
			dataSelftest.display.Yscale.step = numericUpDown10;
			dataSelftest.display.Yscale.min = numericUpDown9;
			dataSelftest.display.Yscale.max = numericUpDown8;
			m_tabDevSelftest = new CTabDevSelftest(m_resource, dataSelftest);
			m_tabDevSelftest.Request += new RequestEventHandler(onRequest);
			CTabProgrammer.Data dataProgrammer = new CTabProgrammer.Data();
			dataProgrammer.panel = panel17;
			// The five timing boxes are handed over as an ordered array, so the tab helper reads
			// them by position; reordering this array changes which value each box edits.
			dataProgrammer.timing.value = new NumericUpDown[]{numericUpDown19, numericUpDown15, numericUpDown22, numericUpDown21, numericUpDown20};
			dataProgrammer.timing.programmer = button14;
			dataProgrammer.timing.dflt = button15;
			dataProgrammer.timing.apply = button19;
			dataProgrammer.status.DC_in = label57;
			dataProgrammer.status.lnb_in = label58;
			dataProgrammer.status.lnb_loop = label59;
			dataProgrammer.status.V0 = radioButton14;
			dataProgrammer.status.V13 = radioButton15;
			dataProgrammer.status.V18 = radioButton16;
			dataProgrammer.status.tone_on = radioButton17;
			dataProgrammer.status.tone_off = radioButton18;
			dataProgrammer.status.loop_on = radioButton19;
			dataProgrammer.status.loop_off = radioButton20;
			dataProgrammer.status.refresh = button20;
			dataProgrammer.status.apply = button21;
			m_tabProgrammer = new CTabProgrammer(dataProgrammer);
			m_tabProgrammer.Request += new RequestEventHandler(onRequest);
			// These are read-only key columns from several grids. Setting both BackColor and
			// SelectionBackColor to ButtonFace makes them look like fixed labels that do not
			// highlight when a row is selected.
			DataGridViewColumn[] columns = new DataGridViewColumn[]{dataStatus.ub, dataStatus.frequency, dataStatus.switches, dataUbCmd.ub, dataConfig.output[0].@out.channelizer, dataConfig.output[0].@out.en50494, dataConfig.output[0].@out.en50607, dataConfig.output[1].@out.channelizer, dataConfig.output[1].@out.en50494, dataConfig.output[1].@out.en50607};
			DataGridViewCellStyle noneStyle = new DataGridViewCellStyle();
			noneStyle.BackColor = SystemColors.ButtonFace;
			noneStyle.SelectionBackColor = SystemColors.ButtonFace;
			noneStyle.SelectionForeColor = SystemColors.ControlText;
			for (int i = 0; i < columns.Length; i++)
			{
				columns[i].DefaultCellStyle = noneStyle;
			}
			// All combo box columns in the user band and output grids show as real drop-downs at
			// all times rather than only when the cell is being edited.
			DataGridViewComboBoxColumn[] comboBoxColumns = new DataGridViewComboBoxColumn[]{dataUbCmd.polarization, dataUbCmd.position, dataUbCmd.pin, dataConfig.output[0].@out.standard, dataConfig.output[0].@out.remap, dataConfig.output[0].@out.position, dataConfig.output[0].@out.polarization, dataConfig.output[0].@out.pin, dataConfig.output[1].@out.standard, dataConfig.output[1].@out.remap, dataConfig.output[1].@out.position, dataConfig.output[1].@out.polarization, dataConfig.output[1].@out.pin};
			for (int i = 0; i < comboBoxColumns.Length; i++)
			{
				comboBoxColumns[i].DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			}
			// Status and flag image columns share one centered, button-face style so their icons
			// sit in the middle of the cell and do not change colour on selection.
			DataGridViewImageColumn[] imageColumns = new DataGridViewImageColumn[]{dataStatus.available, dataStatus.used, dataStatus.locked, dataUbCmd.available, dataUbCmd.used, dataUbCmd.locked, dataConfig.output[0].@out.@checked, dataConfig.output[1].@out.@checked};
			DataGridViewCellStyle buttonStyle = new DataGridViewCellStyle();
			buttonStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			buttonStyle.BackColor = SystemColors.ButtonFace;
			buttonStyle.SelectionBackColor = SystemColors.ButtonFace;
			for (int i = 0; i < imageColumns.Length; i++)
			{
				imageColumns[i].DefaultCellStyle = buttonStyle;
			}
			// First assignment of View, which also builds the view table; see the setter.
			View = VIEW.START;
			helpProvider1.SetShowHelp(this, true);
			m_worker.Detection += new CWorker.DetectionEventHandler(onProgrammerDetection);
			m_worker.Progress += new CWorker.ProgressEventHandler(onProgress);
			// Starts an initial programmer detection through the same posting path used by the
			// tabs; the answer arrives through onProgrammerDetection.
			onRequest(this, new CRequest(CRequest.TYPE.PROGRAMMER_DETECTION));
		}

		/// <summary>
		/// Detaches the two worker events hooked in Constructor. Removal with new delegate
		/// instances works because delegates compare equal when target and method match.
		/// </summary>
		private void Destructor()
		{
			m_worker.Progress -= new CWorker.ProgressEventHandler(onProgress);
			m_worker.Detection -= new CWorker.DetectionEventHandler(onProgrammerDetection);
		}

		/// <summary>
		/// Switches the visible tab. The table of eight ViewPanel entries is built lazily on the
		/// first set, each holding the view, its help topic and the tab's visibility callback (null
		/// for START, which has no helper).
		/// </summary>
		VIEW View
		{
			get
			{
				return m_view;
			}
			set
			{
				if(m_views == null)
				{
					m_views = new ViewPanel[8];
					m_views[(int)VIEW.START] = new ViewPanel(VIEW.START, TOPIC.tasks, null);
					m_views[(int)VIEW.DEV_SELECT] = new ViewPanel(VIEW.DEV_SELECT, TOPIC.device_selection, m_tabDevSelect.onTabVisibleChanged);
					m_views[(int)VIEW.DEV_CONFIG] = new ViewPanel(VIEW.DEV_CONFIG, TOPIC.config_edition, m_tabDevCfg.onTabVisibleChanged);
					m_views[(int)VIEW.DEV_STATUS] = new ViewPanel(VIEW.DEV_STATUS, TOPIC.device_status, m_tabDevStatus.onTabVisibleChanged);
					m_views[(int)VIEW.DEV_SELFTEST] = new ViewPanel(VIEW.DEV_SELFTEST, TOPIC.table_of_content, m_tabDevSelftest.onTabVisibleChanged);
					m_views[(int)VIEW.UB_COMMAND] = new ViewPanel(VIEW.UB_COMMAND, TOPIC.ub_testing, m_tabUbCmd.onTabVisibleChanged);
					m_views[(int)VIEW.FRAME_GEN] = new ViewPanel(VIEW.FRAME_GEN, TOPIC.table_of_content, m_tabFrameGen.onTabVisibleChanged);
					m_views[(int)VIEW.PROGRAMMER] = new ViewPanel(VIEW.PROGRAMMER, TOPIC.table_of_content, m_tabProgrammer.onTabVisibleChanged);
				}
				// Every view change first clears the menu's device state. Callers that keep a
				// device, such as onDeviceSelected, must set View before calling
				// m_menu.onDeviceChanged(device), or this call would wipe it.
				m_menu.onDeviceChanged(null);
				m_view = value;
				// Every entry is told whether it is now visible, not only the one being opened, so
				// the previous tab gets false. For example, DEV_CONFIG sets Help to
				// config_edition, calls the config tab with true and all the others with false;
				// START is skipped because its callback is null.
				for(int i = 0; i < m_views.Length; i++)
				{
					bool visible = (m_views[i].View == value);
					if(visible)
					{
						Help = m_views[i].Topic;
					}
					if(m_views[i].VisibleChanged != null)
					{
						m_views[i].VisibleChanged(visible);
					}
				}
			}
		}

		/// <summary>
		/// Sets the page the help provider opens on F1. table_of_content opens the index; any other
		/// topic becomes a keyword file name, so TOPIC.device_status becomes "device_status.htm".
		/// </summary>
		TOPIC Help
		{set
			{
				if(value == TOPIC.table_of_content)
				{
					helpProvider1.SetHelpNavigator(this, HelpNavigator.TableOfContents);
				}
				else
				{
					helpProvider1.SetHelpKeyword(this, value.ToString() + ".htm");
					helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
				}
			}
		}

		/// <summary>
		/// Single exit point for all requests from this form and its tabs; it only queues the
		/// request, and results return later through events or the request's Done callback.
		/// </summary>
		private void onRequest(object sender, CRequest request)
		{
			m_worker.IPC.post(request);
		}

		/// <summary>
		/// Done callback of the DEVICE_PROBE request posted by onUpdateDevice. Without a probe
		/// result or with an unknown OS there is no memory layout to check against, so the update
		/// is refused and the window goes back to the start view.
		/// </summary>
		private void onRequestPerformed(CRequest req)
		{
			if(InvokeRequired)
			{
				Invoke(new Action<CRequest>(onRequestPerformed), req);
				return;
			}

			if( req.Probe == null ||
				req.Probe.Os == OS.UNKNOWN)
			{
				CPopUp.warn("This device cannot be updated");
				View = VIEW.START;
				return;
			}

			onSendDsqFile(req.Probe.Os, true);
		}

		/// <summary>
		/// Sends a user-chosen DSQ file as one composite request of three steps: enter programming
		/// mode, the file's own request, leave programming mode. Returning early on a cancelled
		/// dialog, an unloadable file or a rejected layout posts nothing.
		/// </summary>
		private void onSendDsqFile(OS os, [MarshalAs(UnmanagedType.U1)]bool checkLayout)
		{
			string filename = null;
			CRequest[] updates = new CRequest[]{
				new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG),
				null,
				new CRequest(CRequest.TYPE.PROGRAMMER_LEAVE_PROG)
			};
			CMemory layout = null;
			filename = m_dialog.open("Select DSQ File", CFileDialog.EXT.DSQ);
			if(filename == null)
			{
				return;
			}
			// Remembers the chosen file so the dialog can start from it next time.
			m_dialog.Previous.name = filename;
			updates[1] = CProbeFilter.load(filename);
			if(updates[1] == null)
			{
				return;
			}
			// With checkLayout the file is first tested against the memory layout for the probed
			// OS; onRequestPerformed always passes true.
			if(checkLayout)
			{
				layout = CMemory.getLayout(os);
				if(!layout.accept(updates[1]))
				{
					CPopUp.warn("This update is not compatible with your device");
					return;
				}
			}
			// The callback is put on the last step, the one that leaves programming mode, rather
			// than on the composite request.
			updates[2].Done = new Action<CRequest>(onDsqFileSent);
			onRequest(this, new CRequest(updates));
		}

		/// <summary>
		/// Runs after the leave-programming step finishes and offers a device reset; choosing yes
		/// posts a single reset frame as a new request.
		/// </summary>
		private void onDsqFileSent(CRequest req)
		{
			if(InvokeRequired)
			{
				Invoke(new Action<CRequest>(onDsqFileSent), req);
				return;
			}
			if(CPopUp.yesNo("Restarting the device might be needed\n(to be sure the modifications are taken into acount).\nWould you like to perform a reset now ?"))
			{
				onRequest(this, new CRequest(new CFrameReset()));
			}

		}

		/// <summary>
		/// Hands a closed log console back to the worker so it is removed from the worker's list.
		/// </summary>
		private void onLogConsoleClosed(CConsole console)
		{
			m_worker.console_del(console);
		}

		/// <summary>
		/// A firmware update starts with a probe, because onSendDsqFile needs the device's OS to
		/// pick the layout used for the compatibility check.
		/// </summary>
		private void onUpdateDevice()
		{
			CRequest req = new CRequest(CRequest.TYPE.DEVICE_PROBE);
			req.Done = new Action<CRequest>(onRequestPerformed);
			onRequest(this, req);
		}

		/// <summary>
		/// Worker event raised for every detection result, including those started by WndProc. Once
		/// on the UI thread, the result goes to the menu and to the three tabs that depend on the
		/// programmer being present.
		/// </summary>
		private void onProgrammerDetection([MarshalAs(UnmanagedType.U1)]bool detected)
		{
			if(InvokeRequired)
			{
				Invoke(new ProgrammerDetectionEventHandler(onProgrammerDetection), new object[]{detected});
				return;
			}
			m_menu.onProgrammerDetection(detected);
			m_tabDevSelect.onProgrammerDetection(detected);
			m_tabDevCfg.onProgrammerDetection(detected);
			m_tabProgrammer.onProgrammerDetection(detected);
		}
		
		/// <summary>
		/// A null progress means the current job has ended: the wait cursor and bar are hidden and
		/// the status reads "Ready". Otherwise the bar shows Percent, which must lie within the
		/// progress bar's Minimum..Maximum range or WinForms throws; a null Text keeps the previous
		/// status text.
		/// </summary>
		private void onProgress(CProgress progress)
		{
			if(InvokeRequired)
			{
				Invoke(new CWorker.ProgressEventHandler(onProgress), new object[]{progress});
				return;
			}
			if(progress != null)
			{
				UseWaitCursor = true;
				toolStripProgressBar1.Visible = true;
				toolStripProgressBar1.Value = progress.Percent;
				if(progress.Text != null)
				{
					toolStripStatusLabel1.Text = progress.Text;
				}
			}
			else
			{
				UseWaitCursor = false;
				toolStripProgressBar1.Visible = false;
				toolStripStatusLabel1.Text = "Ready";
			}
		}

		/// <summary>
		/// Makes a device the current one and opens it in the configuration tab. View is set before
		/// m_menu.onDeviceChanged(device) because the View setter clears the menu's device.
		/// </summary>
		private void onDeviceSelected(CDevice device)
		{
			if(InvokeRequired)
			{
				Invoke(new CTabDevSelect.DeviceSelectedEventHandler(onDeviceSelected), new object[]{device});
				return;
			}
			m_device = device;
			View = VIEW.DEV_CONFIG;
			m_menu.onDeviceChanged(device);
			m_tabDevCfg.setConfig(device);
		}

		/// <summary>
		/// Opens the modal Output dialog for the current device with the group mask from the
		/// configuration tab. Nothing happens without a current device; after the dialog closes,
		/// onDeviceSelected runs again so the view, menu and config tab are rebuilt from that
		/// device.
		/// </summary>
		private void onGroupChange(int mask)
		{
			CDevice device = m_device;
			if(device == null)
			{
				return;
			}
			Output output = new Output(m_resource, device, mask);
			output.ShowDialog();
			onDeviceSelected(device);
		}
		
		/// <summary>
		/// Sends a dLNB file: the loaded request is converted by CRequestParser.Dlnb and posted
		/// only if that returns a request. Unlike the DSQ path there is no probe and no layout
		/// check, and no programming-mode steps are added here.
		/// </summary>
		private void onDlnbUpdate()
		{
			CRequest request = null;
			string filename = m_dialog.open("Select dLNB File", CFileDialog.EXT.LNB);
			if(filename == null)
			{
				return;
			}
			m_dialog.Previous.name = filename;
			request = CProbeFilter.load(filename);
			if(request == null)
			{
				return;
			}
			request = CRequestParser.Dlnb(request);
			if(request != null)
			{
				onRequest(this, request);
			}
		}

		/// <summary>
		/// Loads a configuration file locally, without the worker, and reuses onDeviceLoaded for
		/// the result. A null name, as passed by a cancelled EDIT_FILE dialog, is not remembered
		/// but still goes through m_version.load.
		/// </summary>
		private void onLoadFromFile(string filename)
		{
			CRequest request = null;
			if(filename != null)
			{
				m_dialog.Previous.name = filename;
			}
			request = new CRequest(CRequest.TYPE.DEVICE_LOAD);
			request.Probe = m_version.load(filename);
			onDeviceLoaded(request);
		}
		
		/// <summary>
		/// Shared end point for device loads from a file, from the device and from the programmer.
		/// No devices sends the window back to the start view, exactly one device is opened
		/// directly, and with two or more the method returns without changing the view.
		/// </summary>
		private void onDeviceLoaded(CRequest req)
		{
			CDevice[] devices = null;
			if(InvokeRequired)
			{
				Invoke(new Action<CRequest>(onDeviceLoaded), req);
				return;
			}
			devices = (req.Probe != null) ? req.Probe.Devices : null;
			if(devices == null || devices.Length == 0)
			{
				View = VIEW.START;
				return;
			}
			if(devices.Length == 1)
			{
				onDeviceSelected(devices[0]);
				return;
			}
		}
		
		/// <summary>
		/// Checks the link with a bare probe; only the probe's Answer flag is used.
		/// </summary>
		private void onTestCommunication()
		{
			CRequest req = new CRequest(CRequest.TYPE.DEVICE_PROBE);
			req.Done = new Action<CRequest>(onTestCommunicationPerformed);
			onRequest(this, req);
		}
		
		/// <summary>
		/// Shows whether the device answered. With no probe result no message appears at all.
		/// </summary>
		private void onTestCommunicationPerformed(CRequest req)
		{
			if(req.Probe != null)
			{
				string answer = req.Probe.Answer ? "Communication with device established" : "No device answering";
				CPopUp.info(answer);
			}
		}
		
		/// <summary>
		/// Done callback of the probe posted for DEVICE_DEFAULT. The probe result selects the
		/// factory configuration, which is turned into a write request with ToDsq(null) and sent
		/// together with a reset as one composite request.
		/// </summary>
		private void onRequestDeviceDefaultPerformed(CRequest req)
		{
			CRequest[] reset = null;
			CDevice config = m_version.loadFactory(req.Probe);
			if(config == null)
			{
				CPopUp.warn("Resetting the device to its factory defaults failed");
				return;
			}
			// Step 0 writes the factory configuration and step 1 resets the device. The Done
			// callback sits on the reset step so the follow-up question comes after the reset.
			reset = new CRequest[2];
			reset[0] = config.ToDsq(null);
			if(reset[0] != null)
			{
				reset[1] = new CRequest(new CFrameReset());
				reset[1].Done = new Action<CRequest>(onSetDeviceDefaultPerformed);
				onRequest(this, new CRequest(reset));
				return;
			}
			// Reached when ToDsq gives no request; the user gets the same message as when no
			// factory configuration is found.
			CPopUp.warn("Resetting the device to its factory defaults failed");
		}
		
		/// <summary>
		/// After a factory reset, offers to read the configuration back; the load request ends in
		/// onDeviceLoaded like a normal device edit.
		/// </summary>
		private void onSetDeviceDefaultPerformed(CRequest req)
		{
			CRequest request = null;
			if(CPopUp.yesNo("The device is back to its Factory Defaults\nWould you like to read its configuration ?"))
			{
				request = new CRequest(CRequest.TYPE.DEVICE_LOAD);
				request.Done = new Action<CRequest>(onDeviceLoaded);
				onRequest(this, request);
			}
		}
		
		/// <summary>
		/// Dispatches menu tasks. Tasks that only change the view act at once, and tasks that need
		/// the device post a request whose Done callback continues the flow. Tasks not listed here
		/// are ignored.
		/// </summary>
		private void onTaskItemClicked(CMenu.TASK task)
		{
			CRequest request = null;
			switch(task)
			{
			case CMenu.TASK.CREATE:
				View = VIEW.DEV_SELECT;
				break;
			case CMenu.TASK.EDIT_FILE:
				// A cancelled dialog gives null, which onLoadFromFile still processes.
				onLoadFromFile(m_dialog.open("Select Configuration File", "Configuration Files (*.txt, *bin, *dsq)|*.txt;*.bin;*.dsq"));
				break;
			case CMenu.TASK.EDIT_DEVICE:
				request = new CRequest(CRequest.TYPE.DEVICE_LOAD);
				request.Done = new Action<CRequest>(onDeviceLoaded);
				onRequest(this, request);
				break;
			// Loads from the programmer instead of the device, but the result is handled the same
			// way as EDIT_DEVICE.
			case CMenu.TASK.EDIT_PROGRAMMER:
				request = new CRequest(CRequest.TYPE.PROGRAMMER_LOAD);
				request.Done = new Action<CRequest>(onDeviceLoaded);
				onRequest(this, request);
				break;
			case CMenu.TASK.TEST_COMMUNICATION:
				onTestCommunication();
				break;
			case CMenu.TASK.TEST_USERBAND:
				View = VIEW.UB_COMMAND;
				break;
			case CMenu.TASK.DEVICE_STATUS:
				View = VIEW.DEV_STATUS;
				break;
			case CMenu.TASK.DEVICE_DEFAULT:
				request = new CRequest(CRequest.TYPE.DEVICE_PROBE);
				request.Done = new Action<CRequest>(onRequestDeviceDefaultPerformed);
				onRequest(this, request);
				break;
			case CMenu.TASK.DEVICE_UPDATE:
				onUpdateDevice();
				break;
			case CMenu.TASK.DEVICE_DLNB:
				onDlnbUpdate();
				break;
			// Resets the programmer timing tab locally; no request is posted from here.
			case CMenu.TASK.PROGRAMMER_DEFAULT:
				m_tabProgrammer.setDefault();
				break;
			}
		}

		private void onHelpItemClicked(CMenu.HELP help)
		{
			if(help == CMenu.HELP.F1)
			{
				// F1 is simulated so the help provider opens the topic set for the current view.
				// Mono's SendKeys cannot simulate it: there ProcessCmdKey shows the page itself.
				Message f1 = new Message();
				if(!ProcessCmdKey(ref f1, Keys.F1))
					SendKeys.Send("{F1}");
			}
			else if(help == CMenu.HELP.ABOUT)
			{
				About about = new About(m_resource, m_worker.Dll, m_worker.Firmware);
				about.ShowDialog();
			}
		}
		
		/// <summary>
		/// Default processing runs first. On a device-change message the UI thread is blocked for
		/// half a second before a new detection request is queued, so plugging or unplugging
		/// hardware refreshes the programmer state through onProgrammerDetection.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);
			if(m.Msg == 0x219) // WM_DEVICECHANGE
			{
				Thread.Sleep(500);
				m_worker.IPC.post(new CRequest(CRequest.TYPE.PROGRAMMER_DETECTION));
			}
		}
	}
}
