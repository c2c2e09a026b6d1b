/*
 * Builds a four-menu MenuStrip (task, setup, debug, help), labels its items and tooltips from a
 * CResource, and turns item clicks into four typed events that each carry one enum value. The
 * constructor creates every item, nests them, wires one shared Click handler per menu and then
 * adds the four top menus to the strip, so it must run before any other member is used. Each click
 * handler finds the clicked item by reference comparison against the stored fields and calls the
 * matching raise_ method, which fires only when a subscriber exists. The host then calls
 * onDeviceChanged and onProgrammerDetection to update visibility, enabled and checked states on
 * those same item objects. The setup menu stays hidden from construction until onDeviceChanged
 * receives a non-null device.
 */
using System;
using System.Windows.Forms;
public class CMenu
{
	/// <summary>
	/// Values handed to TaskItemClicked subscribers. The numbers are explicit, so declaration order
	/// does not matter. Each value is raised by exactly one item in onTaskClick.
	/// </summary>
	public enum TASK
	{
		PROGRAMMER_DEFAULT = 10,
		DEVICE_DLNB = 9,
		DEVICE_UPDATE = 8,
		DEVICE_DEFAULT = 7,
		DEVICE_STATUS = 6,
		TEST_USERBAND = 5,
		TEST_COMMUNICATION = 4,
		EDIT_PROGRAMMER = 3,
		EDIT_DEVICE = 2,
		EDIT_FILE = 1,
		CREATE = 0
	}

	/// <summary>
	/// Values handed to SetupItemClicked subscribers. The numbers are explicit, so the out-of-order
	/// WIDEBAND, QUATTRO and DLNB members still keep their stated values. Each value is raised by
	/// exactly one setup item in onSetupClick.
	/// </summary>
	public enum SETUP
	{
		GAIN = 20,
		REMAP = 18,
		LEGACY = 17,
		WIDEBAND_CD = 16,
		WIDEBAND_AB = 15,
		QUATTRO_D = 13,
		QUATTRO_C = 12,
		QUATTRO_B = 11,
		QUATTRO_A = 10,
		QUATTRO_ABCD = 9,
		STATIC_LEGACY = 7,
		STATIC_SHARED = 6,
		STATIC_INDEPENDENT = 5,
		STATIC = 4,
		UNICABLE_LEGACY = 3,
		UNICABLE_SHARED = 2,
		UNICABLE_INDEPENDENT = 1,
		UNICABLE = 0,
		WIDEBAND = 14,
		QUATTRO = 8,
		DLNB = 19
	}

	/// <summary>
	/// Values handed to DebugItemClicked subscribers. The item names do not always match the value
	/// they raise: the generate-script item raises SCRIPT_SUMMARY and the run-script item raises
	/// SCRIPT_FILE.
	/// </summary>
	public enum DEBUG
	{
		UPDATE_FOLDER = 8,
		DUMP_CONFIG = 7,
		SELFTEST = 6,
		FRAME_GENERATOR = 5,
		SCRIPT_FILE = 4,
		SCRIPT_SUMMARY = 3,
		DSQ_FILE = 2,
		CONSOLE = 0,
		PROGRAMMER = 1
	}

	/// <summary>
	/// Values handed to HelpItemClicked subscribers: the help item raises F1 and the about item
	/// raises ABOUT.
	/// </summary>
	public enum HELP
	{
		F1 = 1,
		ABOUT = 0
	}

	/// <summary>
	/// Subscribers receive only the enum value, never the clicked item or EventArgs. The three
	/// delegates below follow the same shape.
	/// </summary>
	public delegate void TaskItemClickedEventHandler(TASK task);

	public delegate void SetupItemClickedEventHandler(SETUP setup);

	public delegate void DebugItemClickedEventHandler(DEBUG debug);

	public delegate void HelpItemClickedEventHandler(HELP help);

	/// <summary>
	/// Source of every label, tooltip and the help icon. onDeviceChanged also reads it again to
	/// relabel the legacy item.
	/// </summary>
	private CResource m_resource;

	/// <summary>
	/// Stored strip reference. The constructor adds the top-level menus through its menu parameter,
	/// which is the same object.
	/// </summary>
	private MenuStrip m_menu;

	/// <summary>
	/// Top-level task menu. Its visibility is never changed, and onProgrammerDetection enables or
	/// disables most of its children.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_task;

	private ToolStripMenuItem menu_toolStripMenuItem_task_create;

	private ToolStripMenuItem menu_toolStripMenuItem_task_edit;

	private ToolStripMenuItem menu_toolStripMenuItem_task_edit_file;

	private ToolStripMenuItem menu_toolStripMenuItem_task_edit_device;

	private ToolStripMenuItem menu_toolStripMenuItem_task_edit_eeprom;

	/// <summary>
	/// Parent of the three test items. It is wired to onTaskClick, but no branch there matches it,
	/// so clicking it raises nothing. Disabling it in onProgrammerDetection also cuts off menu
	/// access to its children.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_task_test;

	private ToolStripMenuItem menu_toolStripMenuItem_task_test_comm;

	private ToolStripMenuItem menu_toolStripMenuItem_task_test_ub;

	private ToolStripMenuItem menu_toolStripMenuItem_task_test_status;

	private ToolStripMenuItem menu_toolStripMenuItem_task_restore;

	private ToolStripMenuItem menu_toolStripMenuItem_task_update;

	private ToolStripMenuItem menu_toolStripMenuItem_task_dlnb;

	/// <summary>
	/// Last task item, placed after a separator. It raises TASK.PROGRAMMER_DEFAULT and is labelled
	/// with MENU_TASK_RESTORE_PROGRAMMER.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_task_reset_PRIRIRO;

	/// <summary>
	/// Setup menu. It starts hidden and is shown only while onDeviceChanged has a non-null device.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_setup;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_unicable;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_unicable_independent;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_unicable_shared;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_unicable_legacy;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_static;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_static_independent;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_static_legacy;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_mode_static_shared;

	/// <summary>
	/// Kept as a field, unlike the inline separators, because onDeviceChanged toggles its
	/// visibility together with the two input submenus below it.
	/// </summary>
	private ToolStripSeparator menu_toolStripSeparator_setup_input;

