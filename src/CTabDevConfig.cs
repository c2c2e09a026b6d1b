using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Device configuration page: the selected device, one output grid and graph per port, the static
/// editor, and the buttons that save the configuration to a file, the device or the programmer.
/// </summary>
public class CTabDevConfig
{
	// Events
	public delegate void GroupChangeEventHandler(int mask);
	public delegate void LoadFileEventHandler(String filename);
	
	public event RequestEventHandler Request;
	public event GroupChangeEventHandler GroupChange;
	public event LoadFileEventHandler LoadFile;
	
	protected void raise_Request(Object sender, CRequest req)
	{
		// The handler is copied first, so an unsubscribe between the null check and the call
		// cannot leave a null delegate to invoke.
		RequestEventHandler handler = Request;
		if (handler != null) {
			handler(sender, req);
		}
	}
	
	protected void raise_GroupChange(int mask)
	{
		GroupChangeEventHandler handler = GroupChange;
		if (handler != null) {
			handler(mask);
		}
	}
	
	protected void raise_LoadFile(String filename)
	{
		LoadFileEventHandler handler = LoadFile;
		if (handler != null) {
			handler(filename);
		}
	}
	
	// External references
	public class Data {
		public class Input {
			public PictureBox picture;
			public Label label;
			public Input(PictureBox picture, Label label)
			{
				this.picture = picture;
				this.label = label;
			}
		}
		public class Output {
			public Panel panel;
			public Button button;
			public CTabDevOut.Data @out;
			public Output(Panel panel, Button button)
			{
				this.panel = panel;
				this.button = button;
				this.@out = new CTabDevOut.Data();
			}
		}
		public Panel panel;
		public PictureBox picture;
		public Button file;
		public Button programmer;
		public Button device;
		public Panel input_panel;
		public CheckBox checkBox;
		public Label item;
		public Input[] input;
		public Output[] output;
		public CTabRefTp.Data ref_tp;
		public HelpTopicEventHandler help_topic;
		public Data()
		{
			// There are three input slots and two output slots; setConfig and refresh never use
			// more than these.
			input = new Input[3];
			output = new Output[2];
			ref_tp = new CTabRefTp.Data();
		}
	}
	private Data m_data;
	
	private CTabDevOut[] m_out;
	private CTabRefTp m_refTp;
	private CDevice m_device;
	private bool m_detected;
	private Image m_tick;
	private Image m_blank;
	
	public CTabDevConfig(CResource resource, Data data)
	{
		m_data = data;
		m_tick = resource.get(CResource.ICON.TICK);
		m_blank = resource.get(CResource.ICON.BLANK);
		m_refTp = new CTabRefTp(resource, m_data.ref_tp);
		m_refTp.Help += this.onHelp;
		// One output view per slot; all of them share the single static editor.
		m_out = new CTabDevOut[m_data.output.Length];
		for (int i = 0; i < m_out.Length; i++) {
			m_out[i] = new CTabDevOut(resource, m_data.output[i].panel, m_data.output[i].@out, m_refTp);
			m_data.output[i].button.Click += this.onClick;
		}
		m_data.file.Click += this.onClick;
		m_data.device.Click += this.onClick;
		m_data.programmer.Click += this.onClick;
		
		m_data.panel.AllowDrop = true;
		m_data.panel.DragEnter += this.onDragEnter;
		m_data.panel.DragDrop += this.onDragDrop;
		// The page starts as if no programmer were found, so the device and programmer buttons
		// stay disabled until a detection is reported.
		onProgrammerDetection(false);
	}
	
	public void onTabVisibleChanged(Boolean visible)
	{
		// Each showing starts on the main screen; the static editor is reopened from a grid menu.
		m_refTp.Visible = false;
		m_data.panel.Visible = visible;
	}
	
	public void onProgrammerDetection(Boolean detected)
	{
		m_detected = detected;
		updateButtons();
	}
	
