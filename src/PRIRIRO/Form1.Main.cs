using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PRIRIRO
{
	public partial class Form1 : Form
	{
		public Form1(CWorker worker)
		{
			m_worker = worker;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Constructor();
		}

		private CWorker m_worker;
		private CResource m_resource;
		private CMenu m_menu;
		private CVersion m_version;
		private CFileDialog m_dialog;
		private CTabDevStatus m_tabDevStatus;
		private CTabFrameGen m_tabFrameGen;
		private CTabUbCmd m_tabUbCmd;
		private CTabDevConfig m_tabDevCfg;
		private CTabDevSelect m_tabDevSelect;
		private CTabBackground m_tabBackground;
		private CTabDevSelftest m_tabDevSelftest;
		private CTabProgrammer m_tabProgrammer;
		private VIEW m_view;
		private ViewPanel[] m_views;
		private CDevice m_device;

		/// <summary>
		/// Used as indexes of m_views: keep the values 0 to 7.
		/// </summary>
		enum VIEW
		{
			START = 0,
			DEV_SELECT = 1,
			DEV_CONFIG = 2,
			DEV_STATUS = 3,
			DEV_SELFTEST = 4,
			UB_COMMAND = 5,
			FRAME_GEN = 6,
			PROGRAMMER = 7
		}

		/// <summary>
		/// A view, its help topic and the tab handler told when it shows or hides (null for START).
		/// </summary>
		class ViewPanel
		{
			public VIEW View;
			public TOPIC Topic;
			public Action<bool> VisibleChanged;

			public ViewPanel(VIEW view, TOPIC topic, Action<bool> visibleChanged)
			{
				View = view;
				Topic = topic;
				VisibleChanged = visibleChanged;
			}
		}

		private void onSetupItemClicked(CMenu.SETUP setup)
		{
			CDevice device = m_device;
			if(device == null)
			{
				return;
			}
			// A mode parent keeps the current output; each child names its own.
			CDevConfig.OUTPUT output = device.Config.Output;
			switch(setup)
			{
			case CMenu.SETUP.UNICABLE:
				device.setOutput(CDevChannel.MODE.DYNAMIC, output);
				break;
			case CMenu.SETUP.UNICABLE_INDEPENDENT:
				device.setOutput(CDevChannel.MODE.DYNAMIC, CDevConfig.OUTPUT.INDEPENDENT);
				break;
			case CMenu.SETUP.UNICABLE_SHARED:
				device.setOutput(CDevChannel.MODE.DYNAMIC, CDevConfig.OUTPUT.SHARED);
				break;
			case CMenu.SETUP.UNICABLE_LEGACY:
				device.setOutput(CDevChannel.MODE.DYNAMIC, CDevConfig.OUTPUT.LEGACY);
				break;
			case CMenu.SETUP.STATIC:
				device.setOutput(CDevChannel.MODE.FIXED, output);
				break;
			case CMenu.SETUP.STATIC_INDEPENDENT:
				device.setOutput(CDevChannel.MODE.FIXED, CDevConfig.OUTPUT.INDEPENDENT);
				break;
			case CMenu.SETUP.STATIC_SHARED:
				device.setOutput(CDevChannel.MODE.FIXED, CDevConfig.OUTPUT.SHARED);
				break;
			case CMenu.SETUP.STATIC_LEGACY:
				device.setOutput(CDevChannel.MODE.FIXED, CDevConfig.OUTPUT.LEGACY);
				break;
			// The Quattro and Wideband parents report a choice only when their drop-down is empty
			// (unchained configuration): they select the whole input.
			case CMenu.SETUP.QUATTRO:
			case CMenu.SETUP.QUATTRO_ABCD:
				device.setInput(CDevConfig.INPUT.QUATTRO_ABCD);
				break;
			case CMenu.SETUP.QUATTRO_A:
				device.setInput(CDevConfig.INPUT.QUATTRO_A);
				break;
			case CMenu.SETUP.QUATTRO_B:
				device.setInput(CDevConfig.INPUT.QUATTRO_B);
				break;
			case CMenu.SETUP.QUATTRO_C:
				device.setInput(CDevConfig.INPUT.QUATTRO_C);
				break;
			case CMenu.SETUP.QUATTRO_D:
				device.setInput(CDevConfig.INPUT.QUATTRO_D);
				break;
			case CMenu.SETUP.WIDEBAND:
			case CMenu.SETUP.WIDEBAND_AB:
				device.setInput(CDevConfig.INPUT.WIDEBAND_AB);
				break;
			case CMenu.SETUP.WIDEBAND_CD:
				device.setInput(CDevConfig.INPUT.WIDEBAND_CD);
				break;
			case CMenu.SETUP.LEGACY:
				device.setLegacy();
				break;
			case CMenu.SETUP.REMAP:
				device.setRemap();
				break;
			case CMenu.SETUP.DLNB:
				device.setDlnb();
				break;
			case CMenu.SETUP.GAIN:
				Agc agc = new Agc(device);
				agc.ShowDialog();
				break;
			}
			// Reselecting rebuilds the menu checks and the configuration tab from the changed device.
			onDeviceSelected(device);
		}

		private void onDebugItemClicked(CMenu.DEBUG debug)
		{
			CRequest request = null;
			CFileDialog.File file = null;
			string filename = null;
			switch(debug)
			{
			case CMenu.DEBUG.CONSOLE:
				// Attaching the new console disconnects the one attached before, which closes it.
				LogConsole console = new LogConsole(m_resource);
				console.ConsoleClosed += new Action<CConsole>(onLogConsoleClosed);
				m_worker.console_add(console);
				console.Show();
				break;
			case CMenu.DEBUG.PROGRAMMER:
				View = VIEW.PROGRAMMER;
				break;
			case CMenu.DEBUG.DSQ_FILE:
				onSendDsqFile(OS.UNKNOWN, false);
				break;
			case CMenu.DEBUG.SCRIPT_SUMMARY:
				file = m_dialog.save("Save Script Summary", new CFileDialog.EXT[]{CFileDialog.EXT.TXT});
				if(file != null)
				{
					m_dialog.Previous = file;
					CScriptSummary.ToFile(file.name);
				}
				break;
			case CMenu.DEBUG.SCRIPT_FILE:
				filename = m_dialog.open("Select Script File", CFileDialog.EXT.TXT);
				if(filename != null)
				{
					m_dialog.Previous.name = filename;
					request = new CRequest(CRequest.TYPE.SCRIPT);
					request.Filename = filename;
					onRequest(this, request);
				}
				break;
			case CMenu.DEBUG.FRAME_GENERATOR:
				View = VIEW.FRAME_GEN;
				break;
			case CMenu.DEBUG.SELFTEST:
				View = VIEW.DEV_SELFTEST;
				break;
			case CMenu.DEBUG.DUMP_CONFIG:
				file = m_dialog.save("Save Configuration Dump", new CFileDialog.EXT[]{CFileDialog.EXT.BIN});
				if(file != null)
				{
					m_dialog.Previous = file;
					request = new CRequest(CRequest.TYPE.DEVICE_DUMP);
					request.Filename = file.name;
					onRequest(this, request);
				}
				break;
			case CMenu.DEBUG.UPDATE_FOLDER:
				filename = m_dialog.save("Select the folder holding the configuration files (.txt)");
				if(filename != null)
				{
					m_version.generateUpdate(filename);
				}
				break;
			}
		}

		/// <summary>
		/// Mono's Help.ShowHelp with a navigator does nothing and its F1 reaches only the focused
		/// control: there F1 gives the page helpProvider1 holds for this window (the contents page,
		/// or the topic's page beside it) to Mono's help viewer (MONO_HELP_VIEWER).
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if(keyData != Keys.F1 || Type.GetType("Mono.Runtime") == null)
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}
			string page = helpProvider1.HelpNamespace;
			if(helpProvider1.GetHelpNavigator(this) == HelpNavigator.Topic)
			{
				page = Path.Combine(Path.GetDirectoryName(page), helpProvider1.GetHelpKeyword(this));
			}
			System.Windows.Forms.Help.ShowHelp(this, page);
			return true;
		}

		/// <summary>
		/// Log window of the traffic. The worker writes from its own thread, so text is posted to the
		/// window's thread; once closed, the window takes no more text.
		/// </summary>
		class LogConsole : Form, CConsole
		{
			public event Action<CConsole> ConsoleClosed;
			private TextBox m_text;
			private bool m_closed;

			public LogConsole(CResource resource)
			{
				m_text = new TextBox();
				m_text.Multiline = true;
				m_text.ReadOnly = true;
				m_text.BackColor = SystemColors.Window;
				m_text.WordWrap = false;
				m_text.ScrollBars = ScrollBars.Both;
				m_text.Dock = DockStyle.Fill;
				m_text.Font = new Font(FontFamily.GenericMonospace, 9f);
				Controls.Add(m_text);
				ClientSize = new Size(640, 400);
				Icon = resource.Icon;
				ShowInTaskbar = false;
				Text = "Log Console";
				// The handle exists from here on, so writes made before Show are kept.
				CreateHandle();
			}

			public void write(string str)
			{
				post(delegate { m_text.AppendText(str); });
			}

			public void writeline(string str)
			{
				write(str + Environment.NewLine);
			}

			public void clear()
			{
				post(delegate { m_text.Clear(); });
			}

			public void disconnect()
			{
				post(delegate { Close(); });
			}

			private void post(MethodInvoker action)
			{
				if(m_closed)
				{
					return;
				}
				if(InvokeRequired)
				{
					BeginInvoke(action);
				}
				else
				{
					action();
				}
			}

			protected override void OnFormClosed(FormClosedEventArgs e)
			{
				m_closed = true;
				base.OnFormClosed(e);
				if(ConsoleClosed != null)
				{
					ConsoleClosed(this);
				}
			}
		}
	}
}