	/// <summary>
	/// Quattro input parent. Its drop-down holds the ABCD and A–D items only while the device
	/// config is chained. When the drop-down is empty, clicking the parent itself raises
	/// SETUP.QUATTRO.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro_ABCD;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro_A;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro_B;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro_C;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_quattro_D;

	/// <summary>
	/// Wideband input parent. Its drop-down holds AB and CD only while the device config is
	/// chained. When the drop-down is empty, clicking the parent itself raises SETUP.WIDEBAND.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_wideband;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_wideband_AB;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_input_wideband_CD;

	/// <summary>
	/// Item whose label and tooltip are switched between two resource strings by onDeviceChanged,
	/// depending on device.Os. It always raises SETUP.LEGACY.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_setup_legacy;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_remap;

	private ToolStripMenuItem menu_toolStripMenuItem_setup_dlnb;

	private ToolStripSeparator menu_toolStripSeparator_setup_gain;

	/// <summary>
	/// Gain item. Its visibility is never changed. onDeviceChanged only enables it when the device
	/// exposes a DAC attenuation or a power threshold.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_setup_gain;

	/// <summary>
	/// Debug menu. Its visibility is fixed at construction from Program.FULL_VERSION.
	/// </summary>
	private ToolStripMenuItem menu_toolStripMenuItem_debug;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_console;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_programmer;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_dsq;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_generate_script;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_run_script;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_frames;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_selftest;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_dump_cfg;

	private ToolStripMenuItem menu_toolStripMenuItem_debug_update_folder;

	private ToolStripMenuItem menu_toolStripMenuItem_help;

	private ToolStripMenuItem menu_toolStripMenuItem_help_help;

	private ToolStripMenuItem menu_toolStripMenuItem_help_about;

	/// <summary>
	/// One event per top-level menu. Each fires synchronously on the thread that raised the Click.
	/// </summary>
	public event TaskItemClickedEventHandler TaskItemClicked;

	public event SetupItemClickedEventHandler SetupItemClicked;

	public event DebugItemClickedEventHandler DebugItemClicked;

	public event HelpItemClickedEventHandler HelpItemClicked;

	/// <summary>
	/// Copies the event into a local before the null test, so that a subscriber removed between the
	/// test and the call cannot turn the call into a null invocation. With no subscribers, the
	/// click is silently dropped. The other three raise_ methods work the same way.
	/// </summary>
	protected void raise_TaskItemClicked(TASK task)
	{
		TaskItemClickedEventHandler handler = TaskItemClicked;
		if (handler != null)
		{
			handler(task);
		}
	}

	protected void raise_HelpItemClicked(HELP help)
	{
		HelpItemClickedEventHandler handler = HelpItemClicked;
		if (handler != null)
		{
			handler(help);
		}
	}

	protected void raise_SetupItemClicked(SETUP setup)
	{
		SetupItemClickedEventHandler handler = SetupItemClicked;
		if (handler != null)
		{
			handler(setup);
		}
	}

	protected void raise_DebugItemClicked(DEBUG debug)
	{
		DebugItemClickedEventHandler handler = DebugItemClicked;
		if (handler != null)
		{
			handler(debug);
		}
	}

