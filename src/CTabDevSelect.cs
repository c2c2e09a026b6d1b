/*
 * Shows the devices in an owner-drawn list and raises DeviceSelected for the chosen one, either on
 * double-click, on OK, or after Auto-detect when exactly one device answers the probe. Auto-detect
 * raises Request with a probe request whose Done callback, onRequestPerformed, rewrites m_probed.
 * m_probed and m_default run parallel to the device array and drive the drawing: unprobed devices
 * are drawn red, and a device whose dfltConfig returned false gets a trailing asterisk. Dropped
 * files raise LoadFile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class CTabDevSelect
{
	// Events
	public delegate void DeviceSelectedEventHandler(CDevice dev);
	public delegate void LoadFileEventHandler(String filename);
	
	public event RequestEventHandler Request;
	public event DeviceSelectedEventHandler DeviceSelected;
	public event LoadFileEventHandler LoadFile;
	
	protected void raise_Request(Object sender, CRequest req)
	{
		RequestEventHandler handler = Request;
		if (handler != null) {
			handler(sender, req);
		}
	}
	
	protected void raise_DeviceSelected(CDevice dev)
	{
		DeviceSelectedEventHandler handler = DeviceSelected;
		if (handler != null) {
			handler(dev);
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
		public Panel panel;
		public ListBox list;
		public PictureBox picture;
		public Button ok;
		public Button detect;
	}
	private Data m_data;
	
	// Device list
	private CDevice[] m_devices;
	
	// Has the default device configuration test been performed?
	private bool[] m_default;
	
	// Has the device been probed?
	private bool[] m_probed;
	
	/// <summary>
	/// List item i must stay devices[i], because the selected index, m_probed and m_default are all
	/// looked up by that same index.
	/// </summary>
	public CTabDevSelect(Data data, CDevice[] devices)
	{
		m_data = data;
		m_devices = devices;
		m_default = new Boolean[devices.Length];
		m_probed = new Boolean[devices.Length];
		
		for (int i = 0; i < devices.Length; i++) {
			m_data.list.Items.Add(devices[i].ToString());
		}
		m_data.list.SelectedIndex = -1;
		// SelectedIndex is cleared before this handler is attached, so that step raises no device
		// change; the single-device selection below comes after, so it does enable OK and show the
		// preview.
		m_data.list.SelectedIndexChanged += this.onDeviceChanged;
		m_data.list.DoubleClick += this.onDoubleClick;
		m_data.list.DrawMode = DrawMode.OwnerDrawFixed;
		m_data.list.DrawItem += this.onDrawItem;
		
		m_data.ok.Enabled = false;
		m_data.ok.Text = "OK";
		m_data.ok.Click += this.onControlClick;
		m_data.detect.Text = "Auto-detect";
		m_data.detect.Click += this.onControlClick;
		
		m_data.panel.AllowDrop = true;
		m_data.panel.DragEnter += this.onDragEnter;
		m_data.panel.DragDrop += this.onDragDrop;
		m_data.panel.DragLeave += this.onDragLeave;
		
		// Select the device if only one
		if (devices.Length == 1) {
			m_data.list.SelectedIndex = 0;
		}
	}
	
	public void onProgrammerDetection(Boolean detected)
	{
		m_data.detect.Enabled = detected;
	}
	
	public void onTabVisibleChanged(Boolean visible)
	{
		// Each time the tab is shown, dfltConfig runs on every device and all are marked probed,
		// which removes any red marking left by an earlier Auto-detect.
		if (visible) {
			/* get defaults */
			for (int i = 0; i < m_probed.Length; i++) {
				m_default[i] = m_devices[i].dfltConfig();
				m_probed[i] = true;
			}
		}
		m_data.panel.Visible = visible;
	}
	
	private CDevice getSelectedDevice()
	{
		int index = m_data.list.SelectedIndex;
		CDevice dev;
		// An index of -1 means nothing is selected, so the caller gets null.
		if (index < 0 || index >= m_devices.Length) {
			dev = null;
		} else {
			dev = m_devices[index];
		}
		return dev;
	}
	
	private void onDeviceChanged(Object sender, EventArgs e)
	{
		CDevice dev = this.getSelectedDevice();
		if (dev != null) {
			m_data.ok.Enabled = true;
			m_data.picture.Image = dev.Preview;
		} else {
			m_data.ok.Enabled = false;
			m_data.picture.Image = null;
		}
	}
	
	private void onDoubleClick(Object sender, EventArgs e)
	{
		CDevice dev = this.getSelectedDevice();
		if (dev != null) {
			raise_DeviceSelected(dev);
		}
	}
	
	private void onControlClick(Object sender, EventArgs e)
	{
		CRequest req = null;
		if (sender == m_data.ok) {
			// OK takes the same path as a double-click; the null arguments are not read there.
			this.onDoubleClick(null, null);
		} else if (sender == m_data.detect) {
			req = new CRequest(CRequest.TYPE.DEVICE_PROBE);
			// Probe starts null and onRequestPerformed reads it back when Done is invoked; if it
			// is still null then, every device is left unmarked.
			req.Probe = null;
			req.Done = onRequestPerformed;
			
			raise_Request(this, req);
		}
	}
	
	private void onDrawItem(Object sender, DrawItemEventArgs e)
	{
		e.DrawBackground();
		// An empty list still draws its focus with no item (index -1).
		if (e.Index < 0) return;
		
		var bounds = (RectangleF) e.Bounds;
		Brush brush;
		if (m_probed[e.Index]) {
			brush = Brushes.Black;
		} else {
			brush = Brushes.Red;
		}
		
		String dflt;
		if (m_default[e.Index]) {
			dflt = "";
		} else {
			dflt = " *";
		}
		e.Graphics.DrawString(m_devices[e.Index].ToString() + dflt, e.Font, brush, bounds, StringFormat.GenericDefault);
		
		e.DrawFocusRectangle();
	}
	
	private void onDragEnter (Object sender, DragEventArgs e)
	{
		if (Program.GetDroppedFile(e) != null) {
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}
	}
	
	private void onDragDrop (Object sender, DragEventArgs e)
	{
		var path = Program.GetDroppedFile(e);
		if (path == null) {
		} else {
			raise_LoadFile(path);
		}
	}
	
	private void onDragLeave(Object sender, EventArgs e)
	{
	}
	
	private void onRequestPerformed(CRequest req)
	{
		int i, j;
		int n_probed = 0;
		int v_probed = 0;
		
		/* clear probed states */
		for (i = 0; i < m_probed.Length; i++) {
			m_probed[i] = false;
		}
		
		/* Check for hits */
		var ver = req.Probe;
		// Without a probe result, a device list and a positive Answer, every device stays false
		// and is drawn red.
		if (ver != null && ver.Devices != null && ver.Answer) {
			/* First look for the ones the device says are there. */
			for (i = 0; i < ver.Devices.Length; i++) {
				/* Then match that with what we know about */
				for (j = 0; j < m_devices.Length; j++) {
					// Matching uses == between CDevice values. With three devices and an answer
					// listing only devices[2], m_probed becomes false, false, true, n_probed is 1
					// and devices[2] is selected; a device listed twice counts twice and prevents
					// auto-selection.
					if (m_devices[j] == ver.Devices[i]) {
						m_probed[j] = true;
						v_probed  = j;
						n_probed += 1;
					}
				}
			}
		}
		
		
		/* If only one device is found, select it automatically */
		if (n_probed == 1) {
			raise_DeviceSelected(m_devices[v_probed]);
		}
		
		/* Update panel */
		m_data.list.Invalidate();
	}
}