	public void setConfig(CDevice dev)
	{
		m_device = dev;
		m_data.item.Text = dev.ToString();
		m_data.picture.Image = dev.Image;
		// One slot per input the device offers, ticked when it is the input in use.
		DevInput[] inputs = new DevInput[]{dev.Quattro, dev.Wideband};
		string[] names = new string[]{"Quattro", "Wideband"};
		int[] masks = new int[]{CDevConfig.MASK_QUATTRO, CDevConfig.MASK_WIDEBAND};
		int n = 0;
		for (int i = 0; i < inputs.Length; i++) {
			if (inputs[i] != null && n < m_data.input.Length) {
				m_data.input[n].label.Text = names[i];
				// The tick shows when the configured input has this input's mask bit set.
				m_data.input[n].picture.Image = (((int)dev.Config.Input & masks[i]) != 0) ? m_tick : m_blank;
				n++;
			}
		}
		for (int i = 0; i < m_data.input.Length; i++) {
			m_data.input[i].label.Visible = i < n;
			m_data.input[i].picture.Visible = i < n;
		}
		m_data.input_panel.Visible = n > 0;
		// Every displayed row reports its edits here, so the checks and the user band names follow.
		CDevChannel.Config channel = dev.CurrentChannelConfig;
		for (int i = 0; channel != null && i < channel.cfg.Length; i++) {
			// Each handler is removed before it is added, so calling setConfig again with the same
			// configuration does not attach it twice.
			channel.cfg[i].ConfigChanged -= this.onConfigChanged;
			channel.cfg[i].ConfigChanged += this.onConfigChanged;
			channel.cfg[i].StandardChanged -= this.onStandardChanged;
			channel.cfg[i].StandardChanged += this.onStandardChanged;
			channel.cfg[i].MapChanged -= this.onMapChanged;
			channel.cfg[i].MapChanged += this.onMapChanged;
		}
		refresh();
	}
	
	private void refresh()
	{
		// The whole configuration is checked first, so Errors is current when updateButtons reads
		// it.
		m_device.checkConfig(null);
		for (int i = 0; i < m_out.Length; i++) {
			// A slot beyond the device's port count is hidden, along with its button and grid.
			bool used = i < m_device.Port.Length;
			m_data.output[i].panel.Visible = used;
			m_data.output[i].button.Visible = used;
			m_data.output[i].@out.grid.Visible = used;
			if (used) {
				m_out[i].Mask = m_device.Port[i].Mask;
				m_out[i].setConfig(m_device);
				m_out[i].updateUserbandChecking();
			}
		}
		updateButtons();
	}
	
	private void updateButtons()
	{
		// A configuration with errors is not sent to the device or the programmer.
		bool ok = m_device != null && !m_device.Errors;
		m_data.file.Enabled = m_device != null;
		// Sending needs both an error-free configuration and a detected programmer; saving to a
		// file only needs a device.
		m_data.device.Enabled = ok && m_detected;
		m_data.programmer.Enabled = ok && m_detected;
	}
	
	private void onHelp(TOPIC topic)
	{
		if (m_data.help_topic != null) {
			m_data.help_topic(topic);
		}
		// Back from the static editor: its edits are shown in the grids.
		if (topic == TOPIC.config_edition && m_device != null) {
			refresh();
		}
	}
	
	private void onConfigChanged(DB_DEV_Config cfg)
	{
		// Edits may be reported from another thread. Invoke reruns the handler synchronously on
		// the panel's thread before any control is touched.
		if (m_data.panel.InvokeRequired) {
			m_data.panel.Invoke(new Action<DB_DEV_Config>(onConfigChanged), cfg);
			return;
		}
		if (m_device == null) {
			return;
		}
		m_device.checkConfig(cfg);
		for (int i = 0; i < m_out.Length && i < m_device.Port.Length; i++) {
			m_out[i].updateUserbandChecking();
			m_data.output[i].@out.grid.Invalidate();
			m_data.output[i].panel.Invalidate(true);
		}
		updateButtons();
	}
	