	/// <summary>
	/// Construction runs in a fixed order: create all items, nest them into drop-downs, set texts,
	/// wire Click handlers, set tooltips and visibility, and finally attach the four top menus to
	/// the strip. Items must exist before nesting or wiring, because both steps use the field
	/// references.
	/// </summary>
	public CMenu(CResource resource, MenuStrip menu)
	{
		m_resource = resource;
		m_menu = menu;
		// Every menu item is created up front and kept in a field, because the click handlers
		// identify the sender by comparing it against these exact instances.
		menu_toolStripMenuItem_task = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_create = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_edit = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_edit_file = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_edit_device = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_edit_eeprom = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_test = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_test_comm = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_test_ub = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_test_status = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_restore = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_update = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_dlnb = new ToolStripMenuItem();
		menu_toolStripMenuItem_task_reset_PRIRIRO = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_unicable = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_unicable_independent = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_unicable_shared = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_unicable_legacy = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_static = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_static_independent = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_static_legacy = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_mode_static_shared = new ToolStripMenuItem();
		menu_toolStripSeparator_setup_input = new ToolStripSeparator();
		menu_toolStripMenuItem_setup_input_quattro = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_quattro_ABCD = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_quattro_A = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_quattro_B = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_quattro_C = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_quattro_D = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_wideband = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_wideband_AB = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_input_wideband_CD = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_legacy = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_remap = new ToolStripMenuItem();
		menu_toolStripMenuItem_setup_dlnb = new ToolStripMenuItem();
		menu_toolStripSeparator_setup_gain = new ToolStripSeparator();
		menu_toolStripMenuItem_setup_gain = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_console = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_programmer = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_dsq = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_generate_script = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_run_script = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_frames = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_selftest = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_dump_cfg = new ToolStripMenuItem();
		menu_toolStripMenuItem_debug_update_folder = new ToolStripMenuItem();
		menu_toolStripMenuItem_help = new ToolStripMenuItem();
		menu_toolStripMenuItem_help_help = new ToolStripMenuItem();
		menu_toolStripMenuItem_help_about = new ToolStripMenuItem();
		// Task drop-down order: create, edit, test, separator, restore, update, DLNB, separator,
		// the PRIRIRO reset. The separators are created inline and not kept, since nothing later
		// needs to reach them.
		ToolStripItem[] taskItems = new ToolStripItem[9]
		{
			menu_toolStripMenuItem_task_create,
			menu_toolStripMenuItem_task_edit,
			menu_toolStripMenuItem_task_test,
			new ToolStripSeparator(),
			menu_toolStripMenuItem_task_restore,
			menu_toolStripMenuItem_task_update,
			menu_toolStripMenuItem_task_dlnb,
			new ToolStripSeparator(),
			menu_toolStripMenuItem_task_reset_PRIRIRO
		};
		menu_toolStripMenuItem_task.DropDownItems.AddRange(taskItems);
		// The edit and test submenus hold three items each. Their parents exist only to open these
		// lists.
		ToolStripItem[] editItems = new ToolStripItem[3]
		{
			menu_toolStripMenuItem_task_edit_file,
			menu_toolStripMenuItem_task_edit_device,
			menu_toolStripMenuItem_task_edit_eeprom
		};
		menu_toolStripMenuItem_task_edit.DropDownItems.AddRange(editItems);
		ToolStripItem[] testItems = new ToolStripItem[3]
		{
			menu_toolStripMenuItem_task_test_comm,
			menu_toolStripMenuItem_task_test_ub,
			menu_toolStripMenuItem_task_test_status
		};
		menu_toolStripMenuItem_task_test.DropDownItems.AddRange(testItems);
		// Hidden until onDeviceChanged gets a device, so a setup choice can never be raised with
		// no device selected.
		menu_toolStripMenuItem_setup.Visible = false;
		// Initial quattro drop-down, with a fresh separator between ABCD and the single-input
		// items. onDeviceChanged clears this list and rebuilds it the same way only for chained
		// configs.
		ToolStripItem[] quattroItems = new ToolStripItem[6]
		{
			menu_toolStripMenuItem_setup_input_quattro_ABCD,
			new ToolStripSeparator(),
			menu_toolStripMenuItem_setup_input_quattro_A,
			menu_toolStripMenuItem_setup_input_quattro_B,
			menu_toolStripMenuItem_setup_input_quattro_C,
			menu_toolStripMenuItem_setup_input_quattro_D
		};
		menu_toolStripMenuItem_setup_input_quattro.DropDownItems.AddRange(quattroItems);
		ToolStripItem[] widebandItems = new ToolStripItem[2]
		{
			menu_toolStripMenuItem_setup_input_wideband_AB,
			menu_toolStripMenuItem_setup_input_wideband_CD
		};
		menu_toolStripMenuItem_setup_input_wideband.DropDownItems.AddRange(widebandItems);
		// Seventeen entries: the four unicable items, the four static items, the stored input
		// separator, the two input parents, an inline separator, then legacy, remap, DLNB, the
		// stored gain separator and gain. Parent and child mode items sit side by side at the same
		// level here, not nested.
		ToolStripItem[] setupItems = new ToolStripItem[17]
		{
			menu_toolStripMenuItem_setup_mode_unicable,
			menu_toolStripMenuItem_setup_mode_unicable_independent,
			menu_toolStripMenuItem_setup_mode_unicable_shared,
			menu_toolStripMenuItem_setup_mode_unicable_legacy,
			menu_toolStripMenuItem_setup_mode_static,
			menu_toolStripMenuItem_setup_mode_static_independent,
			menu_toolStripMenuItem_setup_mode_static_shared,
			menu_toolStripMenuItem_setup_mode_static_legacy,
			menu_toolStripSeparator_setup_input,
			menu_toolStripMenuItem_setup_input_quattro,
			menu_toolStripMenuItem_setup_input_wideband,
			new ToolStripSeparator(),
			menu_toolStripMenuItem_setup_legacy,
			menu_toolStripMenuItem_setup_remap,
			menu_toolStripMenuItem_setup_dlnb,
			menu_toolStripSeparator_setup_gain,
			menu_toolStripMenuItem_setup_gain
		};
		menu_toolStripMenuItem_setup.DropDownItems.AddRange(setupItems);
		// All nine debug entries sit at one level with no separators.
		ToolStripItem[] debugItems = new ToolStripItem[9]
		{
			menu_toolStripMenuItem_debug_console,
			menu_toolStripMenuItem_debug_programmer,
			menu_toolStripMenuItem_debug_dsq,
			menu_toolStripMenuItem_debug_generate_script,
			menu_toolStripMenuItem_debug_run_script,
			menu_toolStripMenuItem_debug_frames,
			menu_toolStripMenuItem_debug_selftest,
			menu_toolStripMenuItem_debug_dump_cfg,
			menu_toolStripMenuItem_debug_update_folder
		};
		menu_toolStripMenuItem_debug.DropDownItems.AddRange(debugItems);
		ToolStripItem[] helpItems = new ToolStripItem[2] { menu_toolStripMenuItem_help_help, menu_toolStripMenuItem_help_about };
		menu_toolStripMenuItem_help.DropDownItems.AddRange(helpItems);
		// Every label comes from the resource by key. The quattro parent's label set here is
		// replaced by a fixed literal on every non-null onDeviceChanged call.
		menu_toolStripMenuItem_task.Text = m_resource.get(CResource.STRING.MENU_TASK);
		menu_toolStripMenuItem_task_create.Text = m_resource.get(CResource.STRING.MENU_TASK_CREATE);
		menu_toolStripMenuItem_task_edit.Text = m_resource.get(CResource.STRING.MENU_TASK_EDIT);
		menu_toolStripMenuItem_task_edit_file.Text = m_resource.get(CResource.STRING.MENU_TASK_EDIT_FILE);
		menu_toolStripMenuItem_task_edit_device.Text = m_resource.get(CResource.STRING.MENU_TASK_EDIT_DEVICE);
		// The item held in the edit_eeprom field uses the programmer string and later raises
		// TASK.EDIT_PROGRAMMER.
		menu_toolStripMenuItem_task_edit_eeprom.Text = m_resource.get(CResource.STRING.MENU_TASK_EDIT_PROGRAMMER);
		menu_toolStripMenuItem_task_test.Text = m_resource.get(CResource.STRING.MENU_TASK_TEST);
		menu_toolStripMenuItem_task_test_comm.Text = m_resource.get(CResource.STRING.MENU_TASK_TEST_COMMUNICATION);
		menu_toolStripMenuItem_task_test_ub.Text = m_resource.get(CResource.STRING.MENU_TASK_TEST_UB);
		menu_toolStripMenuItem_task_test_status.Text = m_resource.get(CResource.STRING.MENU_TASK_TEST_STATUS);
		menu_toolStripMenuItem_task_restore.Text = m_resource.get(CResource.STRING.MENU_TASK_RESTORE);
		menu_toolStripMenuItem_task_update.Text = m_resource.get(CResource.STRING.MENU_TASK_UPDATE);
		menu_toolStripMenuItem_task_dlnb.Text = m_resource.get(CResource.STRING.MENU_TASK_DLNB);
		menu_toolStripMenuItem_task_reset_PRIRIRO.Text = m_resource.get(CResource.STRING.MENU_TASK_RESTORE_PROGRAMMER);
		menu_toolStripMenuItem_setup.Text = m_resource.get(CResource.STRING.MENU_SETUP);
		menu_toolStripMenuItem_setup_mode_unicable.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_UNICABLE);
		menu_toolStripMenuItem_setup_mode_unicable_independent.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_UNICABLE_INDEPENDENT);
		menu_toolStripMenuItem_setup_mode_unicable_shared.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_UNICABLE_SHARED);
		menu_toolStripMenuItem_setup_mode_unicable_legacy.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_UNICABLE_LEGACY);
		menu_toolStripMenuItem_setup_mode_static.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_STATIC);
		menu_toolStripMenuItem_setup_mode_static_independent.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_STATIC_INDEPENDENT);
		menu_toolStripMenuItem_setup_mode_static_shared.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_STATIC_SHARED);
		menu_toolStripMenuItem_setup_mode_static_legacy.Text = m_resource.get(CResource.STRING.MENU_SETUP_MODE_STATIC_LEGACY);
		menu_toolStripMenuItem_setup_input_quattro.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO);
		menu_toolStripMenuItem_setup_input_quattro_ABCD.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_ABCD);
		menu_toolStripMenuItem_setup_input_quattro_A.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_A);
		menu_toolStripMenuItem_setup_input_quattro_B.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_B);
		menu_toolStripMenuItem_setup_input_quattro_C.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_C);
		menu_toolStripMenuItem_setup_input_quattro_D.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_D);
		menu_toolStripMenuItem_setup_input_wideband.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_WIDEBAND);
		menu_toolStripMenuItem_setup_input_wideband_AB.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_WIDEBAND_AB);
		menu_toolStripMenuItem_setup_input_wideband_CD.Text = m_resource.get(CResource.STRING.MENU_SETUP_INPUT_WIDEBAND_CD);
		menu_toolStripMenuItem_setup_legacy.Text = m_resource.get(CResource.STRING.MENU_SETUP_LEGACY);
		menu_toolStripMenuItem_setup_remap.Text = m_resource.get(CResource.STRING.MENU_SETUP_REMAP);
		menu_toolStripMenuItem_setup_dlnb.Text = m_resource.get(CResource.STRING.MENU_SETUP_DLNB);
		menu_toolStripMenuItem_setup_gain.Text = m_resource.get(CResource.STRING.MENU_SETUP_GAIN);
		menu_toolStripMenuItem_debug.Text = m_resource.get(CResource.STRING.MENU_DEBUG);
		menu_toolStripMenuItem_debug_console.Text = m_resource.get(CResource.STRING.MENU_DEBUG_CONSOLE);
		menu_toolStripMenuItem_debug_programmer.Text = m_resource.get(CResource.STRING.MENU_DEBUG_PROGRAMMER);
		menu_toolStripMenuItem_debug_dsq.Text = m_resource.get(CResource.STRING.MENU_DEBUG_SEND_DSQ);
		menu_toolStripMenuItem_debug_generate_script.Text = m_resource.get(CResource.STRING.MENU_DEBUG_GENERATE_SCRIPT);
		menu_toolStripMenuItem_debug_run_script.Text = m_resource.get(CResource.STRING.MENU_DEBUG_RUN_SCRIPT);
		menu_toolStripMenuItem_debug_frames.Text = m_resource.get(CResource.STRING.MENU_DEBUG_GENERATE_FRAME);
		menu_toolStripMenuItem_debug_selftest.Text = m_resource.get(CResource.STRING.MENU_DEBUG_SELF_TEST);
		menu_toolStripMenuItem_debug_dump_cfg.Text = m_resource.get(CResource.STRING.MENU_DEBUG_DUMP_CFG);
		menu_toolStripMenuItem_debug_update_folder.Text = m_resource.get(CResource.STRING.MENU_DEBUG_UPDATE_FOLDER);
		menu_toolStripMenuItem_help.Text = m_resource.get(CResource.STRING.MENU_HELP);
		menu_toolStripMenuItem_help_help.Text = m_resource.get(CResource.STRING.MENU_HELP_F1);
		menu_toolStripMenuItem_help_about.Text = m_resource.get(CResource.STRING.MENU_HELP_ABOUT);
		// All task items share onTaskClick. The edit and test parents are subscribed too, but they
		// match no branch there.
		menu_toolStripMenuItem_task_create.Click += onTaskClick;
		menu_toolStripMenuItem_task_edit.Click += onTaskClick;
		menu_toolStripMenuItem_task_edit_file.Click += onTaskClick;
		menu_toolStripMenuItem_task_edit_device.Click += onTaskClick;
		menu_toolStripMenuItem_task_edit_eeprom.Click += onTaskClick;
		menu_toolStripMenuItem_task_test.Click += onTaskClick;
		menu_toolStripMenuItem_task_test_comm.Click += onTaskClick;
		menu_toolStripMenuItem_task_test_ub.Click += onTaskClick;
		menu_toolStripMenuItem_task_test_status.Click += onTaskClick;
		menu_toolStripMenuItem_task_restore.Click += onTaskClick;
		menu_toolStripMenuItem_task_update.Click += onTaskClick;
		menu_toolStripMenuItem_task_dlnb.Click += onTaskClick;
		menu_toolStripMenuItem_task_reset_PRIRIRO.Click += onTaskClick;
		// Every setup item except the separators shares onSetupClick, including the quattro and
		// wideband parents, whose clicks are filtered by drop-down size inside the handler.
		menu_toolStripMenuItem_setup_mode_unicable.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_unicable_independent.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_unicable_shared.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_unicable_legacy.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_static.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_static_independent.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_static_legacy.Click += onSetupClick;
		menu_toolStripMenuItem_setup_mode_static_shared.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro_ABCD.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro_A.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro_B.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro_C.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_quattro_D.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_wideband.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_wideband_AB.Click += onSetupClick;
		menu_toolStripMenuItem_setup_input_wideband_CD.Click += onSetupClick;
		menu_toolStripMenuItem_setup_legacy.Click += onSetupClick;
		menu_toolStripMenuItem_setup_remap.Click += onSetupClick;
		menu_toolStripMenuItem_setup_dlnb.Click += onSetupClick;
		menu_toolStripMenuItem_setup_gain.Click += onSetupClick;
		// Debug and help items get their own shared handlers, so each handler only compares
		// against its own menu's items.
		menu_toolStripMenuItem_debug_console.Click += onDebugClick;
		menu_toolStripMenuItem_debug_programmer.Click += onDebugClick;
		menu_toolStripMenuItem_debug_dsq.Click += onDebugClick;
		menu_toolStripMenuItem_debug_generate_script.Click += onDebugClick;
		menu_toolStripMenuItem_debug_run_script.Click += onDebugClick;
		menu_toolStripMenuItem_debug_frames.Click += onDebugClick;
		menu_toolStripMenuItem_debug_selftest.Click += onDebugClick;
		menu_toolStripMenuItem_debug_dump_cfg.Click += onDebugClick;
		menu_toolStripMenuItem_debug_update_folder.Click += onDebugClick;
		menu_toolStripMenuItem_help_help.Click += onHelpClick;
		menu_toolStripMenuItem_help_about.Click += onHelpClick;
		// Tooltips are set on the leaf items only. The task edit and test parents, the quattro and
		// wideband parents and the gain item get none here. The legacy tooltip set here is
		// overwritten by onDeviceChanged.
		Program.SetToolTip(menu_toolStripMenuItem_task_create, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_CREATE));
		Program.SetToolTip(menu_toolStripMenuItem_task_edit_file, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_EDIT_FILE));
		Program.SetToolTip(menu_toolStripMenuItem_task_edit_device, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_EDIT_DEVICE));
		Program.SetToolTip(menu_toolStripMenuItem_task_edit_eeprom, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_EDIT_PROGRAMMER));
		Program.SetToolTip(menu_toolStripMenuItem_task_test_comm, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_TEST_COMMUNICATION));
		Program.SetToolTip(menu_toolStripMenuItem_task_test_ub, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_TEST_UB));
		Program.SetToolTip(menu_toolStripMenuItem_task_test_status, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_TEST_STATUS));
		Program.SetToolTip(menu_toolStripMenuItem_task_restore, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_RESTORE));
		Program.SetToolTip(menu_toolStripMenuItem_task_update, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_UPDATE));
		Program.SetToolTip(menu_toolStripMenuItem_task_dlnb, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_DLNB));
		Program.SetToolTip(menu_toolStripMenuItem_task_reset_PRIRIRO, m_resource.get(CResource.STRING.TOOLTIP_MENU_TASK_RESTORE_PROGRAMMER));
		Program.SetToolTip(menu_toolStripMenuItem_debug_console, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_CONSOLE));
		Program.SetToolTip(menu_toolStripMenuItem_debug_programmer, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_PROGRAMMER));
		Program.SetToolTip(menu_toolStripMenuItem_debug_dsq, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_SEND_DSQ));
		Program.SetToolTip(menu_toolStripMenuItem_debug_generate_script, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_GENERATE_SCRIPT));
		Program.SetToolTip(menu_toolStripMenuItem_debug_run_script, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_RUN_SCRIPT));
		Program.SetToolTip(menu_toolStripMenuItem_debug_frames, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_GENERATE_FRAME));
		Program.SetToolTip(menu_toolStripMenuItem_debug_selftest, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_SELF_TEST));
		Program.SetToolTip(menu_toolStripMenuItem_debug_dump_cfg, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_DUMP_CFG));
		Program.SetToolTip(menu_toolStripMenuItem_debug_update_folder, m_resource.get(CResource.STRING.TOOLTIP_MENU_DEBUG_UPDATE_FOLDER));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_unicable, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_UNICABLE));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_unicable_independent, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_UNICABLE_INDEPENDENT));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_unicable_shared, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_UNICABLE_SHARED));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_unicable_legacy, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_UNICABLE_LEGACY));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_static, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_STATIC));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_static_independent, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_STATIC_INDEPENDENT));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_static_legacy, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_STATIC_LEGACY));
		Program.SetToolTip(menu_toolStripMenuItem_setup_mode_static_shared, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_MODE_STATIC_SHARED));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_quattro_ABCD, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_QUATTRO_ABCD));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_quattro_A, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_QUATTRO_A));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_quattro_B, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_QUATTRO_B));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_quattro_C, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_QUATTRO_C));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_quattro_D, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_QUATTRO_D));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_wideband_AB, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_WIDEBAND_AB));
		Program.SetToolTip(menu_toolStripMenuItem_setup_input_wideband_CD, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_INPUT_WIDEBAND_CD));
		Program.SetToolTip(menu_toolStripMenuItem_setup_legacy, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_LEGACY));
		Program.SetToolTip(menu_toolStripMenuItem_setup_remap, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_REMAP));
		Program.SetToolTip(menu_toolStripMenuItem_setup_dlnb, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_DLNB));
		Program.SetToolTip(menu_toolStripMenuItem_help_help, m_resource.get(CResource.STRING.TOOLTIP_MENU_HELP_F1));
		Program.SetToolTip(menu_toolStripMenuItem_help_about, m_resource.get(CResource.STRING.TOOLTIP_MENU_HELP_ABOUT));
		// The userband test is hidden when Program.STATIC_ONLY is set. The DLNB task is always
		// hidden here, although onProgrammerDetection still toggles its enabled state.
		menu_toolStripMenuItem_task_test_ub.Visible = !Program.STATIC_ONLY;
		menu_toolStripMenuItem_task_dlnb.Visible = false;
		// The whole Debug menu, and the run-script item separately, follow Program.FULL_VERSION.
		menu_toolStripMenuItem_debug.Visible = Program.FULL_VERSION;
		menu_toolStripMenuItem_debug_run_script.Visible = Program.FULL_VERSION;
		// Only the help item carries an icon.
		menu_toolStripMenuItem_help_help.Image = m_resource.get(CResource.ICON.HELP);
		// Layout is suspended while the four top menus are added, so the strip lays itself out
		// once. ResumeLayout(false) skips the immediate pass, and PerformLayout then runs a single
		// one.
		menu.SuspendLayout();
		// Top-level order on the strip: task, setup, debug, help. Setup and debug may still be
		// hidden by the visibility set above.
		ToolStripItem[] menus = new ToolStripItem[4] { menu_toolStripMenuItem_task, menu_toolStripMenuItem_setup, menu_toolStripMenuItem_debug, menu_toolStripMenuItem_help };
		menu.Items.AddRange(menus);
		menu.ResumeLayout(performLayout: false);
		menu.PerformLayout();
	}

	/// <summary>
	/// Refreshes the Setup menu for the given device; null hides the whole menu and changes nothing
	/// else. Visibility follows what the device supports, Checked follows its current Config, and
	/// both unicable and static mode items are hidden when Program.STATIC_ONLY is set.
	/// </summary>
	public void onDeviceChanged(CDevice device)
	{
		// The Visible flag follows null directly. The rest of the method is skipped on null, so
		// item states from the previous device stay in place while the menu is hidden.
		menu_toolStripMenuItem_setup.Visible = device != null;
		if (device != null)
		{
			// Mode and Output are read from this config throughout. Each mode item's Checked
			// combines both values. For example, Mode DYNAMIC with Output SHARED checks the
			// unicable parent and the unicable shared item, and leaves the independent and legacy
			// unicable items unchecked.
			CDevConfig config = device.Config;
			menu_toolStripMenuItem_setup_mode_unicable.Visible = !Program.STATIC_ONLY && device.SupportModeDyn;
			// The unicable parent is checked from Mode alone, so it stays checked whichever Output
			// is set. The static parent below is handled the same way with MODE.FIXED.
			menu_toolStripMenuItem_setup_mode_unicable.Checked = config.Mode == CDevChannel.MODE.DYNAMIC;
			menu_toolStripMenuItem_setup_mode_unicable_independent.Visible = !Program.STATIC_ONLY && device.SupportModeDynInde;
			menu_toolStripMenuItem_setup_mode_unicable_independent.Checked = config.Mode == CDevChannel.MODE.DYNAMIC && config.Output == CDevConfig.OUTPUT.INDEPENDENT;
			menu_toolStripMenuItem_setup_mode_unicable_shared.Visible = !Program.STATIC_ONLY && device.SupportModeDynShared;
			menu_toolStripMenuItem_setup_mode_unicable_shared.Checked = config.Mode == CDevChannel.MODE.DYNAMIC && config.Output == CDevConfig.OUTPUT.SHARED;
			menu_toolStripMenuItem_setup_mode_unicable_legacy.Visible = !Program.STATIC_ONLY && device.SupportModeDynLegacy;
			menu_toolStripMenuItem_setup_mode_unicable_legacy.Checked = config.Mode == CDevChannel.MODE.DYNAMIC && config.Output == CDevConfig.OUTPUT.LEGACY;
			// Each mode item is visible only if the device reports support for that exact mode and
			// Program.STATIC_ONLY is off. That covers the static items as well, so with
			// STATIC_ONLY set all eight mode items are hidden whatever the device supports.
			menu_toolStripMenuItem_setup_mode_static.Visible = !Program.STATIC_ONLY && device.SupportModeFix;
			menu_toolStripMenuItem_setup_mode_static.Checked = config.Mode == CDevChannel.MODE.FIXED;
			menu_toolStripMenuItem_setup_mode_static_independent.Visible = !Program.STATIC_ONLY && device.SupportModeFixInde;
			menu_toolStripMenuItem_setup_mode_static_independent.Checked = config.Mode == CDevChannel.MODE.FIXED && config.Output == CDevConfig.OUTPUT.INDEPENDENT;
			menu_toolStripMenuItem_setup_mode_static_shared.Visible = !Program.STATIC_ONLY && device.SupportModeFixShared;
			menu_toolStripMenuItem_setup_mode_static_shared.Checked = config.Mode == CDevChannel.MODE.FIXED && config.Output == CDevConfig.OUTPUT.SHARED;
			menu_toolStripMenuItem_setup_mode_static_legacy.Visible = !Program.STATIC_ONLY && device.SupportModeFixLegacy;
			menu_toolStripMenuItem_setup_mode_static_legacy.Checked = config.Mode == CDevChannel.MODE.FIXED && config.Output == CDevConfig.OUTPUT.LEGACY;
			// The same item is labelled Legacy for SellaDor and Broadcom systems and Dish
			// alignment for any other OS. In every case it still raises SETUP.LEGACY.
			if (device.Os == OS.SELLADOR || device.Os == OS.BROADCOM)
			{
				menu_toolStripMenuItem_setup_legacy.Text = m_resource.get(CResource.STRING.MENU_SETUP_LEGACY);
				Program.SetToolTip(menu_toolStripMenuItem_setup_legacy, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_LEGACY));
			}
			else
			{
				menu_toolStripMenuItem_setup_legacy.Text = m_resource.get(CResource.STRING.MENU_SETUP_DISH_ALIGNMENT);
				Program.SetToolTip(menu_toolStripMenuItem_setup_legacy, m_resource.get(CResource.STRING.TOOLTIP_MENU_SETUP_DISH_ALIGNMENT));
			}
			// The legacy item's visibility is never changed, so it stays visible for every device.
			// Only its Enabled and Checked follow the config.
			menu_toolStripMenuItem_setup_legacy.Enabled = config.EnableLegacy;
			menu_toolStripMenuItem_setup_legacy.Checked = config.Legacy;
			// Remap and DLNB use two separate flags: device support decides Visible, and the
			// config's Enable flag decides Enabled. So an item can be shown but greyed out.
			menu_toolStripMenuItem_setup_remap.Visible = device.SupportRemap;
			menu_toolStripMenuItem_setup_remap.Enabled = config.EnableRemap;
			menu_toolStripMenuItem_setup_remap.Checked = config.Remap;
			menu_toolStripMenuItem_setup_dlnb.Visible = device.SupportDlnb;
			menu_toolStripMenuItem_setup_dlnb.Enabled = config.EnableDlnb;
			menu_toolStripMenuItem_setup_dlnb.Checked = config.Dlnb;
			// Gain is enabled when at least one of the two device values is non-null. For example,
			// a null DacAttenuation with a set PowerThreshold still enables it.
			menu_toolStripMenuItem_setup_gain.Enabled = device.DacAttenuation != null || device.PowerThreshold != null;
			// The separator also honours Program.STATIC_ONLY, but the two input parents below do
			// not. With STATIC_ONLY set and chain support present, the quattro item is shown with
			// the separator hidden.
			menu_toolStripSeparator_setup_input.Visible = !Program.STATIC_ONLY && (device.SupportChain || device.SupportWideBand);
			menu_toolStripMenuItem_setup_input_quattro.Visible = device.SupportChain;
			// The parent is checked when Input shares any bit with MASK_QUATTRO, while each child
			// is checked only on an exact match. So with Input QUATTRO_B, both the parent and the
			// B item are checked.
			menu_toolStripMenuItem_setup_input_quattro.Checked = ((int)config.Input & CDevConfig.MASK_QUATTRO) != 0;
			menu_toolStripMenuItem_setup_input_quattro_ABCD.Checked = config.Input == CDevConfig.INPUT.QUATTRO_ABCD;
			menu_toolStripMenuItem_setup_input_quattro_A.Checked = config.Input == CDevConfig.INPUT.QUATTRO_A;
			menu_toolStripMenuItem_setup_input_quattro_B.Checked = config.Input == CDevConfig.INPUT.QUATTRO_B;
			menu_toolStripMenuItem_setup_input_quattro_C.Checked = config.Input == CDevConfig.INPUT.QUATTRO_C;
			menu_toolStripMenuItem_setup_input_quattro_D.Checked = config.Input == CDevConfig.INPUT.QUATTRO_D;
			// This label is a fixed literal rather than a resource string, and it depends only on
			// whether the device type is LNB.
			string text;
			if (device.Type != CDevice.TYPE.LNB)
			{
				text = "Satellite Position";
			}
			else
			{
				text = "Quattro LNB input (1 Satellite)";
			}
			menu_toolStripMenuItem_setup_input_quattro.Text = text;
			// Wideband mirrors quattro: the parent is checked by mask, and the AB and CD items by
			// exact equality with Input.
			menu_toolStripMenuItem_setup_input_wideband.Visible = device.SupportWideBand;
			menu_toolStripMenuItem_setup_input_wideband.Checked = ((int)config.Input & CDevConfig.MASK_WIDEBAND) != 0;
			menu_toolStripMenuItem_setup_input_wideband_AB.Checked = config.Input == CDevConfig.INPUT.WIDEBAND_AB;
			menu_toolStripMenuItem_setup_input_wideband_CD.Checked = config.Input == CDevConfig.INPUT.WIDEBAND_CD;
			// Both drop-downs are emptied on every non-null call. An empty drop-down is what makes
			// a parent click raise QUATTRO or WIDEBAND in onSetupClick. The Checked values set
			// above stay on the detached child items and show again when they are re-added.
			menu_toolStripMenuItem_setup_input_quattro.DropDownItems.Clear();
			menu_toolStripMenuItem_setup_input_wideband.DropDownItems.Clear();
			// For non-chained configs the method returns here, leaving both input parents without
			// submenus.
			if (!device.Config.Chained)
			{
				return;
			}
			// Rebuilt in the same layout as the constructor, with a new separator each time. The
			// cleared separator is not reused.
			ToolStripItem[] quattroItems = new ToolStripItem[6]
			{
				menu_toolStripMenuItem_setup_input_quattro_ABCD,
				new ToolStripSeparator(),
				menu_toolStripMenuItem_setup_input_quattro_A,
				menu_toolStripMenuItem_setup_input_quattro_B,
				menu_toolStripMenuItem_setup_input_quattro_C,
				menu_toolStripMenuItem_setup_input_quattro_D
			};
			menu_toolStripMenuItem_setup_input_quattro.DropDownItems.AddRange(quattroItems);
			ToolStripItem[] widebandItems = new ToolStripItem[2]
			{
				menu_toolStripMenuItem_setup_input_wideband_AB,
				menu_toolStripMenuItem_setup_input_wideband_CD
			};
			menu_toolStripMenuItem_setup_input_wideband.DropDownItems.AddRange(widebandItems);
		}
	}

	/// <summary>
	/// Enables or disables every task item that needs a detected programmer. Create and edit-file
	/// are left alone, so they stay usable without one. Only Enabled changes here; visibility set
	/// in the constructor is kept, so the DLNB item stays hidden even when enabled.
	/// </summary>
	public void onProgrammerDetection(bool detected)
	{
		menu_toolStripMenuItem_task_edit_device.Enabled = detected;
		menu_toolStripMenuItem_task_edit_eeprom.Enabled = detected;
		menu_toolStripMenuItem_task_test.Enabled = detected;
		menu_toolStripMenuItem_task_test_comm.Enabled = detected;
		menu_toolStripMenuItem_task_test_ub.Enabled = detected;
		menu_toolStripMenuItem_task_test_status.Enabled = detected;
		menu_toolStripMenuItem_task_restore.Enabled = detected;
		menu_toolStripMenuItem_task_update.Enabled = detected;
		menu_toolStripMenuItem_task_dlnb.Enabled = detected;
		menu_toolStripMenuItem_task_reset_PRIRIRO.Enabled = detected;
	}

	/// <summary>
	/// Identifies the sender by reference equality against the field instances and raises at most
	/// one value. The edit and test parents, which are also wired here, fall through every branch
	/// and raise nothing.
	/// </summary>
	private void onTaskClick(object sender, EventArgs e)
	{
		if (sender == menu_toolStripMenuItem_task_create)
		{
			raise_TaskItemClicked(TASK.CREATE);
		}
		else if (sender == menu_toolStripMenuItem_task_edit_file)
		{
			raise_TaskItemClicked(TASK.EDIT_FILE);
		}
		else if (sender == menu_toolStripMenuItem_task_edit_device)
		{
			raise_TaskItemClicked(TASK.EDIT_DEVICE);
		}
		else if (sender == menu_toolStripMenuItem_task_edit_eeprom)
		{
			raise_TaskItemClicked(TASK.EDIT_PROGRAMMER);
		}
		else if (sender == menu_toolStripMenuItem_task_test_comm)
		{
			raise_TaskItemClicked(TASK.TEST_COMMUNICATION);
		}
		else if (sender == menu_toolStripMenuItem_task_test_ub)
		{
			raise_TaskItemClicked(TASK.TEST_USERBAND);
		}
		else if (sender == menu_toolStripMenuItem_task_test_status)
		{
			// The status test item raises DEVICE_STATUS, and the restore item below raises
			// DEVICE_DEFAULT. The enum name, not the item name, is what subscribers see.
			raise_TaskItemClicked(TASK.DEVICE_STATUS);
		}
		else if (sender == menu_toolStripMenuItem_task_restore)
		{
			raise_TaskItemClicked(TASK.DEVICE_DEFAULT);
		}
		else if (sender == menu_toolStripMenuItem_task_update)
		{
			raise_TaskItemClicked(TASK.DEVICE_UPDATE);
		}
		else if (sender == menu_toolStripMenuItem_task_dlnb)
		{
			raise_TaskItemClicked(TASK.DEVICE_DLNB);
		}
		else if (sender == menu_toolStripMenuItem_task_reset_PRIRIRO)
		{
			raise_TaskItemClicked(TASK.PROGRAMMER_DEFAULT);
		}
	}

	/// <summary>
	/// Maps each setup item to its SETUP value. Twenty-one items are wired, and each maps to a
	/// distinct value.
	/// </summary>
	private void onSetupClick(object sender, EventArgs e)
	{
		if (sender == menu_toolStripMenuItem_setup_mode_unicable)
		{
			raise_SetupItemClicked(SETUP.UNICABLE);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_unicable_independent)
		{
			raise_SetupItemClicked(SETUP.UNICABLE_INDEPENDENT);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_unicable_shared)
		{
			raise_SetupItemClicked(SETUP.UNICABLE_SHARED);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_unicable_legacy)
		{
			raise_SetupItemClicked(SETUP.UNICABLE_LEGACY);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_static)
		{
			raise_SetupItemClicked(SETUP.STATIC);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_static_independent)
		{
			raise_SetupItemClicked(SETUP.STATIC_INDEPENDENT);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_static_legacy)
		{
			raise_SetupItemClicked(SETUP.STATIC_LEGACY);
		}
		else if (sender == menu_toolStripMenuItem_setup_mode_static_shared)
		{
			raise_SetupItemClicked(SETUP.STATIC_SHARED);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro)
		{
			// A parent with a non-empty drop-down only opens its submenu, and the selection comes
			// from a child item. When onDeviceChanged left the drop-down empty (config not
			// chained), the parent click itself is the selection.
			if (menu_toolStripMenuItem_setup_input_quattro.DropDown.Items.Count == 0)
			{
				raise_SetupItemClicked(SETUP.QUATTRO);
			}
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro_ABCD)
		{
			raise_SetupItemClicked(SETUP.QUATTRO_ABCD);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro_A)
		{
			raise_SetupItemClicked(SETUP.QUATTRO_A);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro_B)
		{
			raise_SetupItemClicked(SETUP.QUATTRO_B);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro_C)
		{
			raise_SetupItemClicked(SETUP.QUATTRO_C);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_quattro_D)
		{
			raise_SetupItemClicked(SETUP.QUATTRO_D);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_wideband)
		{
			// Same rule as the quattro parent: raise WIDEBAND only while the drop-down is empty,
			// which is the non-chained case.
			if (menu_toolStripMenuItem_setup_input_wideband.DropDown.Items.Count == 0)
			{
				raise_SetupItemClicked(SETUP.WIDEBAND);
			}
		}
		else if (sender == menu_toolStripMenuItem_setup_input_wideband_AB)
		{
			raise_SetupItemClicked(SETUP.WIDEBAND_AB);
		}
		else if (sender == menu_toolStripMenuItem_setup_input_wideband_CD)
		{
			raise_SetupItemClicked(SETUP.WIDEBAND_CD);
		}
		else if (sender == menu_toolStripMenuItem_setup_legacy)
		{
			// Raised under either label, since onDeviceChanged changes only the text and tooltip
			// of this item.
			raise_SetupItemClicked(SETUP.LEGACY);
		}
		else if (sender == menu_toolStripMenuItem_setup_remap)
		{
			raise_SetupItemClicked(SETUP.REMAP);
		}
		else if (sender == menu_toolStripMenuItem_setup_dlnb)
		{
			raise_SetupItemClicked(SETUP.DLNB);
		}
		else if (sender == menu_toolStripMenuItem_setup_gain)
		{
			raise_SetupItemClicked(SETUP.GAIN);
		}
	}

	/// <summary>
	/// Maps each of the nine debug items to one DEBUG value. Items are reachable only when the
	/// debug menu is visible, which depends on Program.FULL_VERSION.
	/// </summary>
	private void onDebugClick(object sender, EventArgs e)
	{
		if (sender == menu_toolStripMenuItem_debug_console)
		{
			raise_DebugItemClicked(DEBUG.CONSOLE);
		}
		else if (sender == menu_toolStripMenuItem_debug_programmer)
		{
			raise_DebugItemClicked(DEBUG.PROGRAMMER);
		}
		else if (sender == menu_toolStripMenuItem_debug_dsq)
		{
			raise_DebugItemClicked(DEBUG.DSQ_FILE);
		}
		else if (sender == menu_toolStripMenuItem_debug_generate_script)
		{
			// The generate-script item raises SCRIPT_SUMMARY, while the run-script item below
			// raises SCRIPT_FILE.
			raise_DebugItemClicked(DEBUG.SCRIPT_SUMMARY);
		}
		else if (sender == menu_toolStripMenuItem_debug_run_script)
		{
			raise_DebugItemClicked(DEBUG.SCRIPT_FILE);
		}
		else if (sender == menu_toolStripMenuItem_debug_frames)
		{
			raise_DebugItemClicked(DEBUG.FRAME_GENERATOR);
		}
		else if (sender == menu_toolStripMenuItem_debug_selftest)
		{
			raise_DebugItemClicked(DEBUG.SELFTEST);
		}
		else if (sender == menu_toolStripMenuItem_debug_dump_cfg)
		{
			raise_DebugItemClicked(DEBUG.DUMP_CONFIG);
		}
		else if (sender == menu_toolStripMenuItem_debug_update_folder)
		{
			raise_DebugItemClicked(DEBUG.UPDATE_FOLDER);
		}
	}

	/// <summary>
	/// The about item is tested first and raises ABOUT. The help item, which carries the HELP icon,
	/// raises F1.
	/// </summary>
	private void onHelpClick(object sender, EventArgs e)
	{
		if (sender == menu_toolStripMenuItem_help_about)
		{
			raise_HelpItemClicked(HELP.ABOUT);
		}
		else if (sender == menu_toolStripMenuItem_help_help)
		{
			raise_HelpItemClicked(HELP.F1);
		}
	}
}