	private void onStandardChanged(DB_DEV_Config cfg, STANDARD standard)
	{
		if (m_data.panel.InvokeRequired) {
			m_data.panel.Invoke(new Action<DB_DEV_Config, STANDARD>(onStandardChanged), cfg, standard);
			return;
		}
		// The standard is stored before the outputs refresh, so their user band lists read the new
		// value.
		cfg._Standard = standard;
		for (int i = 0; i < m_out.Length && m_device != null && i < m_device.Port.Length; i++) {
			// Only the output that holds this configuration is updated.
			if (m_out[i].hold(cfg)) {
				m_out[i].updateUserband();
				if (m_device.Config.Remap) {
					// With remapping on, the map is rebuilt from that output and shown again.
					m_device.CurrentChannelConfig.map = m_out[i].map();
					m_out[i].updateUserbandMapping(m_device.CurrentChannelConfig.map);
				}
			}
		}
	}
	
	private void onMapChanged(DB_DEV_Config cfg, int index)
	{
		if (m_data.panel.InvokeRequired) {
			m_data.panel.Invoke(new Action<DB_DEV_Config, int>(onMapChanged), cfg, index);
			return;
		}
		for (int i = 0; i < m_out.Length && m_device != null && i < m_device.Port.Length; i++) {
			if (m_out[i].hold(cfg)) {
				m_out[i].remap(cfg, index);
				m_device.CurrentChannelConfig.map = m_out[i].map();
				m_out[i].updateUserbandMapping(m_device.CurrentChannelConfig.map);
			}
		}
	}
	
	private void onClick(Object sender, EventArgs e)
	{
		if (m_device == null) {
			return;
		}
		for (int i = 0; i < m_out.Length; i++) {
			// Output buttons are checked first; they only ask for a group change with that port's
			// mask.
			if (sender == m_data.output[i].button) {
				raise_GroupChange(m_out[i].Mask);
				return;
			}
		}
		if (sender == m_data.file) {
			m_device.ToLocalFile();
			return;
		}
		// One DSQ request serves both the device and the programmer; when it cannot be built,
		// nothing is sent.
		CRequest dsq = m_device.ToDsq(null);
		if (dsq == null) {
			return;
		}
		if (sender == m_data.device) {
			// Sent like an update: programming timings around the frames, then a reset is offered.
			CRequest[] requests = new CRequest[]{
				new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG),
				dsq,
				new CRequest(CRequest.TYPE.PROGRAMMER_LEAVE_PROG)
			};
			// The callback sits on the last step, so the reset question comes only after the whole
			// sequence.
			requests[2].Done = this.onDsqSent;
			raise_Request(this, new CRequest(requests));
		} else if (sender == m_data.programmer) {
			CRequest req = new CRequest(CRequest.TYPE.PROGRAMMER_SEND_FRAME);
			// The programmer receives only the DSQ's frames, without the programming timings.
			req.Filter = dsq.Filter;
			raise_Request(this, req);
		}
	}
	
	private void onDsqSent(CRequest req)
	{
		if (m_data.panel.InvokeRequired) {
			m_data.panel.Invoke(new Action<CRequest>(onDsqSent), req);
			return;
		}
		if (CPopUp.yesNo("Restarting the device might be needed\n(to be sure the modifications are taken into acount).\nWould you like to perform a reset now ?")) {
			// The reset is sent only when the user answers yes.
			raise_Request(this, new CRequest(new CFrameReset()));
		}
	}
	
	private void onDragEnter(Object sender, DragEventArgs e)
	{
		if (Program.GetDroppedFile(e) != null) {
			// Only a usable dropped file gets the copy cursor.
			e.Effect = DragDropEffects.Copy;
		}
	}
	
	private void onDragDrop(Object sender, DragEventArgs e)
	{
		String path = Program.GetDroppedFile(e);
		if (path != null) {
			raise_LoadFile(path);
		}
	}
}
